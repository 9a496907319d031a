/*
 * Parses hero skill rows of unsigned ID, skill type, name, description and value, indexed on the
 * ID as uint, and finds one row by ID.
 */
using UnityEngine;
using GFramework;

public class ConfigHeroSkillRecord {

	public uint ID_HERO_SKILL;
    public string SKILL_TYPE;
    public string NAME;
	public string DESCRIPTION;
	public int VALUE;

	public ConfigHeroSkillRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID_HERO_SKILL = uint.Parse(strArray[index++]);
        this.SKILL_TYPE = strArray[index++];
        this.NAME = strArray[index++];
		this.DESCRIPTION = strArray[index++];
		this.VALUE = int.Parse(strArray[index++]);
	}


}

public class ConfigHeroSkill : GConfigDataTable<ConfigHeroSkillRecord> {

    public ConfigHeroSkill() : base ("ConfigSkill")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<uint>("ID_HERO_SKILL");
	}



	//此方法返回ID对应那一栏属性
	public ConfigHeroSkillRecord GetConfigHeroSkill(int id)
	{
		foreach (ConfigHeroSkillRecord record in records)
		{
			// The uint field and the int argument are both widened to long for this comparison, so
			// a negative id never matches and the method returns null.
			if(record.ID_HERO_SKILL == id)
			{
				return record;
			}
		}
		return null;
	}
}
