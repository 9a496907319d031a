/*
 * Fills a pet detail popup from a PetInfo and wires its sell and equip buttons. UpdateInfo copies
 * the pet's avatar, name, description and skills into the widgets. It also keeps the pet in mPet,
 * which both button handlers later act on. On disable the popup pops itself off PopupManager's
 * stack. If a PopUpSummonPet is then on top, it turns PetManager's egg idle effect back on.
 */
using System;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoPet : PopupBase
{
    public Image    mPetAvatarImage;
    public GameObject   mEquitedPet;
    public Text mPetNameTxt;
    public Text mPetDescriptionTxt;
    public UIPetSkillOnPopup[]  mUIPetSkills;
    private PetInfo mPet;
    public Button mSellBtn;
    public Button mEquipBtn;
    public Text mEquipTxt;
    public Text mBaseSkillDescriptionTxt;

    public void UpdateInfo(PetInfo pet)
    {
        mPetAvatarImage.sprite = pet.PetAvatar;
        mPetNameTxt.text = pet.mPetName;
        mPetDescriptionTxt.text = pet.mPetDescription;

        // Slots 1 and 2 start hidden, and the loop below re-shows one slot per skill in order, so
        // a one-skill pet shows only slot 0.
        mUIPetSkills[1].gameObject.SetActive(false);
        mUIPetSkills[2].gameObject.SetActive(false);

        mEquitedPet.SetActive(pet.mPetID == SingletonMono<PetManager>.instance.CurrentPetID);

        int count = 0;
        foreach (PetSkillInfo info in pet.PetSkills)
        {
            ConfigSkillPetRecord item = Singleton<ConfigManager>.instance.configSkillPet.GetConfigSkillPets()[info.mSkillID];
            mUIPetSkills[count].gameObject.SetActive(true);
            mUIPetSkills[count].mSkillAvatarImage.sprite = Resources.Load<Sprite>(item.IMAGE_PATH);
            mUIPetSkills[count].mSkillNameTxt.text =  item.NAME;
            // The configured description holds a %d placeholder, which is filled with this pet's
            // skill value.
            mUIPetSkills[count].mSkillDescriptionTxt.text = item.DESCRIPTION.Replace("%d", info.mSkillValue.ToString());
            int cooldown = item.COOLDOWN;
            // For these three skills the value is taken off the base cooldown: COOLDOWN 60 with
            // value 10 shows "Cooldown: 50 sec".
            if (info.mSkillID == PetManager.PET_SKILL_DIAMOND
                || info.mSkillID == PetManager.PET_SKILL_CALL_FAIRY
                || info.mSkillID == PetManager.PET_SKILL_REFRESH_LAST_SKILL)
            {
                cooldown -= info.mSkillValue;
            }

            mUIPetSkills[count].mSkillCooldownTxt.text = "Cooldown: " + cooldown + " sec";
            ++count;
        }

        mPet = pet;
        // Old listeners are removed first, so repeated UpdateInfo calls leave one handler per
        // button.
        mSellBtn.onClick.RemoveAllListeners();
        mSellBtn.onClick.AddListener(() =>
        {
            OnSellBtn();
        });

        mEquipBtn.onClick.RemoveAllListeners();
        mEquipBtn.onClick.AddListener(() =>
        {
            OnEquipBtn();
        });


        mEquipTxt.text = pet.mPetID == SingletonMono<PetManager>.instance.CurrentPetID ? "Active" : "Equip";
        // The button of the pet that is already current reads Active and cannot be pressed.
        mEquipBtn.interactable = !(pet.mPetID == SingletonMono<PetManager>.instance.CurrentPetID);

        mBaseSkillDescriptionTxt.text = pet.GetBaseSkillDescription();
    }

    private void OnSellBtn()
    {
        mPet.OnSellBtn();
    }

    private void OnEquipBtn()
    {
        SingletonMono<PetManager>.instance.EquipPet(mPet.mPetID);

        mEquipTxt.text = "Active";
        mEquipBtn.interactable = false;
    }

    private void OnDisable()
    {
        // Pops the top entry, which is expected to be this popup; a mismatch is only logged.
        PopupBase popup = SingletonMono<PopupManager>.instance.mPopupStack.Pop();
        if (popup != this)
        {
            UnityEngine.Debug.LogError("Popop Error");
        }

        if (SingletonMono<PopupManager>.instance.mPopupStack.Count > 0)
        {
            PopUpSummonPet summonPopup = SingletonMono<PopupManager>.instance.mPopupStack.Peek() as PopUpSummonPet;
            if (summonPopup != null)
            {
                SingletonMono<PetManager>.instance.mEfxEggIdle.SetActive(true);
            }
        }
    }
}
