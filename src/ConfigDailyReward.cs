/*
 * Parses daily reward rows of day, reward, count and image path, indexed on DAY, and returns
 * either one day's row or the whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigDailyRewardRecord {

	public int DAY;
	public string REWARD;
	public int NUM;
	public string IMAGE_PATH;

	public ConfigDailyRewardRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.DAY = int.Parse(strArray[index++]);
		this.REWARD = strArray[index++];
		this.NUM	= int.Parse(strArray[index++]);
		this.IMAGE_PATH = strArray[index++];
	}
}

public class ConfigDailyReward : GConfigDataTable<ConfigDailyRewardRecord>
{
	public ConfigDailyReward()
		: base("ConfigDailyReward")
	{
	}	
	
	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("DAY");
	}

	public ConfigDailyRewardRecord GetConfigDailyReward(int id)
	{
		// The argument is matched against the DAY column through the index built in OnDataLoaded,
		// not against a row position.
		return FindRecordByIndex<int>("DAY",id);
	}

	public List<ConfigDailyRewardRecord> GetConfigDailyRewards()
	{
		return records;
	}
}
