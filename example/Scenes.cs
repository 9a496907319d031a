/*
 * Builds the game's scenes as objects for the Engine: the loading scene holds only a
 * LoadingManager, and the main scene, built when it is loaded by the name MainScene, holds a
 * camera, ground, one object per SingletonMono manager, the heroes and the resource prefabs. Every
 * component made goes on the shared pending queue, and FillPending then sets each null Inspector
 * field by reflection. The lookup tables, keyed by "DeclaringType.field", steer whether a field
 * gets a child object, a prefab template or an array of a given length, and each new component is
 * queued so that its own fields are filled in turn. ShopPackages.Fill runs before that fill and
 * ShopPackages.Wire after it, and ShowPopups adds the open popups to the Engine's show output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using GFramework;

/// <summary>
/// Unity's part and no more: builds the loading scene and the main scene as objects, as their scene
/// files would, and registers the prefab templates that the code loads from Resources.
/// </summary>
public static class Scenes
{
	public const string MainScene = "TapOrcs";

	/// <summary>Loads the loading scene; its LoadingManager loads the main scene by name.</summary>
	public static void Start()
	{
		Engine.RegisterScene(MainScene, BuildMain);
		// Removing the handler before adding it keeps ShowPopups subscribed once even if Start
		// runs again.
		Engine.OnShow -= ShowPopups;
		Engine.OnShow += ShowPopups;
		Engine.LoadScene(BuildLoading);
	}

	static void BuildLoading()
	{
		Scene(typeof(LoadingManager));
		FillPending();
	}

	static void BuildMain()
	{
		// Resource prefabs come first; the FillPending inside MakePrefab drains pending, which is
		// still empty at this point.
		RegisterResourcePrefabs();
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		new GameObject("EventSystem", typeof(EventSystem));
		// The collider is 40 wide and 1 high around y = -3, so it spans x from -20 to 20 with its
		// top at y = -2.5, where Drop bodies come to rest.
		GameObject ground = new GameObject("Ground", typeof(BoxCollider2D));
		ground.transform.position = new Vector3(0f, -3f, 0f);
		ground.GetComponent<BoxCollider2D>().size = new Vector2(40f, 1f);

		// The managers, each on its own object, as the scene holds them.
		foreach (Type t in typeof(Gameplay).Assembly.GetTypes())
		{
			// Abstract classes are skipped because AddComponent cannot make them.
			if (!t.IsAbstract && IsSingletonMono(t))
			{
				Scene(t);
			}
		}
		// The 13 heroes with their IDs, then the pet-summoned one, kept outside them.
		for (int i = 0; i <= HeroManager.NUM_HEROES; i++)
		{
			// The loop runs to NUM_HEROES inclusive, so index NUM_HEROES is the extra hero; heroes
			// are queued directly rather than through Scene.
			HeroController hc = new GameObject("Hero" + i, typeof(SkeletonAnimation)).AddComponent<HeroController>();
			hc.mHeroID = i;
			hc.mIsSpecialHero = i == HeroManager.NUM_HEROES;
			pending.Enqueue(hc);
		}
		foreach (Type t in Explicit)
		{
			Scene(t);
		}
		// The fill pass replaces only null fields and null array slots, so the packages that Fill
		// sets here stay as they are.
		ShopPackages.Fill(SingletonMono<IAPManager>.instance);
		// Inspector values of the scene: rewarded videos and the dungeon are on; the cheat panel with GAME_CHEAT=1.
		SingletonMono<Gameplay>.instance.isUseAdsVideo = true;
		SingletonMono<CanvasManager>.instance.EnableDungeon = true;
		SingletonMono<CanvasManager>.instance.ShowCheat = Environment.GetEnvironmentVariable("GAME_CHEAT") == "1";
		// One pass drains the queue, including every component added while filling, so all
		// managers, popups and their children have their fields set when it returns.
		FillPending();
		// Wire must follow FillPending because it reads popup objects and the comboPack and
		// ListItemComboPack arrays that the fill creates; it indexes 0..3, and Lengths gives both
		// arrays 4 slots.
		ShopPackages.Wire();
		// Lengths gives this array 6 slots, so the missions get IDs 0 to 5 in slot order.
		UIPopUpDailyMissionElement[] missions = SingletonMono<PopupManager>.instance.popUpDailyMissionManager.ArrUIPopUpDailyMissionElement;
		for (int i = 0; i < missions.Length; i++)
		{
			missions[i].IDMission = i;
		}
	}

	/// <summary>Scene components that no Inspector field holds.</summary>
	static readonly Type[] Explicit = { typeof(PopUpSetting) };

	/// <summary>
	/// Components whose Inspector fields are still to be filled; both scene builders and MakePrefab
	/// share it, and FillPending drains it.
	/// </summary>
	static readonly Queue<Component> pending = new Queue<Component>();

	static Component Scene(Type t)
	{
		Component c = Add(new GameObject(t.Name), t);
		if (typeof(PopupBase).IsAssignableFrom(t))
		{
			c.gameObject.SetActive(false);
		}
		pending.Enqueue(c);
		return c;
	}

	static bool IsSingletonMono(Type t)
	{
		// Walks the whole base chain, so an indirect subclass of SingletonMono<X> also counts; for
		// AdsManager the first base, SingletonMono<AdsManager>, already matches.
		for (Type b = t.BaseType; b != null; b = b.BaseType)
		{
			if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(SingletonMono<>)) return true;
		}
		return false;
	}

	// ---- Inspector fields ----

	/// <summary>Array lengths that the code indexes, by Type.field.</summary>
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
	{
		{ "MainCharacter.mSkillBtnList", 6 },
		{ "MainCharacter.mTrails", 6 },
		{ "PopUpDailyReward.mRewardImages", 20 },
		{ "PopUpDailyReward.mRewardNumTxts", 20 },
		{ "PopUpDailyReward.mCollectedImage", 20 },
		{ "PopUpWeaponsHeroes.mWeaponsImage", 13 },
		{ "PopUpWeaponsHeroes.mHeroesBtn", 13 },
		{ "PopUpWeaponsHeroes.mWeaponsLevel", 13 },
		{ "PopUpInfoDungeon.mRewardUI", 5 },
		{ "PopUpDailyMissionManager.ArrUIPopUpDailyMissionElement", 6 },
		{ "UIDiamondTab.ListTextDiamond", 6 },
		{ "UIDiamondTab.ListTextDesDiamond", 6 },
		{ "UIDiamondTab.mIconEvent", 6 },
		{ "DiamondSkillManager.mUsePeakTxt", 4 },
		{ "DiamondSkillManager.mDiamondIcon", 4 },
		{ "DiamondSkillManager.mPriceSkillTxt", 4 },
		{ "PetManager.mSkillBtns", 3 },
		{ "PopUpComboPackManager.comboPack", 4 },
		{ "PopUpComboPackManager.ListItemComboPack", 4 },
		{ "PopUpHalloween.mUIElements", 5 },
		{ "PopupNoel.mUIElements", 5 },
		{ "PopUpInfoPet.mUIPetSkills", 3 },
		{ "UIPetElement.mSkillImage", 3 },
		{ "UIPopUpInfoTrophiesElement.mStarList", 6 },
		{ "UIWish.ListSpriteItemRewards", 3 },
		{ "UIWish.ListImageItemRewards", 12 },
		{ "UIWish.ListNumItemRewards", 12 },
		{ "UIWish.ListTransItems", 12 },
		{ "UIHeroElement.mSkillImage", 7 },
		{ "UIHeroElement.mUnlockLevelValueTxt", 7 },
		{ "UIHeroElement.mUnlockLevelTxt", 7 },
	};

	/// <summary>Components that the code asks of the same object, by the component that asks.</summary>
	static readonly Dictionary<Type, Type[]> Siblings = new Dictionary<Type, Type[]>
	{
		{ typeof(MainCharacter), new[] { typeof(Animator) } },
		{ typeof(MapManager), new[] { typeof(SpriteRenderer) } },
		{ typeof(UIArtifactElement), new[] { typeof(Button) } },
		{ typeof(UIBuyArtifactElement), new[] { typeof(Button) } },
		{ typeof(FakeIcon), new[] { typeof(Image) } },
		{ typeof(Eff_UserTap), new[] { typeof(ParticleSystem) } },
		{ typeof(TreasureController), new[] { typeof(SpriteRenderer) } },
	};

	/// <summary>Components on the object of a GameObject field (Type.field).</summary>
	static readonly Dictionary<string, Type[]> ObjectComponents = new Dictionary<string, Type[]>
	{
		{ "HeroController.mRipSprite", new[] { typeof(HeroRip) } },
		{ "CanvasManager.panelCheat", new[] { typeof(PopUpCheat) } },
	};

	/// <summary>Objects that the scene holds hidden until the code shows them (Type.field).</summary>
	static readonly HashSet<string> Hidden = new HashSet<string>
	{
		"CanvasManager.mUIMCTab", "CanvasManager.mUIHeroTab", "CanvasManager.mUIAntifactTab",
		"CanvasManager.mUIDiamondTab", "CanvasManager.mUIPetTab", "CanvasManager.panelCheat",
		"CanvasManager.mStageRelicInfo", "CanvasManager.mFreeGoldBtn", "CanvasManager.iconNewWish", "CanvasManager.IconNewDailyMission",
		"CanvasManager.mHalloweenBtn", "CanvasManager.mFairyStatusImage", "CanvasManager.mFairyStatusText",
		"Gameplay.mBGFadeTutorial", "MapManager.BackgroundFake", "PetManager.mFakeBG", "PetManager.mSkillBtns",
		"MainCharacter.mMCSkill2Efx", "MainCharacter.mMCSkill3Efx", "MainCharacter.mMCSkill4Efx",
		"MainCharacter.mMCSkill5Efx", "MainCharacter.mPetSkillUnityEfx", "HeroController.mEfxSheild",
		"HeroController.mRipSprite", "UIHeroTab.mUIHeroSummonByPet", "PopUpSummonPet.mEfxEggIdle",
		"PopUpInfoPet.mEfxEggIdle",
		"UIHeroElement.mSkillImage", "UIHeroElement.mUnlockLevelValueTxt", "UIHeroElement.mUnlockLevelTxt",
		"UIHeroElement.mUpgrade10Btn", "UIHeroElement.mUpgrade100Btn", "UIHeroElement.mDieAphaImage",
		"UIHeroElement.mRipImage", "UIHeroElement.mReviveTxt", "UIHeroElement.mReviveTimerTxt",
		"UIHeroElement.mDiamondIcon", "UIPopUpInfoTrophiesElement.mStarList",
	};

	/// <summary>Adds a component with the ones that the code asks of its object.</summary>
	static Component Add(GameObject go, Type t)
	{
		Type[] siblings;
		// Siblings are added first, and only when missing, so they are on the object when the
		// asked-for component is added.
		if (Siblings.TryGetValue(t, out siblings))
		{
			foreach (Type s in siblings)
			{
				if (go.GetComponent(s) == null) go.AddComponent(s);
			}
		}
		return go.AddComponent(t);
	}

	/// <summary>Fields whose object is a subclass of the declared type.</summary>
	static readonly Dictionary<string, Type> Subtypes = new Dictionary<string, Type>
	{
		{ "PopupManager.mPopUpVeteran", typeof(PopupVeteran) },
	};

	/// <summary>Prefab fields (Type.field) and the components that the code asks of their copies.</summary>
	static readonly Dictionary<string, Type[]> PrefabFields = new Dictionary<string, Type[]>
	{
		{ "Gameplay.mTutorialStory", new[] { typeof(TutorialStory) } },
		{ "Gameplay.mUserTapExf", new[] { typeof(Eff_UserTap) } },
		{ "Gameplay.mEfxGetDungeonReward", new[] { typeof(EfxGetWeapon) } },
		{ "GoldManager.mCoinPrefab", Drop(typeof(CoinController)) },
		{ "GoldManager.mDiamondPrefab", Drop(typeof(DiamondController)) },
		{ "GoldManager.mHalloweenCandyPrefab", Drop(typeof(HalloweenCandy)) },
		{ "GoldManager.mNoelCandyPrefab", Drop(typeof(NoelCandyController)) },
		{ "PopUpDailyMissionManager.mCoinPrefab", Drop(typeof(CoinController)) },
		{ "PopUpDailyMissionManager.mDiamondPrefab", Drop(typeof(DiamondController)) },
		{ "PopUpInfoTrophies.mDiamondPrefab", Drop(typeof(DiamondController)) },
		{ "UIWish.mCoinPrefab", Drop(typeof(CoinController)) },
		{ "UIWish.mDiamondPrefab", Drop(typeof(DiamondController)) },
		{ "FairyController.mTreasurePrefab", new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TreasureController) } },
		{ "HeroController.mEfxHeroAppear", new Type[0] },
		{ "HeroController.mHeroLevelUpEfx", new[] { typeof(EfxLevelUp) } },
		{ "HeroController.mHeroDieEfx", new Type[0] },
		{ "MainCharacter.mMCLevelUpEfx", new[] { typeof(EfxLevelUp) } },
		{ "MainCharacter.mMCSkill1Efx", new Type[0] },
		{ "MapManager.mEfxChangeMap", new[] { typeof(EfxMapInfo) } },
		{ "PetManager.mEfxEggHatch", new[] { typeof(EffAutoDestroy) } },
		{ "UIMCTab.mUIMCSkillElePrefab", new[] { typeof(UIMCSkillElement) } },
		{ "PopUpInfoAllSkillMC.mUIMCSkillElePrefab", new[] { typeof(UIPopUpInfoAllSkillMCElement) } },
		{ "PopUpInfoHeroes.mHeroSkillElePrefab", new[] { typeof(UIPopUpInfoHeroesElement) } },
		{ "PopUpInfoTrophies.mUIPopUpInfoTrophiesElePrefab", new[] { typeof(UIPopUpInfoTrophiesElement) } },
		{ "UIAntifactTab.mUIArtifactElePrefab", new[] { typeof(UIArtifactElement) } },
		{ "UIHeroTab.mUIHeroElePrefab", new[] { typeof(UIHeroElement) } },
		{ "UIPetTab.mUIPetElementPrefab", new[] { typeof(UIPetElement) } },
	};

	/// <summary>A dropped item: falls under gravity, lands on the ground and is tapped.</summary>
	static Type[] Drop(Type controller)
	{
		return new[] { typeof(Rigidbody2D), typeof(CircleCollider2D), controller };
	}

	/// <summary>
	/// Gives every null Inspector field of the queued components a fresh object of its type, as the
	/// scene file would hold it; managers are the scene's single instance.
	/// </summary>
	static void FillPending()
	{
		// A while loop rather than foreach, because filling a component enqueues the new ones it
		// makes, and they are filled in the same pass.
		while (pending.Count > 0)
		{
			Component c = pending.Dequeue();
			FillFields(c, c.GetType(), c.transform);
		}
	}

	static void FillFields(object owner, Type type, Transform parent)
	{
		// Keeps the fields Unity would serialize: public ones or those with SerializeField, and
		// not readonly, NonSerialized or HideInInspector.
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy))
		{
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			if (f.IsInitOnly || f.IsNotSerialized || f.GetCustomAttribute<HideInInspector>() != null) continue;
			// The key uses the declaring class, so an inherited field is looked up under its base
			// class's name.
			string key = f.DeclaringType.Name + "." + f.Name;
			object value = f.GetValue(owner);
			Type ft = f.FieldType;
			if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
			{
				// Only null fields are set, so a value the component gave itself, or one set
				// before the fill, stays.
				if (value == null)
				{
					f.SetValue(owner, Make(ft, f.Name, key, parent));
				}
			}
			else if (ft.IsArray && IsInspectorType(ft.GetElementType()))
			{
				Array arr = (Array)value;
				int length;
				// A null or empty array is sized only when Lengths has its key; for example,
				// PetManager.mSkillBtns gets 3 slots. Other null arrays stay null, and the loop
				// below skips them.
				if ((arr == null || arr.Length == 0) && Lengths.TryGetValue(key, out length))
				{
					arr = Array.CreateInstance(ft.GetElementType(), length);
					f.SetValue(owner, arr);
				}
				for (int i = 0; arr != null && i < arr.Length; i++)
				{
					if (arr.GetValue(i) == null)
					{
						// Each empty slot gets its own object named by field and index, for
						// example mSkillBtns0, mSkillBtns1 and mSkillBtns2.
						arr.SetValue(Make(ft.GetElementType(), f.Name + i, key, parent), i);
					}
				}
			}
			else if (IsInspectorType(ft) && value == null)
			{
				f.SetValue(owner, Make(ft, f.Name, key, parent));
			}
		}
	}

	/// <summary>Unity objects and the game's own [Serializable] classes.</summary>
	static bool IsInspectorType(Type t)
	{
		// MakeObject builds plain classes with Activator, which is why a parameterless constructor
		// is required.
		return typeof(UnityEngine.Object).IsAssignableFrom(t)
			|| (t.IsClass && t.IsSerializable && t.Assembly == typeof(Gameplay).Assembly && t.GetConstructor(Type.EmptyTypes) != null);
	}

	static object Make(Type type, string name, string key, Transform parent)
	{
		// The rip sprite is made at the scene root; every other object becomes a child of its
		// owner's object.
		object made = MakeObject(type, name, key, key == "HeroController.mRipSprite" ? null : parent);
		// This runs for every object made, so for an array key such as UIHeroElement.mSkillImage
		// each slot starts inactive.
		if (Hidden.Contains(key))
		{
			GameObject go = made as GameObject ?? (made as Component).gameObject;
			go.SetActive(false);
		}
		return made;
	}

	static object MakeObject(Type type, string name, string key, Transform parent)
	{
		Type sub;
		// The subtype swap comes first, so the checks below test PopupVeteran rather than the
		// declared type.
		if (Subtypes.TryGetValue(key, out sub)) type = sub;
		if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// A plain object has no transform; its fields are filled at once, recursively, and the
			// objects they need become children of the owner's parent.
			object plain = Activator.CreateInstance(type);
			FillFields(plain, type, parent);
			return plain;
		}
		// BuildMain makes every manager object before its FillPending, so this finds the single
		// instance.
		if (IsSingletonMono(type))
		{
			return UnityEngine.Object.FindObjectOfType(type);
		}
		Type[] prefabComponents;
		// Each prefab field gets its own detached template, even when two fields list the same
		// components.
		if (PrefabFields.TryGetValue(key, out prefabComponents))
		{
			return MakePrefab(name, prefabComponents);
		}
		if (type == typeof(GameObject))
		{
			// Components listed in ObjectComponents are added to the child and queued, so their
			// fields get filled too.
			GameObject go = Child(name, parent);
			Type[] components;
			if (ObjectComponents.TryGetValue(key, out components))
			{
				foreach (Type t in components) pending.Enqueue(Add(go, t));
			}
			return go;
		}
		if (type == typeof(Transform))
		{
			return Child(name, parent).transform;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (type.IsAbstract) return null;
			GameObject go = Child(name, parent);
			Component c = Add(go, type);
			if (typeof(PopupBase).IsAssignableFrom(type))
			{
				go.SetActive(false);
			}
			// Queued rather than filled here, so FillPending's loop builds deep trees level by
			// level instead of by recursion.
			pending.Enqueue(c);
			return c;
		}
		// Other Unity objects are made with their parameterless constructor and named after the
		// field; an abstract type or one without such a constructor leaves the field null.
		if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the child sits at its parent's origin; a null parent
		// leaves it at the root.
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>A template whose copies are made by Instantiate or a pool.</summary>
	static GameObject MakePrefab(string name, Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) Add(go, t);
		// Only MonoBehaviours are queued; Rigidbody2D, colliders and renderers are left as they
		// were added.
		foreach (Component c in go.GetComponents<MonoBehaviour>())
		{
			pending.Enqueue(c);
		}
		// This drains the whole shared queue, so a template made in the middle of filling also
		// fills every component that was still waiting.
		FillPending();
		return Engine.MakePrefab(go);
	}

	// ---- Resources ----

	/// <summary>The prefabs that the code loads by path: enemies of every map and event, fairies, pets.</summary>
	static void RegisterResourcePrefabs()
	{
		ConfigBGMap bgMap = null;
		// Each name is kept once across all rows; for example, rows "orc,goblin" and
		// "goblin,troll" give three names.
		ConfigLoader.LoadDataConfig<ConfigBGMap>(ref bgMap, "Config/ConfigBGMap");
		HashSet<string> enemies = new HashSet<string>();
		foreach (ConfigBGMapRecord rec in bgMap.GetConfigBGMap())
		{
			enemies.UnionWith(rec.ENEMY.Split(','));
		}
		foreach (string enemy in enemies)
		{
			{
				// Each name is registered under the three folders that EnemyManager switches
				// between, with a separate template for each path.
				foreach (string folder in new[] { "", "Halloween/", "Noel/" })
				{
					Engine.RegisterPrefab("Prefabs/Enemy/" + folder + enemy, MakePrefab(enemy, new[] { typeof(SkeletonAnimation), typeof(Enemy) }));
				}
			}
		}
		foreach (string fairy in new[] { "Prefabs/Fairy/fairy", "Prefabs/Fairy/Halloween/witch", "Prefabs/Fairy/Noel/fairy" })
		{
			GameObject go = MakePrefab(fairy, Fairy);
			// Gravity is turned off on the template after its fields are filled, so every copy
			// starts with a gravity scale of 0.
			go.GetComponent<Rigidbody2D>().gravityScale = 0f;
			Engine.RegisterPrefab(fairy, go);
		}
		ConfigPet pets = null;
		ConfigLoader.LoadDataConfig<ConfigPet>(ref pets, "Config/ConfigPet");
		foreach (ConfigPetRecord rec in pets.GetConfigPets())
		{
			GameObject pet = MakePrefab(rec.PREFAB, new[] { typeof(SkeletonAnimation), typeof(PetController) });
			// Each ConfigPet row gets its own template at its PREFAB path, with "idle" as its idle
			// animation.
			pet.GetComponent<PetController>().mIdleAnimation = "idle";
			Engine.RegisterPrefab(rec.PREFAB, pet);
		}
	}

	/// <summary>The fairy flies on its path: a body without gravity, so that treasure falls through it.</summary>
	static readonly Type[] Fairy = { typeof(SkeletonAnimation), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FairyController) };

	/// <summary>The show command's extra lines: the open popups, top first.</summary>
	static void ShowPopups(TextWriter w)
	{
		PopupManager pm = UnityEngine.Object.FindObjectOfType<PopupManager>();
		// With no PopupManager in the scene, no popup lines are written.
		if (pm == null) return;
		foreach (PopupBase p in pm.mPopupStack)
		{
			w.WriteLine("popup: " + p.GetType().Name);
		}
	}
}
