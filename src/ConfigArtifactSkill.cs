/*
 * Parses artifact skill rows of ID, description, affected type and parameter, and returns them as
 * a list or by row position.
 */
using GFramework;
using System.Collections.Generic;

public class ConfigArtifactSkillRecord
{
    public int ID;
	public string DESCRIPTION;	
	public string AFFECTED_TYPE;
	public int AFFECTED_PARAM;
	

	public ConfigArtifactSkillRecord(string data)
	{
		string[] strArray = data.Replace("\r", string.Empty).Split('\t');
		int index = 0;
		this.ID = int.Parse(strArray[index++]);
        this.DESCRIPTION = strArray[index++];
        this.AFFECTED_TYPE = strArray[index++];
        this.AFFECTED_PARAM = int.Parse(strArray[index++]);
	}
}

public class ConfigArtifactSkill : GConfigDataTable<ConfigArtifactSkillRecord>
{
    public ConfigArtifactSkill()
        : base("ConfigSkillArtifact")
	{
	}

	protected override void OnDataLoaded()
	{
		this.RebuildIndexField<int>("ID");
	}

    public List<ConfigArtifactSkillRecord> GetConfigArtifactSkill()
    {
        return records;
    }

    public ConfigArtifactSkillRecord GetConfigArtifactSkill(int id)
    {
        // Indexes the list by position, not by the ID column: id 0 is the first row loaded. An id
        // outside 0..Count-1 throws ArgumentOutOfRangeException.
        return records[id];
    }
}
