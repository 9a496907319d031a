using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GFramework
{
	/// <summary>
	/// A config table read from tab-separated text: each non-blank line is one record, made by the
	/// record class's (string line) constructor. Indexes map a public field's value to its first
	/// record.
	/// </summary>
	public class GConfigDataTable<TRecord> : IConfigDataTable where TRecord : class
	{
		private string mName;
		private bool mAppending;
		private Dictionary<string, object> mIndexes = new Dictionary<string, object>();

		protected List<TRecord> records = new List<TRecord>();

		public GConfigDataTable(string name)
		{
			mName = name;
		}

		public string GetName()
		{
			return mName;
		}

		/// <summary>
		/// Loads between Begin and End add to the records already held; OnDataLoaded runs once at
		/// the end.
		/// </summary>
		public void BeginLoadAppend()
		{
			mAppending = true;
		}

		public void EndLoadAppend()
		{
			mAppending = false;
			OnDataLoaded();
		}

		public void LoadFromString(string content)
		{
			if (!mAppending)
			{
				Clear();
			}
			foreach (string line in content.Split('\n'))
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}
				records.Add((TRecord)Activator.CreateInstance(typeof(TRecord), line));
			}
			if (!mAppending)
			{
				OnDataLoaded();
			}
		}

		public void LoadFromAsset(TextAsset asset)
		{
			LoadFromString(asset.text);
		}

		public void LoadFromAssetPath(string assetPath)
		{
			LoadFromAsset(Resources.Load<TextAsset>(assetPath));
		}

		public void Clear()
		{
			records.Clear();
			mIndexes.Clear();
		}

		protected virtual void OnDataLoaded()
		{
		}

		protected void RebuildIndexField<TKey>(string field)
		{
			FieldInfo info = typeof(TRecord).GetField(field);
			Dictionary<TKey, TRecord> index = new Dictionary<TKey, TRecord>();
			foreach (TRecord record in records)
			{
				TKey key = (TKey)info.GetValue(record);
				if (!index.ContainsKey(key))
				{
					index.Add(key, record);
				}
			}
			mIndexes[field] = index;
		}

		public TRecord FindRecordByIndex<TKey>(string field, TKey key)
		{
			object index;
			TRecord record;
			if (mIndexes.TryGetValue(field, out index) && ((Dictionary<TKey, TRecord>)index).TryGetValue(key, out record))
			{
				return record;
			}
			return null;
		}
	}
}
