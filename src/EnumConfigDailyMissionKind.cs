/// <summary>
/// The Kind column of ConfigDailyMission: what the reward of a mission is paid in.
/// </summary>
public enum EnumConfigDailyMissionKind
{
	GOLD = 0,
	DIAMOND = 1,
}
