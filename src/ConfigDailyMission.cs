/*
 * Parses daily mission rows of five tab-separated columns and looks them up through the ID index
 * built once loading ends.
 */
using UnityEngine;
using System;
using GFramework;

public class ConfigDailyMissionRecord
{
	public int ID;
	public string Name;
	public int Kind;
	public int TargetAction;
	public int NumReward;
	 
	 public ConfigDailyMissionRecord(string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
		this.Name = strArray[index++];
		this.Kind = int.Parse(strArray[index++]);
		this.TargetAction = int.Parse(strArray[index++]);
		this.NumReward = int.Parse(strArray[index++]);
	}
}

public class ConfigDailyMission : GConfigDataTable<ConfigDailyMissionRecord>
{
	public ConfigDailyMission()
		: base("ConfigDailyMission")
	{
	}	
	
	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public ConfigDailyMissionRecord GetConfigDaylyMission(int id)
	{
		// Goes through the ID index rebuilt in OnDataLoaded, so it depends on that index having
		// been built after the rows were loaded.
		return FindRecordByIndex<int>("ID",id);
	}
}
