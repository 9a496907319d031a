/*
 * Parses rows of ID, name, description and a diamond amount read as long, so amounts beyond int
 * range still parse.
 */
using UnityEngine;
using GFramework;

public class ConfigDiamondsRecord {
	public int ID;
	public string Name;
	public string Description;
	public long Diamonds;


	public ConfigDiamondsRecord (string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
		this.Name = strArray[index++];
		this.Description = strArray[index++];
		this.Diamonds = long.Parse(strArray[index++]);
	}


}

public class ConfigDiamonds : GConfigDataTable<ConfigDiamondsRecord> {

	public ConfigDiamonds() : base ("ConfigDiamonds")
	{
	
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public ConfigDiamondsRecord GetConfigDiamonds(int ID)
	{
		// Finds the row by a linear scan in load order instead of the ID index. The first row with
		// a matching ID wins, and null is returned when none matches.
		foreach (ConfigDiamondsRecord record in records)
		{
			if(record.ID == ID)
			{
				return record;
			}
		}
		return null;
	}

}
