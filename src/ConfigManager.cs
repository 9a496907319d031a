/*
 * Keeps one instance of each configuration table on a singleton and fills them in Init. Init
 * passes each field by ref to ConfigLoader.LoadDataConfig together with a Resources path, which
 * lets the loader assign it. Before Init runs, the fields hold their default null. Adding a table
 * takes a field here and a matching line in Init.
 */
using UnityEngine;
using GFramework;

/// <summary>
/// The GFramework Singleton base gives one shared ConfigManager. Init must be called on it before
/// any table field is read.
/// </summary>
public class ConfigManager : Singleton<ConfigManager> 
{

	public ConfigBGMap configBGMap;
	public ConfigMap configMap;
	public ConfigHeroes configHeroes;
	public ConfigMCSkill configMCSkill;
	public ConfigBaseFactor configBaseFactor;
	public ConfigHeroSkill configHeroSkill ;
	public ConfigArtifact configArtifact;
	public ConfigArtifactSkill configArtifactSkill;
    public ConfigTrophy configTrophy;
    public ConfigWish configWish;
    public ConfigDiamonds configDiamonds;
    public ConfigDailyMission configDailyMission;
    public ConfigDungeon configDungeon;
    public ConfigHeroesWeapon configHeroesWeapon;
    public ConfigHalloween configHalloween;
    public ConfigPet configPet;
    public ConfigSkillPet configSkillPet;
    public ConfigDailyReward configDailyReward;
    public ConfigNoel configNoel;


    /// <summary>
    /// Each table is loaded from a Resources path under Config/. Some paths differ from the class
    /// names, for example ConfigHeroSkill loads ConfigHeroesSkill and ConfigArtifactSkill loads
    /// ConfigSkillArtifact.
    /// </summary>
    public void Init()
	{
		ConfigLoader.LoadDataConfig<ConfigBGMap>(ref configBGMap,"Config/ConfigBGMap");
		ConfigLoader.LoadDataConfig<ConfigMap>(ref configMap,"Config/ConfigMap");
		ConfigLoader.LoadDataConfig<ConfigHeroes>(ref configHeroes,"Config/ConfigHeroes");
		ConfigLoader.LoadDataConfig<ConfigMCSkill>(ref configMCSkill,"Config/ConfigMCSkill");
		ConfigLoader.LoadDataConfig<ConfigBaseFactor>(ref configBaseFactor,"Config/ConfigBaseFactor");
		// The path names ConfigHeroesSkill while ConfigHeroSkill passes ConfigSkill to its base
		// constructor, so the path and that name are independent.
		ConfigLoader.LoadDataConfig<ConfigHeroSkill>(ref configHeroSkill,"Config/ConfigHeroesSkill");
        ConfigLoader.LoadDataConfig<ConfigArtifact>(ref configArtifact, "Config/ConfigArtifact");
        // Here the path and the name passed in ConfigArtifactSkill's constructor are both
        // ConfigSkillArtifact.
        ConfigLoader.LoadDataConfig<ConfigArtifactSkill>(ref configArtifactSkill, "Config/ConfigSkillArtifact");
        ConfigLoader.LoadDataConfig<ConfigTrophy>(ref configTrophy, "Config/ConfigTrophy");
        ConfigLoader.LoadDataConfig<ConfigWish>(ref configWish, "Config/ConfigWish");
        ConfigLoader.LoadDataConfig<ConfigDiamonds>(ref configDiamonds, "Config/ConfigDiamonds");
        ConfigLoader.LoadDataConfig<ConfigDailyMission>(ref configDailyMission, "Config/ConfigDailyMission");
        ConfigLoader.LoadDataConfig<ConfigDungeon>(ref configDungeon, "Config/ConfigDungeon");
        ConfigLoader.LoadDataConfig<ConfigHalloween>(ref configHalloween, "Config/ConfigHalloween");
        ConfigLoader.LoadDataConfig<ConfigHeroesWeapon>(ref configHeroesWeapon, "Config/ConfigHeroesWeapon");
        ConfigLoader.LoadDataConfig<ConfigPet>(ref configPet, "Config/ConfigPet");
        ConfigLoader.LoadDataConfig<ConfigSkillPet>(ref configSkillPet, "Config/ConfigSkillPet");
        ConfigLoader.LoadDataConfig<ConfigDailyReward>(ref configDailyReward, "Config/ConfigDailyReward");
        ConfigLoader.LoadDataConfig<ConfigNoel>(ref configNoel, "Config/ConfigNoel");
    }

}
