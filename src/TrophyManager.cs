/*
 * Keeps one TropyData per trophy type from the config, restored from a saved string of
 * ';'-separated entries whose '-' fields are type, current value, level and claimed reward count.
 * Init builds each record, attaches a UI row and refreshes it. AddTrophyRecord and SetTrophyRecord
 * change progress once the tutorial is done; CheckTrophy then raises the level and UpdateUI
 * refreshes the row and the new-reward icon. GetSaveString writes the same format back.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class TrophyManager : Singleton<TrophyManager> {
	public PopUpInfoTrophies 							mPopupUI;
	private  Dictionary<string, TropyData> 				m_trophyRecords = new Dictionary<string, TropyData>();

	public void Init() {
		// mPopupUI must be set before AddTrophyType, which creates the rows inside it.
		mPopupUI = SingletonMono<PopupManager>.instance.mPopUpInfoTrophies;

		List<ConfigTrophyRecord> configTrophies = Singleton<ConfigManager>.instance.configTrophy.GetConfigTrophy();
		// Read saved data
		string[] tokens = Singleton<SaveGameManager>.instance.mSGTrophyDatas.Split(';');
		Dictionary<string, string> savedTrophies = new Dictionary<string, string>();
		foreach(string trophyToken in tokens) {
			// Entries are keyed by their first field, e.g. "PRESTIGE-12-1-0" is stored under
			// PRESTIGE with value 12, level 1 and no reward claimed.
			savedTrophies.Add(trophyToken.Split('-')[0], trophyToken);
		}

		for (int i = 0; i < configTrophies.Count; i++) {
			TropyData t 			= new TropyData(configTrophies[i].MISSION,
												configTrophies[i].REWARD,
												configTrophies[i].NAME,
                                                configTrophies[i].AVATAR);

			if (savedTrophies.ContainsKey(configTrophies[i].TYPE_TROPHY)) {
				string mToken				= savedTrophies[configTrophies[i].TYPE_TROPHY];
				t.mCurrentValue				= long.Parse(mToken.Split('-')[1]);
				t.mCurrentLvl				= int.Parse(mToken.Split('-')[2]);
				t.mCurrentReward			= int.Parse(mToken.Split('-')[3]);
			}

			// -1 marks NumPrestige as not yet loaded, so the saved prestige trophy value seeds it.
			if (configTrophies[i].TYPE_TROPHY == "PRESTIGE" && SingletonMono<Gameplay>.instance.NumPrestige == -1) {
				SingletonMono<Gameplay>.instance.NumPrestige = (int)t.mCurrentValue;
			}

			m_trophyRecords.Add(configTrophies[i].TYPE_TROPHY, t);
			AddTrophyType(configTrophies[i].TYPE_TROPHY);
			UpdateUI(configTrophies[i].TYPE_TROPHY);
        }

		// Check so it can track new trophy after client updating
		if (Gameplay.sGameVersion != Singleton<SaveGameManager>.instance.mSGGameVersion) {
			foreach(KeyValuePair<string, TropyData> kv in m_trophyRecords) {
				CheckTrophy(kv.Key);
			}
		}
    }

	public string GetSaveString () {
		string mSaveStr = string.Empty;
		bool firstTime = true;
		foreach(KeyValuePair<string, TropyData> kv in m_trophyRecords) {
			if (!firstTime) {
				mSaveStr += ';';
			}
			firstTime = false;
			// TropyData.GetSaveString yields value-level-reward, so each entry carries the four
			// fields Init parses.
			mSaveStr += kv.Key + '-' + kv.Value.GetSaveString();
		}
		return mSaveStr;
	}
		
	private void AddTrophyType (string type) {
		m_trophyRecords[type].mTrophyUI = mPopupUI.AddItemTrophy();
		m_trophyRecords[type].InitUI();
    }

	public int GetNumTrophy () {
		return m_trophyRecords.Count;
	}

	public void AddTrophyRecord (string type, int addValue = 1) {
		// Ignored for unknown types and until the tutorial is finished.
		if (!m_trophyRecords.ContainsKey(type) || !Singleton<SaveGameManager>.instance.mSGDoneTutorial) {
			return;
		}
		m_trophyRecords[type].mCurrentValue	+= addValue;
		CheckTrophy (type);
		UpdateUI (type);
	}

	public void SetTrophyRecord (string type, int setValue) {
		if (!m_trophyRecords.ContainsKey(type) || !Singleton<SaveGameManager>.instance.mSGDoneTutorial) {
			return;
		}
		m_trophyRecords[type].mCurrentValue	= setValue;
		CheckTrophy (type);
		UpdateUI (type);
	}


	private void CheckTrophy(string type) {
		// Recurses once per level gained; e.g. targets 10 and 50 with value 60 at level 0 climb to
		// level 2 and stop at the next target. CanIncrLvl is tested first so mTargetValue is never
		// indexed at level 6.
		if (m_trophyRecords[type].CanIncrLvl() && m_trophyRecords[type].mCurrentValue >= m_trophyRecords[type].mTargetValue[m_trophyRecords[type].mCurrentLvl]) {
			m_trophyRecords[type].IncreLvl();
			CheckTrophy (type);
		}
	}

	public void UpdateUI (string type) {
		m_trophyRecords[type].UpdateUI();
		// The new-reward icon shows while any trophy has an unclaimed level reward.
		mPopupUI.mNewIcon.SetActive(Singleton<TrophyManager>.instance.HaveTrophyReward());
	}


	public void UpdateNewIconUI () {
		mPopupUI.mNewIcon.SetActive(Singleton<TrophyManager>.instance.HaveTrophyReward());
	}

	public bool HaveTrophyReward () {
		foreach(KeyValuePair<string, TropyData> kv in m_trophyRecords) {
			if (kv.Value.HaveTrophyReward()) {
				return true;
			}
		}
		return false;
	}
}
