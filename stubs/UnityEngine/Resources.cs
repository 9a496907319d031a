// Stand-in for UnityEngine.Resources and the assets it gives: TextAsset (files from the output's Resources folder), blank Sprite placeholders, prefab templates.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	/// <summary>A blank placeholder image, 1 x 1 world unit: the art is missing here.</summary>
	public class Sprite : Object
	{
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));

		internal static Sprite Blank(string name) => new Sprite { name = name };
	}

	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>TextAsset: Resources/path.txt or null; GameObject: the registered template or null; Sprite: a blank one named after the path.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset))
			{
				string file = Path.Combine(Root, path + ".txt");
				return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
			}
			if (type == typeof(GameObject)) return Engine.prefabs.TryGetValue(path, out GameObject g) && g != null ? g : null;
			if (type == typeof(Sprite)) return Sprite.Blank(Path.GetFileName(path));
			throw new NotSupportedException("Resources.Load of " + type.Name + " is not part of this stand-in.");
		}

		/// <summary>
		/// The slices of a sprite sheet. A sheet in FontSprite/ is a font: one blank sprite per printable
		/// character, named by that character. Any other sheet gives one blank sprite named after the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(Sprite)) throw new NotSupportedException("Resources.LoadAll of " + typeof(T).Name + " is not part of this stand-in.");
			var list = new List<T>();
			if (!path.StartsWith("FontSprite/")) list.Add((T)(Object)Sprite.Blank(Path.GetFileName(path)));
			else for (char c = '!'; c <= '~'; c++) list.Add((T)(Object)Sprite.Blank(c.ToString()));
			return list.ToArray();
		}
	}
}
