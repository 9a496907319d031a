/*
 * Parses dungeon reward rows of six tab-separated columns (ID, reward, count, description, image
 * path and name), indexed on ID and returned as one list.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigDungeonRecord {
	public int ID;			
	public string Reward;
	public int Num;
	public string Description;
	public string ImagePath;
	public string Name;


	public ConfigDungeonRecord(string data)
	{
		// Columns are read strictly by position. A row with fewer than six columns throws
		// IndexOutOfRangeException, and a non-numeric ID or Num throws FormatException.
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
		this.Reward = strArray[index++];
		this.Num = int.Parse(strArray[index++]);		
		this.Description = strArray[index++];
		this.ImagePath = strArray[index++];
		this.Name = strArray[index++];
	}


}

public class ConfigDungeon : GConfigDataTable<ConfigDungeonRecord> {

	public ConfigDungeon() : base ("ConfigDungeon")
	{
		
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public List<ConfigDungeonRecord> GetConfigDungeon()
	{
		return records;
	}

}
