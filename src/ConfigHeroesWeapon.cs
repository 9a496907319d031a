/*
 * Parses one weapon row per hero ID: seven tab-separated columns with base damage, per-level
 * values and a special effect. Rows are indexed on HERO_ID and returned as a list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GFramework;


public class ConfigHeroesWeaponRecord {
	public int HERO_ID;
	public string WAEPON_NAME;
	public int BASE_DMG;
	public int RID_LV_D;
	public string SPECIAL_EFFECT;
	public int BASE_EFFECT;
	public int RIV_LV_EFFECT;

	public ConfigHeroesWeaponRecord(string data)
	{
		// Removing carriage returns before splitting keeps the last column, RIV_LV_EFFECT, free of
		// a trailing \r. A missing column throws IndexOutOfRangeException.
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.HERO_ID = int.Parse(strArray[index++]);
		this.WAEPON_NAME = strArray[index++];
		this.BASE_DMG = int.Parse(strArray[index++]);
		this.RID_LV_D = int.Parse(strArray[index++]);
		this.SPECIAL_EFFECT = strArray[index++];
		this.BASE_EFFECT = int.Parse(strArray[index++]);
		this.RIV_LV_EFFECT = int.Parse(strArray[index++]);
	}
}

public class ConfigHeroesWeapon : GConfigDataTable<ConfigHeroesWeaponRecord> {
	
	public ConfigHeroesWeapon() : base ("ConfigHeroesWeapon")
	{
		
	}
	
	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("HERO_ID");
	}
	
	public List<ConfigHeroesWeaponRecord> GetConfigHeroesWeapon()
	{
		return records;
	}
}
