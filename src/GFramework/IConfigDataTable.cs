/*
 * Contract for a named config table loaded from a string, text asset or asset path, with begin and
 * end append calls.
 */
using UnityEngine;

namespace GFramework
{
	public interface IConfigDataTable
	{
		string GetName();

		void BeginLoadAppend();
		void EndLoadAppend();

		void LoadFromString(string content);
		void LoadFromAsset(TextAsset asset);
		void LoadFromAssetPath(string assetPath);

		void Clear();
	}
}
