/*
 * Turns tab-separated text rows into artifact records, each with a level cap, two skill types,
 * base and factor values and three float relic factors. ConfigArtifact keeps the parsed rows
 * indexed on ID and returns them as one list.
 */
using GFramework;
using System.Globalization;
using System.Collections.Generic;

public class ConfigArtifactRecord
{
	public int ID;
	public int MAX_LEVEL;
	public string NAME;
	public int SKILL_TYPE1;
	public int SKILL_TYPE2;
	public int BASE_VALUE_1;
	public int FACTOR_VALUE_1;
	public int BASE_VALUE_2;
	public int FACTOR_VALUE_2;
	public float FACTOR_RELIC_1;
	public float FACTOR_RELIC_2;
	public float FACTOR_RELIC_3;

	public ConfigArtifactRecord(string data)
	{
		// Carriage returns are removed before splitting, so the last column carries no stray \r.
		// The twelve columns are read in field order and extra columns are ignored. A missing
		// column throws IndexOutOfRangeException.
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
		this.MAX_LEVEL = int.Parse(strArray[index++]);
		this.NAME = strArray[index++];
		this.SKILL_TYPE1 = int.Parse(strArray[index++]);
		this.SKILL_TYPE2 = int.Parse(strArray[index++]);
		this.BASE_VALUE_1 = int.Parse(strArray[index++]);
		this.FACTOR_VALUE_1 = int.Parse(strArray[index++]);
		this.BASE_VALUE_2 = int.Parse(strArray[index++]);
		this.FACTOR_VALUE_2 = int.Parse(strArray[index++]);
		this.FACTOR_RELIC_1 = float.Parse(strArray[index++], CultureInfo.InvariantCulture);
		this.FACTOR_RELIC_2 = float.Parse(strArray[index++], CultureInfo.InvariantCulture);
		this.FACTOR_RELIC_3 = float.Parse(strArray[index++], CultureInfo.InvariantCulture);
	}
}

public class ConfigArtifact : GConfigDataTable<ConfigArtifactRecord>
{
	public ConfigArtifact()
		: base("ConfigArtifact")
	{
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

	public List<ConfigArtifactRecord> GetConfigArtifact()
	{
		return records;
	}
}
