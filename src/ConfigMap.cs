/*
 * Parses map balance rows of sixteen tab-separated integer columns covering boss, enemy, gold and
 * free gold values. It picks a row for a given stage by a fixed threshold rather than by its MAP
 * column.
 */
using UnityEngine;
using GFramework;

public class ConfigMapRecord {

	public int MAP;
	public int RID_LV_B_HP;
	public int BASE_B_HP;
	public int FACTOR_B_HP;
	public int RID_LV_B_G;
	public int BASE_B_G;
	public int FACTOR_B_G;
	public int FACTOR_E_HP;	
    public int FACTOR_E_HP_2;
    public int FACTOR_E_G_1;
    public int FACTOR_E_G_2;
    public int BASE_F;	
	public int RID_LV_F;	
	public int FACTOR_F_G;
    public int BASE_FREE_GOLD;
    public int RID_LV_FREE_GOLD;

    public ConfigMapRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.MAP = int.Parse(strArray[index++]);
		this.RID_LV_B_HP = int.Parse(strArray[index++]);
		this.BASE_B_HP = int.Parse(strArray[index++]);
		this.FACTOR_B_HP = int.Parse(strArray[index++]);
		this.RID_LV_B_G	= int.Parse(strArray[index++]);
		this.BASE_B_G = int.Parse(strArray[index++]);
		this.FACTOR_B_G = int.Parse(strArray[index++]);		
		this.FACTOR_E_HP = int.Parse(strArray[index++]);		
        this.FACTOR_E_HP_2 = int.Parse(strArray[index++]);
        this.FACTOR_E_G_1 = int.Parse(strArray[index++]);
        this.FACTOR_E_G_2 = int.Parse(strArray[index++]);
        this.BASE_F = int.Parse(strArray[index++]);	
		this.RID_LV_F = int.Parse(strArray[index++]);	
		this.FACTOR_F_G = int.Parse(strArray[index++]);
        this.BASE_FREE_GOLD = int.Parse(strArray[index++]);
        this.RID_LV_FREE_GOLD = int.Parse(strArray[index++]);
    }
}

public class ConfigMap : GConfigDataTable<ConfigMapRecord> {

	public ConfigMap() : base ("ConfigMap")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("MAP");
	}

	/// <summary>
	/// Chooses by position: stages below 80 get the first row and stage 80 and above the second, so
	/// map 79 gives records[0] and map 80 gives records[1]. The MAP index is not used. With a
	/// single loaded row, any map of 80 or more throws ArgumentOutOfRangeException, and an empty
	/// table returns null.
	/// </summary>
	public ConfigMapRecord GetConfigMap(int map)
	{
		if(records.Count > 0)
		{
            if (map < 80)
            {
                return records[0];
            }
            else
            {
                return records[1];
            }
		}
		return null;
	}


}
