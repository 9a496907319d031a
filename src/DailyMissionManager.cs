/// <summary>
/// Holds the daily-mission actions that the game counts by name.
/// </summary>
public static class DailyMissionManager
{
	/// <summary>
	/// Each value is the ID of the ConfigDailyMission row that the action counts.
	/// </summary>
	public enum ActionDLMission
	{
		TAP = 0,
		TAP_FAIRY = 3,
		KILL_ENEMY = 4,
	}
}
