/*
 * Parses holiday event reward rows with ID, candy cost, reward, reward amount, description and
 * image path, indexed on ID and returned as one list.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigNoelRecord {
	public int ID;
	public int NumCandy;
	public string Reward;
	public int NumReward;
	public string Description;
	public string ImagePath;


	public ConfigNoelRecord (string data)
	{
		// Columns are read in field order. NumCandy and NumReward must be whole numbers or
		// int.Parse throws FormatException.
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
		this.NumCandy = int.Parse(strArray[index++]);
		this.Reward = strArray[index++];
		this.NumReward = int.Parse(strArray[index++]);
		this.Description = strArray[index++];
		this.ImagePath = strArray[index++];
	}


}

public class ConfigNoel : GConfigDataTable<ConfigNoelRecord> {

	public ConfigNoel() : base ("ConfigNoel")
	{
		
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public List<ConfigNoelRecord> GetConfigNoel()
	{
		return records;
	}

}
