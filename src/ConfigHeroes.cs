/*
 * Parses hero definition rows of 31 tab-separated columns into records and returns them as a list
 * indexed on ID_HERO. The columns cover display data, a speed, damage and gold growth values, and
 * seven skill slots, each paired with its unlock gold. Several growth factors and every unlock
 * gold value are kept as raw strings; this code does no numeric parsing of them.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using GFramework;

public class ConfigHeroesRecord {

	public int ID_HERO;
	public string NAME;
	public string DISPLAY_NAME;
	public string DESCRIPTION;
	public string AVATAR;
	public float SPEED;
	public int BASE_D;
	public int RID_LV_D;
	public string FACTOR_D_1;
    public string FACTOR_D_2;

    public int BASE_G;
	public int RID_LV_G;
	public string FACTOR_G_1;
    public string FACTOR_G_2;
    public int RID_LV_R;
	public int FACTOR_R_1;
	public int FACTOR_R_2;
	public int ID_SKILL_0;
	public string GOLD_UNLOCK_SKILL_0;
	public int ID_SKILL_1;
	public string GOLD_UNLOCK_SKILL_1;
	public int ID_SKILL_2;
	public string GOLD_UNLOCK_SKILL_2;
	public int ID_SKILL_3;
	public string GOLD_UNLOCK_SKILL_3;
	public int ID_SKILL_4;
	public string GOLD_UNLOCK_SKILL_4;
	public int ID_SKILL_5;
	public string GOLD_UNLOCK_SKILL_5;
    public int ID_SKILL_6;
    public string GOLD_UNLOCK_SKILL_6;

    public ConfigHeroesRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		// Columns are consumed by a running index, so the field order here must match the column
		// order of the data exactly.
		this.ID_HERO = int.Parse(strArray[index++]);
		this.NAME = strArray[index++];
		this.DISPLAY_NAME = strArray[index++];
		this.DESCRIPTION = strArray[index++];
		this.AVATAR = strArray[index++];
		// The table writes decimals with a point, so they are read in the invariant culture
		// whatever the device's decimal separator.
		this.SPEED = float.Parse(strArray[index++], CultureInfo.InvariantCulture);
		this.BASE_D = int.Parse(strArray[index++]);
		this.RID_LV_D = int.Parse(strArray[index++]);
		// FACTOR_D_1, FACTOR_D_2 and the matching gold factors below are copied as text without
		// validation, so a malformed value passes through loading unnoticed.
		this.FACTOR_D_1 = strArray[index++];
        this.FACTOR_D_2 = strArray[index++];
        this.BASE_G = int.Parse(strArray[index++]);
		this.RID_LV_G = int.Parse(strArray[index++]);
		this.FACTOR_G_1 = strArray[index++];
        this.FACTOR_G_2 = strArray[index++];
        this.RID_LV_R = int.Parse(strArray[index++]);
		this.FACTOR_R_1	= int.Parse(strArray[index++]);
		this.FACTOR_R_2 = int.Parse(strArray[index++]);
		// Skill slots 0 to 6 alternate an int skill ID with its unlock gold text, fourteen columns
		// that must stay in pairs. Dropping or swapping one shifts every later field.
		this.ID_SKILL_0 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_0 = strArray[index++];
		this.ID_SKILL_1 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_1 = strArray[index++];
		this.ID_SKILL_2 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_2 = strArray[index++];
		this.ID_SKILL_3 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_3 = strArray[index++];
		this.ID_SKILL_4 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_4 = strArray[index++];
		this.ID_SKILL_5 = int.Parse(strArray[index++]);
		this.GOLD_UNLOCK_SKILL_5 = strArray[index++];
        this.ID_SKILL_6 = int.Parse(strArray[index++]);
        this.GOLD_UNLOCK_SKILL_6 = strArray[index++];
    }
}

public class ConfigHeroes : GConfigDataTable<ConfigHeroesRecord> {

	public ConfigHeroes() : base ("ConfigHeroes")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID_HERO");
	}

	public List<ConfigHeroesRecord> GetConfigHeroes()
	{
		return records;
	}
}
