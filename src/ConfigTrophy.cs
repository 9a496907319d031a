/*
 * Reads trophy definitions from the "ConfigTrophy" table. Each tab-separated row fills six fields
 * in order and is indexed by ID_TROPHY.
 */
using System.Collections.Generic;
using GFramework;

public class ConfigTrophyRecord{
	public int ID_TROPHY;
	public string TYPE_TROPHY;
	public string MISSION;
	public string REWARD;
	public string NAME;
	public string AVATAR;
	public ConfigTrophyRecord(string data){
		// Only the first column is parsed as a number.
		string[] dataList = data.Replace("\r",string.Empty).Split('\t');
		int i = 0;
			ID_TROPHY = int.Parse(dataList[i++]);
			TYPE_TROPHY = dataList[i++];
			MISSION = dataList[i++];
			REWARD = dataList[i++];
			NAME = dataList[i++];
			AVATAR = dataList[i++];
	}
}

public class ConfigTrophy : GConfigDataTable<ConfigTrophyRecord>{
	public ConfigTrophy () : base ("ConfigTrophy")
	{
	}

	protected override void OnDataLoaded (){
		RebuildIndexField<int>("ID_TROPHY");
	}
	public List<ConfigTrophyRecord> GetConfigTrophy(){
		return records;
	}
}
