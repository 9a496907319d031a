/*
 * Keeps the player's pets, egg counts and pet slots, and turns the equipped pet into a live game
 * object. Init rebuilds the roster from SaveGameManager, and GetSaveString writes it back as
 * {"Pets":[...]}. Each pet's list index is its ID. EquipPet is the one path that swaps the live
 * pet: it removes the old pet's object, skill buttons and base bonus, then builds the new one.
 * Summons fill mNewPet and play a hatch effect, and the effect's callback adds that pending pet to
 * the roster.
 */
using GFramework;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PetManager : SingletonMono<PetManager>
{
    /// <summary>
    /// Skill IDs 0 to 7; PetSkill.PlaySkill switches on the same numbers, and they index the pet
    /// skill config.
    /// </summary>
    public static int PET_SKILL_DIAMOND = 0;
    public static int PET_SKILL_CALL_FAIRY = 1;
    public static int PET_SKILL_FREEZE_BOSS = 2;
    public static int PET_SKILL_REFRESH_LAST_SKILL = 3;
    public static int PET_SKILL_DOUBLE_SKILL_EFFECT = 4;
    public static int PET_SKILL_MYSTERIOUS_HERO = 5;
    public static int PET_SKILL_UNITY = 6;
    public static int PET_SKILL_BACKSTAB = 7;

    /// <summary>
    /// Number of skill buttons EquipPet hides when it removes a pet, and the most skills a rolled
    /// pet can get (a legend pet keeps 8 - 5 = 3).
    /// </summary>
    public static int PET_MAX_NUM_SKILL = 3;

    private static int NUM_PET_PREFAB = 5;
    private static int NUM_PET_SKILL = 8;
    private static int MAX_PET_SLOT = 5;

    /// <summary>
    /// Index into mOwnPets of the equipped pet, or -1 when none is equipped.
    /// </summary>
    private int mCurrentPetID;
    private GameObject mCurrentPet;
    public PetSkillBtn[] mSkillBtns;

    private int mNumLegendEgg;
    private int mNumNormalEgg;

    private int mNumSlot;

    public GameObject mEfxEggIdle;
    public GameObject mEfxEggHatch;

    /// <summary>
    /// Diamond price of the next slot, indexed by the current slot count: at 3 slots the next costs
    /// 100, and at 4 it costs 500.
    /// </summary>
    private static int[] sSlotPrices = new int[] { 0, 0, 0, 100, 500 };

    /// <summary>
    /// Pet rolled by a summon and waiting for its hatch effect to finish; AfterEffectSummonPet adds
    /// it to the roster.
    /// </summary>
    private PetInfo mNewPet;

    private List<PetInfo> mOwnPets = new List<PetInfo>();

    public int CurrentPetID
    {
        get
        {
            return mCurrentPetID;
        }
    }

    public int NumLegendEgg
    {
        get
        {
            return mNumLegendEgg;
        }
    }

    public int NumNormalEgg
    {
        get
        {
            return mNumNormalEgg;
        }
    }

    public int NumSlot
    {
        get
        {
            return mNumSlot;
        }
    }

    public Image mFakeBG;

    /// <summary>
    /// Must run before the other methods, because it builds the roster, the pet tab rows and the
    /// egg and slot counts they read.
    /// </summary>
    public void Init()
    {
        // load save game files
        if (SaveGameManager.instance.mSGPets == "" && SaveGameManager.instance.mSGCurrentPetID == -1)
        {
            // new game
            PetInfo testPet = new PetInfo(0, 0);

            // A new game starts with one pet of prefab 0 that has two skills at value 0.
            testPet.AddSkill(PET_SKILL_DIAMOND, 0);
            testPet.AddSkill(PET_SKILL_CALL_FAIRY, 0);

            mOwnPets.Add(testPet);
        }
        else
        {
            // previous game, load from save game
            JSONNode opPetsNode = JSON.Parse(SaveGameManager.instance.mSGPets);

            if (opPetsNode != null)
            {
                JSONArray opArrayNode = opPetsNode["Pets"].AsArray;

                for (int i = 0; i < opArrayNode.Count; i++)
                {
                    // The array position becomes the pet ID, matching the index the pet gets in
                    // mOwnPets.
                    mOwnPets.Add(new PetInfo(opArrayNode[i], i));
                }
            }
        }

        foreach (var pet in mOwnPets)
        {
            pet.UIOnPetTab = CanvasManager.instance.mUIPetTab.AddPetElement();

            pet.InitUI();
        }

        // Resetting to -1 first keeps EquipPet from returning early when the saved ID is 0 and
        // from tearing down a pet that was never built. A saved ID of -1 leaves no pet equipped.
        mCurrentPetID = -1;
        EquipPet(SaveGameManager.instance.mSGCurrentPetID);

        // num Holders
        mNumSlot = SaveGameManager.instance.mSGPetSlots;

        mNumLegendEgg = SaveGameManager.instance.mSGNumLegendEgg;
        mNumNormalEgg = SaveGameManager.instance.mSGNumNormalEgg;
        PopupManager.instance.mPopUpSummonPet.Init();
        UpdateUISlot();

        // num Eggs
        RefreshUIByEgg();
    }

    public string GetSaveString()
    {
        // Pets are written in list order, so Init gives each pet the same ID again when it reads
        // them back.
        JSONNode mainNode = new JSONArray();
        JSONNode saveNode = new JSONClass();

        foreach (var item in mOwnPets)
        {
            mainNode.Add(item.GetSaveJSON());
        }

        saveNode.Add("Pets", mainNode);

        return saveNode.ToString();
    }

    /// <summary>
    /// Equipping the current ID does nothing; an out-of-range ID, as sent by UnequipPet, only
    /// removes the current pet.
    /// </summary>
    public void EquipPet(int petid)
    {
        if (mCurrentPetID == petid)
        {
            return;
        }

        if (mCurrentPetID >= 0)
        {
            mOwnPets[mCurrentPetID].UIOnPetTab.mCheckedImage.SetActive(false);
            mOwnPets[mCurrentPetID].UIOnPetTab.mEquipmentBtn.interactable = true;
            mOwnPets[mCurrentPetID].UIOnPetTab.mEqipBtnTxt.text = "Equip";

            var prefab = ConfigManager.instance.configPet.GetConfigPets()[mOwnPets[mCurrentPetID].PrefabID];
            // Passing the negated value undoes the bonus that was added when this pet was
            // equipped.
            ActivePetBaseSkill(prefab.BASE_SKILL_TYPE, -mOwnPets[mCurrentPetID].mBaseSkillValue);

            Destroy(mCurrentPet);
            mCurrentPet = null;

            for (int i = 0; i < PetManager.PET_MAX_NUM_SKILL; i++)
                mSkillBtns[i].gameObject.SetActive(false);
        }

        if (petid < 0 || petid >= mOwnPets.Count)
        {
            mCurrentPetID = -1;
            return;
        }

        mCurrentPetID = petid;
        var op = mOwnPets[mCurrentPetID];

        var configPet = ConfigManager.instance.configPet.GetConfigPets()[op.PrefabID];
        mCurrentPet = Instantiate(Resources.Load<GameObject>(configPet.PREFAB));

        var skills = op.PetSkills;

        for (int i = 0; i < skills.Count; ++i)
        {
            var configSkill = ConfigManager.instance.configSkillPet.GetConfigSkillPets()[skills[i].mSkillID];
            var petSkill = mCurrentPet.AddComponent<PetSkill>();
            // The button is assigned before Init, because Init wires up and disables this button.
            // Skill i uses button i.
            petSkill.mSkillBtn = mSkillBtns[i];
            petSkill.Init(skills[i].mSkillID, skills[i].mSkillValue, configSkill.COOLDOWN, configSkill.ACTIVE_SKILL == 1);

            mSkillBtns[i].gameObject.SetActive(true);
            mSkillBtns[i].mSkillBtnImage.sprite = Resources.Load<Sprite>(configSkill.IMAGE_PATH);
            // This runs after Init has disabled the button, so an active skill's button can be
            // clicked right after equipping.
            mSkillBtns[i].mSkillBtn.interactable = configSkill.ACTIVE_SKILL == 0 ? false : true;
        }

        ActivePetBaseSkill(configPet.BASE_SKILL_TYPE, op.mBaseSkillValue);


        mOwnPets[mCurrentPetID].UIOnPetTab.mCheckedImage.SetActive(true);
        mOwnPets[mCurrentPetID].UIOnPetTab.mEquipmentBtn.interactable = false;
        mOwnPets[mCurrentPetID].UIOnPetTab.mEqipBtnTxt.text = "Active";
    }

    public void UnequipPet()
    {
        EquipPet(-1);
    }

    /// <summary>
    /// Bonuses add up: equipping passes +value and unequipping passes -value. For "MS", the value
    /// goes straight to ReduceCooldownAllSkill. An unknown type changes nothing.
    /// </summary>
    private void ActivePetBaseSkill(string type, int value)
    {
        switch (type)
        {
            case "HD":
                GameParameter.instance.mIncrHeroDmgByPet += value;
                HeroManager.instance.RefreshByGameparameter();
                break;
            case "FG":
                GameParameter.instance.mIncrFairyGoldByPet += value;
                break;
            case "HS":
                GameParameter.instance.mIncrHeroAttackSpeedByPet += value;
                break;
            case "MS":
                MCSkillManager.instance.ReduceCooldownAllSkill(value);
                break;
            case "AT":
                GameParameter.instance.mIncrAutoTapByPet += value;
                DiamondSkillManager.instance.RefreshAutoTapRate();
                break;
        }
    }

    public void SellPet(int petid)
    {
        if (petid < 0 || petid >= mOwnPets.Count)
        {
            return;
        }

        if (mCurrentPetID == petid)
        {
            UnequipPet();
        }

        // The pet's tab row is destroyed along with the pet.
        Destroy(mOwnPets[petid].UIOnPetTab.gameObject);
        mOwnPets.RemoveAt(petid);

        // Pets after the sold one move down one index, so the equipped index and every stored
        // mPetID are shifted to keep ID equal to list position.
        if (mCurrentPetID > petid)
            mCurrentPetID--;

        foreach (var item in mOwnPets)
        {
            if (item.mPetID > petid)
                item.mPetID--;
        }

        GoldManager.instance.AddGold(GoldManager.instance.GetRainGold(10));
    }

    public void SummonPetByNormalEgg()
    {
        if (mNumNormalEgg <= 0)
        {
            return;
        }

        if (mOwnPets.Count >= mNumSlot)
        {
            mEfxEggIdle.SetActive(false);
            PopupManager.instance.mPopUpFullSlotPet.gameObject.SetActive(true);
            return;
        }


        mNumNormalEgg--;
        // The integer Random.Range excludes its upper bound, so this draws a prefab ID from 0 to
        // 3.
        mNewPet = new PetInfo(Random.Range(0, NUM_PET_PREFAB - 1), mOwnPets.Count);
        // The first skill comes evenly from all 8 and starts at the config's minimum value.
        int petSkillId = Random.Range(0, NUM_PET_SKILL);
        var configPetSkill = ConfigManager.instance.configSkillPet.GetConfigSkillPets()[petSkillId];
        mNewPet.AddSkill(petSkillId, configPetSkill.MIN_VALUE);

        // There is a 10% chance of a second skill, drawn evenly from the other skills: a roll at
        // or past the first skill shifts one ID up, so the pet never gets the same skill twice.
        if (Random.Range(0f, 1f) < 0.1f)
        {
            int petSkillId2 = Random.Range(0, NUM_PET_SKILL - 1);

            if (petSkillId2 >= petSkillId)
                petSkillId2++;

            configPetSkill = ConfigManager.instance.configSkillPet.GetConfigSkillPets()[petSkillId2];
            mNewPet.AddSkill(petSkillId2, configPetSkill.MIN_VALUE);
        }

        // The egg count and the rolled pet are already set here, but the pet joins the roster only
        // when the hatch effect calls back.
        mFakeBG.gameObject.SetActive(true);
        mFakeBG.color = new Color(0f, 0f, 0f, 0.4f);
        mEfxEggIdle.SetActive(false);
        EffAutoDestroy effect = Instantiate(mEfxEggHatch, new Vector3(0f, 0f, -19.9f), Quaternion.identity).GetComponent<EffAutoDestroy>();
        effect.SetCallback(() =>
        {
            AfterEffectSummonPet();
        });

        RefreshUIByEgg();
    }

    /// <summary>
    /// Plays the same hatch effect at a slightly different depth and ends in the same callback as a
    /// summon.
    /// </summary>
    private void DoneEfxEggIdle()
    {
        EffAutoDestroy effect = Instantiate(mEfxEggHatch, new Vector3(0f, 0f, -19.5f), Quaternion.identity).GetComponent<EffAutoDestroy>();
        effect.SetCallback(() =>
        {
            AfterEffectSummonPet();
        });
    }

    /// <summary>
    /// The pet's ID was set to the roster size when it was rolled, so it matches the index it gets
    /// here.
    /// </summary>
    private void AfterEffectSummonPet()
    {
        mNewPet.UIOnPetTab = CanvasManager.instance.mUIPetTab.AddPetElement();

        mNewPet.InitUI();

        mOwnPets.Add(mNewPet);
        PopupManager.instance.mPopUpInfoPet.UpdateInfo(mNewPet);
        PopupManager.instance.mPopUpInfoPet.gameObject.SetActive(true);
        mFakeBG.gameObject.SetActive(false);
    }

    public void SummonPetByLegendEgg()
    {
        if (mNumLegendEgg <= 0)
        {
            return;
        }

        if (mOwnPets.Count >= mNumSlot)
        {
            mEfxEggIdle.SetActive(false);
            PopupManager.instance.mPopUpFullSlotPet.gameObject.SetActive(true);
            return;
        }

        // The egg is used up only after both checks pass.
        SummonLegendPet();

        mNumLegendEgg--;
        RefreshUIByEgg();
    }

    public void SummonPetByDiamond()
    {
        // The 100-diamond price is checked before the slot check and is paid only once the summon
        // has started.
        if (GoldManager.instance.CurrentDiamond < 100)
        {
            mEfxEggIdle.SetActive(false);
            PopupManager.instance.mpPopUpNotEnoughDiamonds.gameObject.SetActive(true);
            return;
        }

        if (mOwnPets.Count >= mNumSlot)
        {
            mEfxEggIdle.SetActive(false);
            PopupManager.instance.mPopUpFullSlotPet.gameObject.SetActive(true);
            return;
        }

        SummonLegendPet();

        GoldManager.instance.PayDiamond(100);
    }

    private void SummonLegendPet()
    {
        // Starting from all 8 skill IDs, five random removals leave 3. A further removal with 80%
        // chance leaves 2. The survivors keep ascending order.
        mNewPet = new PetInfo(Random.Range(0, NUM_PET_PREFAB - 1), mOwnPets.Count);
        var listSkillID = Enumerable.Range(0, NUM_PET_SKILL).ToList();
        listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));
        listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));
        listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));
        listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));
        listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));

        if (Random.Range(0f, 1f) < 0.8f)
            listSkillID.RemoveAt(Random.Range(0, listSkillID.Count));

        foreach (var id in listSkillID)
        {
            var configPetSkill = ConfigManager.instance.configSkillPet.GetConfigSkillPets()[id];
            // The upper bound gets + 1 because the integer Random.Range excludes its maximum, so
            // MAX_VALUE can be rolled.
            mNewPet.AddSkill(id, Random.Range(configPetSkill.MIN_VALUE, configPetSkill.MAX_VALUE + 1));
        }

        mFakeBG.gameObject.SetActive(true);
        mFakeBG.color = new Color(0f, 0f, 0f, 0.4f);
        mEfxEggIdle.SetActive(false);
        EffAutoDestroy effect = Instantiate(mEfxEggHatch, new Vector3(0f, 0f, -19.9f), Quaternion.identity).GetComponent<EffAutoDestroy>();
        effect.SetCallback(() =>
        {
            AfterEffectSummonPet();
        });
    }

    public void AddNormalEgg(int num)
    {
        mNumNormalEgg += num;
        RefreshUIByEgg();
    }

    public void AddLegendEgg(int num)
    {
        mNumLegendEgg += num;
        RefreshUIByEgg();
    }

    private void RefreshUIByEgg()
    {
        CanvasManager.instance.mUIPetTab.mUIPetSummon.mNumNormalEggTxt.text = mNumNormalEgg.ToString();
        CanvasManager.instance.mUIPetTab.mUIPetSummon.mNumLegendEggTxt.text = mNumLegendEgg.ToString();
        PopupManager.instance.mPopUpSummonPet.mNumNormalEggTxt.text = mNumNormalEgg.ToString();
        PopupManager.instance.mPopUpSummonPet.mNumLegendEggTxt.text = mNumLegendEgg.ToString();
    }

    public void BuySlot()
    {
        if (mNumSlot >= MAX_PET_SLOT)
        {
            return;
        }
        // Example: with 3 slots, this needs 100 diamonds, pays them and moves to 4 slots.
        if (GoldManager.instance.CurrentDiamond < sSlotPrices[mNumSlot])
        {
            PopupManager.instance.mpPopUpNotEnoughDiamonds.gameObject.SetActive(true);
            return;
        }

        GoldManager.instance.PayDiamond(sSlotPrices[mNumSlot]);
        mNumSlot++;
        UpdateUISlot();
    }

    private void UpdateUISlot()
    {
        // At 5 slots, the price and diamond icon are hidden and the buy button is disabled.
        if (mNumSlot >= MAX_PET_SLOT)
        {
            CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mSlotPriceTxt.gameObject.SetActive(false);
            CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mDiamondIcon.SetActive(false);
            CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mMaxSlotTxt.text = "Max Slot";
            CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mBuyExtraSlotBtn.interactable = false;
        }
        else
        {
            CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mSlotPriceTxt.text = sSlotPrices[mNumSlot].ToString();
        }

        // The "%d" token is swapped for the count by plain string replacement.
        CanvasManager.instance.mUIPetTab.mUIPetExtraSlotPet.mCurrentNumSlotTxt.text = "Current: %d SLOT".Replace("%d", mNumSlot.ToString());
    }

    /// <summary>
    /// Requires an equipped pet, because it indexes the roster with mCurrentPetID.
    /// </summary>
    public void ShowPetInfo()
    {
        PopupManager.instance.mPopUpInfoPet.UpdateInfo(mOwnPets[mCurrentPetID]);
        PopupManager.instance.mPopUpInfoPet.gameObject.SetActive(true);
    }

    public void GetNoelPet()
    {
        // Gives prefab 4 with two fixed skills at their minimum values. The pet is added at once,
        // with no hatch effect or info popup.
        mNewPet = new PetInfo(4, mOwnPets.Count);

        List<int> listSkillID = new List<int>() { PET_SKILL_FREEZE_BOSS, PET_SKILL_MYSTERIOUS_HERO };

        foreach (int skillID in listSkillID)
        {
            var configPetSkill = ConfigManager.instance.configSkillPet.GetConfigSkillPets()[skillID];
            mNewPet.AddSkill(skillID, configPetSkill.MIN_VALUE);
        }

        mNewPet.UIOnPetTab = CanvasManager.instance.mUIPetTab.AddPetElement();

        mNewPet.InitUI();

        mOwnPets.Add(mNewPet);
    }

    public bool IsFullSlot()
    {
        return mOwnPets.Count >= mNumSlot;
    }

    public void RefreshAllPetSkill()
    {
        if (mCurrentPetID < 0 || mCurrentPetID >= mOwnPets.Count || mCurrentPet == null)
            return;

        var op = mOwnPets[mCurrentPetID];
    }
}
