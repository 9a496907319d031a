/*
 * Parses event reward rows, each with the candy count needed, a reward, its amount, a description
 * and an image path. Rows are indexed on ID and returned as one list.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigHalloweenRecord {
	public int ID;
	public int NumCandy;
	public string Reward;
	public int NumReward;
	public string Description;
	public string ImagePath;


	public ConfigHalloweenRecord (string data)
	{
		// Rows are tab-separated with carriage returns removed. The six columns are read in field
		// order, and any further columns are ignored.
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

public class ConfigHalloween : GConfigDataTable<ConfigHalloweenRecord> {

	public ConfigHalloween() : base ("ConfigHalloween")
	{
		
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public List<ConfigHalloweenRecord> GetConfigHalloween()
	{
		return records;
	}

}
