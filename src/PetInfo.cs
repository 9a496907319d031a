/*
 * Holds one owned pet: its config prefab ID, a list of skill id/value pairs, and a base skill
 * value. A PetInfo is built either new from a prefab ID or from its saved JSON. Both constructors
 * end in Init, which fills name, description and avatar from the pet config indexed by prefab ID.
 * GetSaveJSON writes the same keys that the JSON constructor reads. InitUI fills a pet-tab row
 * that must first be assigned through UIOnPetTab.
 */
using System.Collections.Generic;
using GFramework;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class PetSkillInfo
{
    public int mSkillID;
    public int mSkillValue;

    public PetSkillInfo(int id,int value)
    {
        mSkillID = id;
        mSkillValue = value;
    }

    public JSONNode GetSaveJSON()
    {
        // Both values are stored as strings; the loader reads them back with AsInt.
        JSONNode node = new JSONClass();
        node["id"] = mSkillID.ToString();
        node["value"] = mSkillValue.ToString();
        return node;
    }
}


public class PetInfo
{
    public int mPetID;
    private int mPetPrefabID;
    private Sprite mPetAvatar;
    public string mPetName;
    public string mPetDescription;
    private List<PetSkillInfo> mPetSkills = new List<PetSkillInfo>();
    public int mBaseSkillValue;

    private UIPetElement mUIOnPetTab;

    public PetInfo(int prefabId, int petID)
    {
        mPetPrefabID = prefabId;
        mPetID = petID;
        Init();
    }

    public PetInfo(JSONNode json, int petID)
    {
        mPetPrefabID = json["PrefabID"].AsInt;
    
        JSONArray skills = json["skills"].AsArray;

        for (int i = 0; i < skills.Count; i++)
        {
            mPetSkills.Add(new PetSkillInfo(skills[i]["id"].AsInt, skills[i]["value"].AsInt));
        }

        mPetID = petID;
        // The saved value is read only when its text is non-empty. Otherwise mBaseSkillValue stays
        // 0, and Init rolls a fresh value.
        if (json["base_value"].Value.Length > 0)
        {
            mBaseSkillValue = json["base_value"].AsInt;
        }

        Init();
    }

    public int PrefabID
    {
        get{
            return mPetPrefabID;
        }
    }

    public Sprite PetAvatar
    {
        get
        {
            return mPetAvatar;   
        }
    }

    public List<PetSkillInfo> PetSkills
    {
        get
        {
            return mPetSkills;
        }
    }

    public UIPetElement UIOnPetTab
    {
        get {
            return mUIOnPetTab;
        }
        set{
            mUIOnPetTab = value;
        }
    }

    private void Init()
    {
        // The prefab ID is used directly as an index into the config list, so it must be a valid
        // position in that list.
        ConfigPetRecord record = Singleton<ConfigManager>.instance.configPet.GetConfigPets()[mPetPrefabID];
        mPetName = record.NAME;
        mPetDescription = record.DESCRIPTION;
        mPetAvatar = Resources.Load<Sprite>(record.AVATAR_PATH);

        // A zero value, whether from a new pet or a save with no value, is rolled again. Integer
        // Random.Range excludes its upper bound, so the +1 makes MAX_VALUE reachable; for example,
        // MIN 3 and MAX 5 give 3, 4 or 5.
        if (mBaseSkillValue == 0)
        {
            mBaseSkillValue = Random.Range(record.MIN_VALUE, record.MAX_VALUE + 1);
        }
    }

    public void InitUI()
    {
        mUIOnPetTab.mAvatarImage.sprite = mPetAvatar;
        mUIOnPetTab.mNameTxt.text = mPetName;
        mUIOnPetTab.mDescriptionTxt.text = mPetDescription;
        // Listeners are appended, not replaced, on each InitUI call.
        mUIOnPetTab.mEquipmentBtn.onClick.AddListener(() =>{
            SingletonMono<PetManager>.instance.EquipPet(mPetID);
        });
        mUIOnPetTab.mRowBtn.onClick.AddListener(() => {
            OnRowBtn();
        });

        int lSkillCount = 0;
        List<ConfigSkillPetRecord> records = Singleton<ConfigManager>.instance.configSkillPet.GetConfigSkillPets();

        // Each skill switches on the next image slot in order, so the row needs at least as many
        // skill images as the pet has skills. The skill ID indexes the skill-pet config list.
        foreach (PetSkillInfo info in mPetSkills)
        {
            mUIOnPetTab.mSkillImage[lSkillCount].gameObject.SetActive(true);
            mUIOnPetTab.mSkillImage[lSkillCount].sprite = Resources.Load<Sprite>(records[info.mSkillID].IMAGE_PATH);
            lSkillCount++;
        }
    }

    public void AddSkill(int id,int value)
    {
        mPetSkills.Add(new PetSkillInfo(id,value));
    }

    public JSONNode GetSaveJSON()
    {
        JSONNode node = new JSONClass();
        node["PrefabID"] = mPetPrefabID.ToString();

        JSONNode array = new JSONArray();
        foreach(PetSkillInfo info in mPetSkills)
        {
            array.Add(info.GetSaveJSON());
        }
        node.Add("skills",array);
        // base_value is always written, so a reloaded pet keeps its rolled value unless that value
        // was 0.
        node.Add("base_value",mBaseSkillValue.ToString());
        return node;
    }

    public void OnSellBtn()
    {
        // The pet ID is handed to the confirmation popup, so that popup knows which pet it is
        // acting on.
        SingletonMono<PopupManager>.instance.mPopUpQuestionUnSummonPet.mPetID = mPetID;
        SingletonMono<PopupManager>.instance.mPopUpQuestionUnSummonPet.gameObject.SetActive(true);
        SingletonMono<PopupManager>.instance.mPopUpQuestionUnSummonPet.mSellGoldTxt.text = SingletonMono<GoldManager>.instance.GetRainGold(10).ToString();
        SingletonMono<PopupManager>.instance.mPopUpQuestionUnSummonPet.mPetAvatarImage.sprite = mPetAvatar;
    }

    private void OnRowBtn()
    {
        SingletonMono<PopupManager>.instance.mPopUpInfoPet.UpdateInfo(this);
        SingletonMono<PopupManager>.instance.mPopUpInfoPet.gameObject.SetActive(true);
    }

    public string GetBaseSkillDescription()
    {
        ConfigPetRecord record = Singleton<ConfigManager>.instance.configPet.GetConfigPets()[mPetPrefabID];
        // Puts the base value into the config text at its "%d" placeholder.
        return record.BASE_SKILL_DESCRIPTION.Replace("%d",mBaseSkillValue.ToString());
    }
}
