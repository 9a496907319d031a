/*
 * Parses main character skill rows of fourteen tab-separated columns into records indexed on
 * SKILL_ID and returned as one list. The columns hold duration, cooldown, max level, and value and
 * gold growth numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigMCSkillRecord {

	public int SKILL_ID;
	public string NAME;
	public string DESCRIPTION;
	public string AVATAR;
	public int DURATION;
	public int COOL_DOWN;
	public int MAX_LEVEL;
    public int BVS; 
	public int BASE_S_V;
	public int FACTOR_S_V;
	public int RID_LV_S_V;
    public int BASE_S_G;
    public string FACTOR_S_G;
    public int RID_LV_S_G;

    public ConfigMCSkillRecord (string data)
	{
		// Numeric columns go through int.Parse, so a decimal or empty value in any of them stops
		// the row with FormatException.
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.SKILL_ID = int.Parse(strArray[index++]);
		this.NAME = strArray[index++];
		this.DESCRIPTION = strArray[index++];
		this.AVATAR = strArray[index++];
		this.DURATION = int.Parse(strArray[index++]);
		this.COOL_DOWN = int.Parse(strArray[index++]);
		this.MAX_LEVEL = int.Parse(strArray[index++]);
        this.BVS = int.Parse(strArray[index++]);
        this.BASE_S_V = int.Parse(strArray[index++]);
		this.FACTOR_S_V = int.Parse(strArray[index++]);
		this.RID_LV_S_V = int.Parse(strArray[index++]);
        this.BASE_S_G = int.Parse(strArray[index++]);
        // FACTOR_S_G is the one growth value kept as text between integer columns. A column shift
        // around it makes the next int.Parse throw FormatException on non-numeric text.
        this.FACTOR_S_G = strArray[index++];
        this.RID_LV_S_G = int.Parse(strArray[index++]);
    }


}

public class ConfigMCSkill : GConfigDataTable<ConfigMCSkillRecord> {

	public ConfigMCSkill() : base ("ConfigMCSkill")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("SKILL_ID");
	}

	public List<ConfigMCSkillRecord> GetConfigMCSkill()
	{
		return records;
	}
}
