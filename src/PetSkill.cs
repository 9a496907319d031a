/*
 * Runs one pet skill on the equipped pet's object and keeps its button in step with a cooldown
 * timer. Passive skills fire on their own every cooldown. Active skills pause once the timer fills
 * and wait for a button press, which calls PlaySkill and restarts the timer.
 */
using GFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PetSkill : MonoBehaviour {
    private int mSkillType = -1;

    public PetSkillBtn mSkillBtn;

    private float mCoolDownSkill;
    private float mCoolDownTimer;

    private int mSkillValue;
    private bool mIsActiveSkill;
    private bool mWait2PlaySkill;

    public void Init(int skillType, int skillValue, int cooldown, bool isActive)
    {
        mSkillType = skillType;
        mSkillValue = skillValue;
        mCoolDownSkill = cooldown;
        mIsActiveSkill = isActive;

        if (mSkillType == PetManager.PET_SKILL_DIAMOND || mSkillType == PetManager.PET_SKILL_CALL_FAIRY || mSkillType == PetManager.PET_SKILL_REFRESH_LAST_SKILL)
        {
            // For skills 0, 1 and 3, the value shortens the cooldown: a cooldown of 60 with value
            // 5 becomes 55.
            mCoolDownSkill -= mSkillValue;
        }

        if (mIsActiveSkill)
        {
            mSkillBtn.mSkillBtn.onClick.RemoveAllListeners();
            mSkillBtn.mSkillBtn.onClick.AddListener(()=> {
                PlaySkill();
            });
        }
        else
        {

        }

        // The button starts disabled; the Auto label appears only for passive skills.
        mSkillBtn.mSkillBtn.interactable = false;
        mSkillBtn.mAutoTxt.gameObject.SetActive(!mIsActiveSkill);
    }

    private void Update()
    {
        // An active skill's timer stops while it waits to be pressed; a passive skill's timer
        // keeps running.
        if (!mIsActiveSkill || !mWait2PlaySkill)
        {
            mCoolDownTimer += Time.deltaTime;
        }

        if (mCoolDownTimer >= mCoolDownSkill)
        {
            if (mIsActiveSkill)
            {
                mCoolDownTimer = 0f;
                mWait2PlaySkill = true;
                mSkillBtn.mSkillBtn.interactable = true;
                mSkillBtn.mCooldownSlider.gameObject.SetActive(false);
            }
            else
            {
                // Subtracting the cooldown, rather than zeroing the timer, carries the overshoot
                // forward: with cooldown 10 and timer 10.3, the next count starts at 0.3.
                mCoolDownTimer -= mCoolDownSkill;
                PlaySkill();
            }
        }

        // Fills the slider by elapsed share: 5 seconds into a 10-second cooldown shows 0.5.
        mSkillBtn.mCooldownSlider.value = mCoolDownTimer / mCoolDownSkill;
    }

    private void PlaySkill()
    {
        switch (mSkillType)
        {
            case 0:
				GoldManager.instance.AddDiamondFromPet(gameObject.transform.position);
                break;
            case 1:
                FairyManager.instance.CallFairyFromPet();
                break;
            case 2:
                EnemyManager.instance.FreezeBoss(mSkillValue);
                break;
            case 3:
                MCSkillManager.instance.RefreshLastSkill();
                break;
            case 4:
                MCSkillManager.instance.MutilEffectSkill(mSkillValue);
                break;
            case 5:
                HeroManager.instance.CallSuperHero(mSkillValue);
                break;
            case 6:
                MainCharacter.instance.PlaySkillUnity();
                break;
            case 7:
                EnemyManager.instance.Backstab(mSkillValue);
                break;
            default:
                break;
        }

        // Clearing the wait flag lets Update restart the active skill's timer.
        mWait2PlaySkill = false;

        mSkillBtn.mSkillBtn.interactable = false;
        mSkillBtn.mCooldownSlider.gameObject.SetActive(true);
    }
}
