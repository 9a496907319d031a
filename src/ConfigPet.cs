/*
 * Reads pet definitions from the "ConfigPet" data table. Each tab-separated row, with carriage
 * returns removed, becomes a ConfigPetRecord with nine columns in a fixed order. The table is
 * indexed by ID once loaded.
 */
using System.Collections.Generic;
using GFramework;

public class ConfigPetRecord{
	public int ID;
	public string NAME;
	public string DESCRIPTION;
	public string PREFAB;
	public string AVATAR_PATH;
	public string BASE_SKILL_TYPE;
	public int MIN_VALUE;
	public int MAX_VALUE;
	public string BASE_SKILL_DESCRIPTION;
	public ConfigPetRecord(string data){
		// The column order must match the table file, and a missing column throws while indexing.
		string[] dataList = data.Replace("\r",string.Empty).Split('\t');
		int i = 0;
			ID = int.Parse(dataList[i++]);
			NAME = dataList[i++];
			DESCRIPTION = dataList[i++];
			PREFAB = dataList[i++];
			AVATAR_PATH = dataList[i++];
			BASE_SKILL_TYPE = dataList[i++];
			MIN_VALUE = int.Parse(dataList[i++]);
			MAX_VALUE = int.Parse(dataList[i++]);
			BASE_SKILL_DESCRIPTION = dataList[i++];
	}
}

public class ConfigPet : GConfigDataTable<ConfigPetRecord>{
	public ConfigPet () : base ("ConfigPet")
	{
	}

	protected override void OnDataLoaded (){
		RebuildIndexField<int>("ID");
	}
	public List<ConfigPetRecord> GetConfigPets(){
		return records;
	}
}
