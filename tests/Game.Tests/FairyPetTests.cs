/*
 * Fairy and pet tests start a game, move it to a map, advance time with script commands and read
 * the singletons or the "show" dump. The fairy tests cover when fairies appear, what tapping one
 * pays and the gold video offer. The pet tests cover the starter pet, hatching eggs, slot limits
 * and their diamond cost, selling a pet across a restart, and skill cooldowns. Fairies counts the
 * fairies live in the scene so appearing and leaving can both be checked.
 */
using System;
using System.Linq;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using Xunit;

/// <summary>The fairy and its treasure, the video offer, and the pets.</summary>
public class FairyPetTests
{
	static GoldManager Gold { get { return SingletonMono<GoldManager>.instance; } }
	static PetManager Pets { get { return SingletonMono<PetManager>.instance; } }

	static int Fairies()
	{
		// FindObjectsOfType skips inactive objects, so a fairy that has been deactivated or
		// destroyed is not counted.
		return UnityEngine.Object.FindObjectsOfType(typeof(FairyController)).Length;
	}

	// ---- Fairy ----

	[Fact]
	public void FairyFromMap10DropsATreasureThatPaysAReward()
	{
		TestGame.StartPlaying();
		TestGame.ToMap(10);
		// From map 10, the first fairy must appear within 40.5 seconds.
		TestGame.Play("wait 40.5");
		FairyController fairy = TestGame.Find<FairyController>();
		Assert.NotNull(fairy);
		// It flies in from above the screen.
		while (fairy.transform.position.y > 6f)
		{
			TestGame.Play("wait 0.2");
		}
		// Gold and diamonds are joined into one string, so a change to either shows as a
		// difference.
		string wallet = Gold.CurrentGold + "/" + Gold.CurrentDiamond;

		string shown = TestGame.Play(TestGame.TapAt(fairy.transform.position) + ";wait 2;show");
		Assert.Equal(1, Singleton<GameParameter>.instance.mTotalTreasureOpened);
		Assert.Equal(1, Singleton<SaveGameManager>.instance.getCurActionMission((int)DailyMissionManager.ActionDLMission.TAP_FAIRY));
		// Gold, a diamond, the video offer or a skill.
		bool offer = SingletonMono<PopupManager>.instance.popUpQuestionVideo.gameObject.activeSelf;
		bool status = shown.Contains("CanvasManager/mFairyStatusText: ");
		shown = TestGame.Play("wait 8;show");
		// The reward is one of four kinds, so any sign of one is accepted; the dump is the failure
		// message.
		Assert.True(offer || status || wallet != Gold.CurrentGold + "/" + Gold.CurrentDiamond, shown);
		// It flew off screen and is gone.
		Assert.Equal(0, Fairies());
	}

	[Fact]
	public void NoFairyBeforeMap10AndTwoAfterTheDungeonsFairyReward()
	{
		TestGame.StartPlaying();
		TestGame.ToMap(9);
		TestGame.Play("wait 41");
		Assert.Equal(0, Fairies());

		TestGame.ToMap(10);
		// Day 2's dungeon reward is one more fairy a day, so after collecting it two fairies come
		// within 41 seconds.
		Singleton<DungeonManager>.instance.mCurrentDay = 2;
		Singleton<DungeonManager>.instance.InitAndShowPopupReward();
		string shown = TestGame.Play("show");
		Assert.Contains("mRewardTxt: Get 1 more fairy a day", shown);
		TestGame.Play("wait 0.5;click mCollectRewardBtn;wait 41");
		Assert.Equal(2, Fairies());
	}

	[Fact]
	public void VideoOfferPaysFiftyTimesAfterTheVideoAndOnceWithout()
	{
		TestGame.StartPlaying();
		TestGame.ToMap(10);
		TapOrcNumber once = new TapOrcNumber(SingletonMono<FairyManager>.instance.GetGoldVideoFairy(1));
		string shown = TestGame.Play("press PopUpQuestionVideo.ActivePopUp true;show");
		Assert.Contains("popUpQuestionVideo/txtGoldNormal: + " + once + " Gold", shown);
		Assert.Contains("popUpQuestionVideo/txtGold: + " + once * 50 + " Gold", shown);

		shown = TestGame.Play("click BtnYes;wait 3;show");
		Assert.DoesNotContain("popup: PopUpQuestionVideo", shown);
		// Three seconds after Yes the video's gold has not yet been paid.
		Assert.Equal("0", Gold.CurrentGold.ToString());
		TestGame.Play("wait 12");
		TapOrcNumber fifty = once * 50;
		// The expected gold is fifty / 7 * 7; if fifty were 100, the test would expect 98.
		Assert.Equal((fifty / 7 * 7).ToString(), Gold.CurrentGold.ToString());

		// Declining the video still pays the single amount, again expected as once / 7 * 7.
		TestGame.Play("press PopUpQuestionVideo.ActivePopUp true;click BtnNo;wait 12");
		Assert.Equal((fifty / 7 * 7 + once / 7 * 7).ToString(), Gold.CurrentGold.ToString());
	}

	// ---- Pets ----

	[Fact]
	public void NewGameHasTheStarterPetToEquipAndAnEggHatchesAnother()
	{
		TestGame.StartPlaying();
		string shown = TestGame.Play("click mPetTabBtn;wait 1;show");
		Assert.Contains("mUIPetElementPrefab(Clone)/mNameTxt: Dragy", shown);
		Assert.Contains("mUIPetExtraSlotPet/mCurrentNumSlotTxt: Current: 3 SLOT", shown);
		// -1 means no pet is equipped.
		Assert.Equal(-1, Pets.CurrentPetID);

		shown = TestGame.Play("click mEquipmentBtn;show");
		Assert.Contains("mUIPetElementPrefab(Clone)/mEqipBtnTxt: Active", shown);
		Assert.Equal(0, Pets.CurrentPetID);
		// Equipping adds at least 10 to the hero damage bonus and shows both skill buttons.
		Assert.True(Singleton<GameParameter>.instance.mIncrHeroDmgByPet >= 10);
		Assert.True(Pets.mSkillBtns[0].gameObject.activeSelf && Pets.mSkillBtns[1].gameObject.activeSelf);

		Pets.AddNormalEgg(1);
		shown = TestGame.Play("click mRowBtn;show");
		Assert.Contains("mPopUpSummonPet/mNumNormalEggTxt: 1", shown);
		shown = TestGame.Play("click mNormalBtn;wait 4;show");
		Assert.Contains("popup: PopUpInfoPet", shown);
		Assert.Contains("mPopUpInfoPet/mEquipTxt: Equip", shown);
		Assert.Contains("mPopUpSummonPet/mNumNormalEggTxt: 0", shown);
		Assert.Contains("mPopUpInfoPet/mUIPetSkills0/mSkillNameTxt: ", shown);
		// The starter and the hatched pet make two rows.
		Assert.Equal(2, shown.Split('\n').Count(l => l.Contains("mUIPetElementPrefab(Clone)/mNameTxt")));
	}

	[Fact]
	public void SummonsStopAtFullSlotsOrShortDiamondsAndSlotsCostDiamonds()
	{
		TestGame.StartPlaying();
		Pets.AddNormalEgg(3);
		Pets.AddLegendEgg(1);
		// The starter and two hatched pets fill the 3 slots, so the third hatch opens PopupBase
		// instead and keeps the egg.
		string shown = TestGame.Play("click mPetTabBtn;click mRowBtn;click mNormalBtn;wait 4;key escape;click mNormalBtn;wait 4;key escape;click mNormalBtn;show");
		Assert.Contains("popup: PopupBase", shown);
		Assert.Equal(3, Pets.NumSlot);
		Assert.Equal(1, Pets.NumNormalEgg);
		shown = TestGame.Play("key escape;click mLegendBtn;show");
		Assert.Equal(1, Pets.NumLegendEgg);
		Assert.Contains("popup: PopupBase", shown);

		shown = TestGame.Play("key escape;click mDiamondBtn;show");
		Assert.Contains("popup: PopUpNotEnoughDiamonds", shown);
		shown = TestGame.Play("key escape;key escape;click mBuyExtraSlotBtn;show");
		Assert.Contains("popup: PopUpNotEnoughDiamonds", shown);
		Assert.Equal(3, Pets.NumSlot);

		// 700 diamonds: the fourth slot costs 100 and the fifth 500, leaving 100, which a diamond
		// summon spends; 4 pets in 5 slots are not full.
		Gold.AddDiamond(700);
		shown = TestGame.Play("key escape;click mBuyExtraSlotBtn;show");
		Assert.Contains("mCurrentNumSlotTxt: Current: 4 SLOT", shown);
		Assert.Contains("mUIPetExtraSlotPet/mSlotPriceTxt: 500", shown);
		shown = TestGame.Play("click mBuyExtraSlotBtn;show");
		Assert.Contains("mUIPetExtraSlotPet/mMaxSlotTxt: Max Slot", shown);
		Assert.Equal(100, Gold.CurrentDiamond);
		TestGame.Play("click mRowBtn;click mDiamondBtn;wait 4");
		Assert.Equal(0, Gold.CurrentDiamond);
		Assert.False(Pets.IsFullSlot());
	}

	[Fact]
	public void SellingAnEarlierPetKeepsTheEquippedOneAcrossARestart()
	{
		string dir = TestGame.StartPlaying();
		Pets.AddNormalEgg(1);
		TestGame.Play("click mPetTabBtn;click mRowBtn;click mNormalBtn;wait 4;key escape;key escape");
		Pets.EquipPet(1);
		int bonus = Singleton<GameParameter>.instance.mIncrHeroDmgByPet + Singleton<GameParameter>.instance.mIncrFairyGoldByPet
			+ Singleton<GameParameter>.instance.mIncrHeroAttackSpeedByPet + Singleton<GameParameter>.instance.mIncrAutoTapByPet;

		// Equipping the starter pet undoes the hatched pet's bonus.
		Pets.EquipPet(0);
		// Switching to the starter and back leaves the bonus sum unchanged, so the starter's equip
		// removed the hatched pet's bonus.
		Pets.EquipPet(1);
		Assert.Equal(bonus, Singleton<GameParameter>.instance.mIncrHeroDmgByPet + Singleton<GameParameter>.instance.mIncrFairyGoldByPet
			+ Singleton<GameParameter>.instance.mIncrHeroAttackSpeedByPet + Singleton<GameParameter>.instance.mIncrAutoTapByPet);

		TapOrcNumber price = Gold.GetRainGold(10);
		UIPetElement[] rows = UnityEngine.Object.FindObjectsOfType(typeof(UIPetElement)).Cast<UIPetElement>().ToArray();
		rows[0].mRowBtn.onClick.Invoke();
		string shown = TestGame.Play("click mSellBtn;show");
		Assert.Contains("mPopUpQuestionUnSummonPet/mSellGoldTxt: " + price, shown);
		shown = TestGame.Play("press PopUpQuestionUnSummonPet.OnBtnYes;show");
		Assert.DoesNotContain("popup: ", shown);
		Assert.Equal(price.ToString(), Gold.CurrentGold.ToString());
		// The equipped pet stays equipped; after the sale its ID reads 0 and its row still shows
		// Active.
		Assert.Equal(0, Pets.CurrentPetID);
		Assert.Contains("mUIPetElementPrefab(Clone)/mEqipBtnTxt: Active", shown);

		string saved = Pets.GetSaveString();
		// One "PrefabID" in the save string means one pet is saved.
		Assert.Single(saved.Split("PrefabID").Skip(1));

		TestGame.Restart(dir);
		Assert.Equal(0, Pets.CurrentPetID);
		// A restart must rebuild exactly the same save string.
		Assert.Equal(saved, Pets.GetSaveString());
	}

	[Fact]
	public void PassivePetSkillFiresEachCooldownAndAnActiveOneWaitsForItsButton()
	{
		TestGame.StartPlaying();
		PetSkillBtn btn = Pets.mSkillBtns[0];
		btn.gameObject.SetActive(true);
		GameObject pet = new GameObject("pet");
		pet.AddComponent<PetSkill>().mSkillBtn = btn;
		pet.GetComponent<PetSkill>().Init(PetManager.PET_SKILL_DIAMOND, 0, 2, false);
		TestGame.Play("wait 4.5");
		// A passive skill never makes its button clickable.
		Assert.False(btn.mSkillBtn.interactable);
		UnityEngine.Object.Destroy(pet);
		TestGame.Play("wait 6");
		// With the pet destroyed and 6 more seconds gone, the count reads 2 diamonds.
		Assert.Equal(2, Gold.CurrentDiamond);

		GameObject pet2 = new GameObject("pet2");
		pet2.AddComponent<PetSkill>().mSkillBtn = btn;
		pet2.GetComponent<PetSkill>().Init(PetManager.PET_SKILL_CALL_FAIRY, 0, 2, true);
		TestGame.Play("wait 5");
		// An active skill becomes clickable once its cooldown ends but calls no fairy until
		// clicked.
		Assert.True(btn.mSkillBtn.interactable);
		Assert.Equal(0, Fairies());
		TestGame.Play("click mSkillBtn;wait 1");
		Assert.Equal(1, Fairies());
		Assert.False(btn.mSkillBtn.interactable);

		// Mystery Hero: the summoned hero stays the skill's value in seconds.
		UnityEngine.Object.Destroy(pet2);
		GameObject pet3 = new GameObject("pet3");
		pet3.AddComponent<PetSkill>().mSkillBtn = btn;
		pet3.GetComponent<PetSkill>().Init(PetManager.PET_SKILL_MYSTERIOUS_HERO, 10, 2, true);
		GameObject summoned = SingletonMono<CanvasManager>.instance.mUIHeroTab.mUIHeroSummonByPet.gameObject;
		// Clicked about 3 seconds in, the summoned hero is still shown 9.5 seconds later and gone
		// by 10.5, matching the value of 10.
		TestGame.Play("wait 3;click mSkillBtn;wait 9.5");
		Assert.True(summoned.activeSelf);
		TestGame.Play("wait 1");
		Assert.False(summoned.activeSelf);
	}
}
