/*
 * Checks that the data tables loaded by the ConfigManager singleton have the row counts, ID orders
 * and cross-references that the game code indexes into. The tables are checked through their
 * lookup methods as well as their full lists, so a lookup and a position in the list must agree.
 * One test reloads the tables under a culture that writes a comma for the decimal point and
 * compares the parsed numbers with a normal load.
 */
using System.Collections.Generic;
using System.Linq;
using GFramework;
using TapOrcUtility;
using Xunit;

public class ConfigTests
{
	readonly ConfigManager config;

	public ConfigTests()
	{
		// xUnit builds a new instance for each test, so Init runs on the shared singleton before
		// every test.
		config = Singleton<ConfigManager>.instance;
		config.Init();
	}

	[Fact]
	public void HeroesMainCharacterAndMissionTablesLoadWithTheRowsTheCodeReaches()
	{
		List<ConfigHeroesRecord> heroes = config.configHeroes.GetConfigHeroes();
		// Rows are read by hero index, so both tables need exactly one row per hero, and row i
		// must carry ID i.
		Assert.Equal(HeroManager.NUM_HEROES, heroes.Count);
		Assert.Equal(HeroManager.NUM_HEROES, config.configHeroesWeapon.GetConfigHeroesWeapon().Count);
		for (int i = 0; i < heroes.Count; i++)
		{
			Assert.Equal(i, heroes[i].ID_HERO);
			Assert.Equal(i, config.configHeroesWeapon.GetConfigHeroesWeapon()[i].HERO_ID);
			int[] skills = { heroes[i].ID_SKILL_0, heroes[i].ID_SKILL_1, heroes[i].ID_SKILL_2, heroes[i].ID_SKILL_3,
				heroes[i].ID_SKILL_4, heroes[i].ID_SKILL_5, heroes[i].ID_SKILL_6 };
			// All seven skill IDs of a hero must resolve to a hero skill row, since a null lookup
			// here fails the test.
			Assert.All(skills, id => Assert.NotNull(config.configHeroSkill.GetConfigHeroSkill(id)));
		}

		List<ConfigMCSkillRecord> mcSkills = config.configMCSkill.GetConfigMCSkill();
		Assert.Equal(MCSkillManager.NUM_MC_SKILL, mcSkills.Count);
		// The skill IDs must run 0, 1, 2 … in row order, because the last row is taken as the
		// prestige skill below.
		Assert.Equal(Enumerable.Range(0, MCSkillManager.NUM_MC_SKILL), mcSkills.Select(s => s.SKILL_ID));
		// The prestige skill must stay buyable at no gold: at least one level and no price.
		ConfigMCSkillRecord prestige = mcSkills[MCSkillManager.NUM_MC_SKILL - 1];
		Assert.True(prestige.MAX_LEVEL > 0);
		Assert.Equal(0, prestige.BASE_S_G);
		Assert.True(new TapOrcNumber(prestige.FACTOR_S_G) == 0);
		Assert.NotNull(config.configBaseFactor.GetConfigBaseFactor());

		string[] trophyTypes = { "TAP", "CRIT_HIT", "FAIRY", "PRESTIGE", "REACH_MAP", "RELICS", "USE_SKILL_1", "USE_SKILL_2", "USE_SKILL_4" };
		List<ConfigTrophyRecord> trophies = config.configTrophy.GetConfigTrophy();
		// Both lists are sorted before the comparison, so row order is free, but each type must
		// appear exactly once: a duplicate or a missing type changes the sequence.
		Assert.Equal(trophyTypes.OrderBy(t => t), trophies.Select(t => t.TYPE_TROPHY).OrderBy(t => t));

		// Missions 0 to 5 are found by ID and 6 is not, so exactly six daily missions can be
		// reached.
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(i, config.configDailyMission.GetConfigDaylyMission(i).ID);
		}
		Assert.Null(config.configDailyMission.GetConfigDaylyMission(6));
		List<ConfigDailyRewardRecord> rewards = config.configDailyReward.GetConfigDailyRewards();
		// The lookup by day gives the row at that index of the list: day 19 is the last of the 20
		// rows, and day 7 is rewards[7].
		Assert.Equal(20, rewards.Count);
		Assert.Equal(19, config.configDailyReward.GetConfigDailyReward(19).DAY);
		Assert.Equal(rewards[7], config.configDailyReward.GetConfigDailyReward(7));
	}

	[Fact]
	public void ADeviceThatWritesACommaForTheDecimalPointReadsTheTablesAlike()
	{
		float[] speeds = config.configHeroes.GetConfigHeroes().Select(h => h.SPEED).ToArray();
		float[] relics = config.configArtifact.GetConfigArtifact().Select(a => a.FACTOR_RELIC_1).ToArray();
		// de-DE reads '.' as a group separator, so a text value such as 1.5 would parse as 15 if
		// the loader used the current culture; the values must come out the same as under the
		// first load.
		TestGame.InCulture("de-DE", config.Init);
		Assert.Equal(speeds, config.configHeroes.GetConfigHeroes().Select(h => h.SPEED));
		Assert.Equal(relics, config.configArtifact.GetConfigArtifact().Select(a => a.FACTOR_RELIC_1));
	}

	[Fact]
	public void EventPetArtifactAndShopTablesLoadWithTheRowsTheCodeReaches()
	{
		// Three rows for each dungeon day, one for each mode.
		Assert.Equal(3 * DungeonManager.DUNGEON_NUM_DAY, config.configDungeon.GetConfigDungeon().Count);
		Assert.Equal(5, config.configHalloween.GetConfigHalloween().Count);
		Assert.Equal(5, config.configNoel.GetConfigNoel().Count);
		Assert.Equal(5, config.configPet.GetConfigPets().Count);
		// Pet skill IDs must be exactly 0 to 7, in row order.
		Assert.Equal(Enumerable.Range(0, 8), config.configSkillPet.GetConfigSkillPets().Select(s => s.ID));

		// Artifact skills are looked up by position, so IDs must run 0, 1, 2 ... and every artifact
		// must name skills that exist.
		List<ConfigArtifactSkillRecord> artifactSkills = config.configArtifactSkill.GetConfigArtifactSkill();
		Assert.Equal(Enumerable.Range(0, artifactSkills.Count), artifactSkills.Select(s => s.ID));
		Assert.NotEmpty(config.configArtifact.GetConfigArtifact());
		Assert.All(config.configArtifact.GetConfigArtifact(), a =>
		{
			// Both skill indexes of an artifact must fall inside the artifact skill list, because
			// they are used as positions in it.
			Assert.InRange(a.SKILL_TYPE1, 0, artifactSkills.Count - 1);
			Assert.InRange(a.SKILL_TYPE2, 0, artifactSkills.Count - 1);
		});

		// The wheel rolls 1..100 over the summed chances; below 100 a roll could pick nothing.
		Assert.True(config.configWish.GetConfigWish().Sum(w => w.Per) >= 100f);
		// Diamond pack 0 must exist.
		Assert.NotNull(config.configDiamonds.GetConfigDiamonds(0));
	}

	[Fact]
	public void MapLookupsReturnTheRowsOfTheirRanges()
	{
		// The lookup takes a map number and returns the row whose MAP is one less: 1 gives MAP 0,
		// 6 gives MAP 5, and 7 gives null because there is no row for MAP 6.
		Assert.Equal(0, config.configBGMap.GetOneConfigBGMap(1).MAP);
		Assert.Equal(5, config.configBGMap.GetOneConfigBGMap(6).MAP);
		Assert.Null(config.configBGMap.GetOneConfigBGMap(7));
		// FindRecordByIndex finds the row by its MAP column, so asking for MAP 10 must give the
		// same row as map number 11.
		Assert.Equal(config.configBGMap.GetOneConfigBGMap(11), config.configBGMap.FindRecordByIndex<int>("MAP", 10));

		// Every group of five maps up to the last row names 2 to 4 enemies.
		foreach (ConfigBGMapRecord row in config.configBGMap.GetConfigBGMap())
		{
			// Background rows start on every fifth map.
			Assert.Equal(0, row.MAP % 5);
			string[] enemies = row.ENEMY.Split(',');
			Assert.InRange(enemies.Length, 2, 4);
			Assert.All(enemies, e => Assert.False(string.IsNullOrWhiteSpace(e)));
		}
		// At least 20 rows, which covers maps up to about 100.
		Assert.True(config.configBGMap.GetConfigBGMap().Count >= 20);

		// GetConfigMap returns the row of the range that holds the map: 1 and 79 share a row, 80
		// and 500 share another, and that second row starts at MAP 80.
		ConfigMapRecord low = config.configMap.GetConfigMap(79);
		ConfigMapRecord high = config.configMap.GetConfigMap(80);
		Assert.Equal(config.configMap.GetConfigMap(1), low);
		Assert.Equal(config.configMap.GetConfigMap(500), high);
		Assert.NotEqual(low, high);
		Assert.Equal(80, high.MAP);
	}

	[Fact]
	public void DailyMissionRowsMatchTheCountersAndRewardsOfTheCode()
	{
		// The mission at each counter index must be the one its name describes, so the index used
		// by DailyMissionManager counts the right action.
		Assert.Contains("Tap", config.configDailyMission.GetConfigDaylyMission((int)DailyMissionManager.ActionDLMission.TAP).Name);
		Assert.Contains("fair", config.configDailyMission.GetConfigDaylyMission((int)DailyMissionManager.ActionDLMission.TAP_FAIRY).Name);
		Assert.Contains("enemies", config.configDailyMission.GetConfigDaylyMission((int)DailyMissionManager.ActionDLMission.KILL_ENEMY).Name);
		// GetReward pays missions 0 and 4 in gold and the others in diamonds; the Kind shown must agree.
		for (int i = 0; i < 6; i++)
		{
			bool gold = config.configDailyMission.GetConfigDaylyMission(i).Kind == (int)EnumConfigDailyMissionKind.GOLD;
			Assert.Equal(i == 0 || i == 4, gold);
		}
	}
}
