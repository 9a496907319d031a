/*
 * Maps stage numbers to background rows parsed from tab-separated text. GetOneConfigBGMap picks
 * the row whose stage is one below the stage asked for.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ConfigBGMapRecord {

	public int MAP;			//当前关卡
	public string NAME;	//文件名
	public int ID_BG;		//BG的编号
	public string ENEMY;	//更换的敌人编号

	public ConfigBGMapRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.MAP = int.Parse(strArray[index++]);
		this.NAME = strArray[index++];
		this.ID_BG = int.Parse(strArray[index++]);
		this.ENEMY = strArray[index++];
	}


}


public class ConfigBGMap : GConfigDataTable<ConfigBGMapRecord> {

	public ConfigBGMap() : base ("ConfigBGMap")
	{
	
	}
	
	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("MAP");
	}

	public List<ConfigBGMapRecord> GetConfigBGMap()
	{
		return records;
	}

	/// <summary>
	/// Scans in load order and returns the first match, so with duplicate MAP values the earlier
	/// row wins. For example, map 11 matches a row with MAP 10, and map 1 matches only MAP 0.
	/// </summary>
	public ConfigBGMapRecord GetOneConfigBGMap(int map)
	{
		//遍历所有BG配置
		foreach (ConfigBGMapRecord record in records)
		{
			//只要当前关卡比应该切换BG的关卡多1，就返回该条配置
			if(record.MAP == (map - 1))
			{
				return record;
			}
		}

		//若所有的关卡节点都不匹配当前关卡，则返回null
		return null;
	}
}
