/*
 * Reads rows of base factors, nine tab-separated columns each, indexed on LEVEL. Only the first
 * row loaded is exposed, as the global factor set.
 */
using UnityEngine;
using GFramework;

public class ConfigBaseFactorRecord {

	public int LEVEL;
	public string NAME;
	public string DESCRIPTION;
	public int FACTOR_G;
	public int BASE_D;
	public int RID_LV_D;
	public int BASE_G;
	public int RID_LV_G;
	public int FACTOR_TIME;

	public ConfigBaseFactorRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.LEVEL = int.Parse(strArray[index++]);
		this.NAME = strArray[index++];
		this.DESCRIPTION = strArray[index++];
		this.FACTOR_G = int.Parse(strArray[index++]);
		this.BASE_D = int.Parse(strArray[index++]);
		this.RID_LV_D = int.Parse(strArray[index++]);
		this.BASE_G = int.Parse(strArray[index++]);
		this.RID_LV_G = int.Parse(strArray[index++]);
		this.FACTOR_TIME = int.Parse(strArray[index++]);
	}


}

public class ConfigBaseFactor : GConfigDataTable<ConfigBaseFactorRecord> {

	public ConfigBaseFactor() : base ("ConfigBaseFactor")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("LEVEL");
	}
		
	/// <summary>
	/// Ignores LEVEL and every row after the first. Returns null rather than throwing when no rows
	/// were loaded, so callers must check for null.
	/// </summary>
	public ConfigBaseFactorRecord GetConfigBaseFactor()
	{
		if(records.Count > 0)
		{
			return records[0];
		}
		return null;
	}
}
