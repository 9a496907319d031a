/*
 * Reads pet skill definitions from the "ConfigSkillPet" table. Each tab-separated row, with
 * carriage returns removed, fills eight fields in column order, parsing the numeric ones as ints.
 * The table is indexed by ID after loading.
 */
using System.Collections.Generic;
using GFramework;

public class ConfigSkillPetRecord{
	public int ID;
	public string NAME;
	public string DESCRIPTION;
	public string IMAGE_PATH;
	public int ACTIVE_SKILL;
	public int COOLDOWN;
	public int MIN_VALUE;
	public int MAX_VALUE;
	public ConfigSkillPetRecord(string data){
		string[] dataList = data.Replace("\r",string.Empty).Split('\t');
		int i = 0;
			ID = int.Parse(dataList[i++]);
			NAME = dataList[i++];
			DESCRIPTION = dataList[i++];
			IMAGE_PATH = dataList[i++];
			ACTIVE_SKILL = int.Parse(dataList[i++]);
			COOLDOWN = int.Parse(dataList[i++]);
			MIN_VALUE = int.Parse(dataList[i++]);
			MAX_VALUE = int.Parse(dataList[i++]);
	}
}

public class ConfigSkillPet : GConfigDataTable<ConfigSkillPetRecord>{
	public ConfigSkillPet () : base ("ConfigSkillPet")
	{
	}

	protected override void OnDataLoaded (){
		RebuildIndexField<int>("ID");
	}
	/// <summary>
	/// Returns the loaded record list itself.
	/// </summary>
	public List<ConfigSkillPetRecord> GetConfigSkillPets(){
		return records;
	}
}
