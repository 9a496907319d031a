/*
 * Shows the current map's background and side foregrounds and fills CanvasManager's previous,
 * current and next map thumbnails. Backgrounds come in groups of five maps, so the previous and
 * next group ids are looked up at an offset of 5 maps. During a seasonal event, the background ids
 * listed in mHalloweenMapID load their sprites from the "Noel/" folder. Call Init once at startup
 * and ChangeMap on each map change. GoToDungeon swaps in dungeon sprites, and LeaveDungeon
 * restores the saved map sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MapManager : GFramework.SingletonMono<MapManager> {
  public SpriteRenderer      mLeft;
  public SpriteRenderer      mRight;
  public GameObject          mEfxChangeMap;
  public GameObject          mPanel;


  /// <summary>
  /// Background ids from the config, not map numbers; -1 until a map has been loaded.
  /// </summary>
  private int                mCurMapID;
  private int                mPreMapID;
  private int                mNextMapID;
  public  Image              BackgroundFake;

  /// <summary>
  /// The sprites are kept so LeaveDungeon can restore them without loading them again.
  /// </summary>
  private Sprite             mCurBGSprite;
  private Sprite             mCurLeftSprite;
  private Sprite             mCurRightSprite;

  private Sprite             mDungeonBGSprite;
  private Sprite             mLeftDungeonSprite;
  private Sprite             mRightDungeonSprite;

  /// <summary>
  /// Background ids that load from the seasonal "Noel/" folder.
  /// </summary>
  private List<int>          mHalloweenMapID;
  /// <summary>
  /// Setting mCurMapID to -1 makes CheckBGHalloween do nothing until Init or ChangeMap sets a real
  /// id.
  /// </summary>
  public MapManager () {
    mCurMapID = -1;
    mHalloweenMapID = new List<int> { 1, 2, 3};
  }

  /// <summary>
  /// Halloween uses ids 1 to 3 and Noel uses 0 to 3, and Halloween wins if both events are on. With
  /// no event the list is cleared, so every id loads from the normal folder.
  /// </summary>
  public void SetEventHalloween(){
    if(OnlineServiceManager.instance.IsOnEventHalloween){
      mHalloweenMapID = new List<int> { 1, 2, 3};
    }else if(OnlineServiceManager.instance.IsOnEventNoel){
      mHalloweenMapID = new List<int> { 0, 1, 2, 3 };
    }else {
      mHalloweenMapID.Clear();
    }
  }

  /// <summary>
  /// Reloads the current background with the event folder. For example, id 2 during Noel loads
  /// "Map/Noel/2/background".
  /// </summary>
  public void CheckBGHalloween(){
    string mfolderHalloween = string.Empty;
    if(mHalloweenMapID.Contains(mCurMapID)){
      mfolderHalloween = "Noel/";
    }
    if(mCurMapID>=0){
      mCurBGSprite        = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/background");
      mCurLeftSprite      = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/foreground_left");
      mCurRightSprite     = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/foreground_right");
      gameObject.GetComponent<SpriteRenderer> ().sprite = mCurBGSprite;
      mLeft.sprite  = mCurLeftSprite;
      mRight.sprite = mCurRightSprite;
    }
  }

  /// <summary>
  /// Only maps above 1 load a background here. A lower map keeps whatever sprites the scene already
  /// has, and at most gets the "Hello" banner.
  /// </summary>
  public void Init () {
    SetEventHalloween();
    gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
    if (Gameplay.instance.Map > 1) {
      // Rounds down to the first map of its group of five: Map 12 gives ((11 / 5) * 5) + 1 = 11,
      // and Map 15 also gives 11.
      int baseMap         = ((Gameplay.instance.Map - 1) / 5) * 5 + 1;
      ConfigBGMapRecord config = ConfigManager.instance.configBGMap.GetOneConfigBGMap (baseMap);
      if (config != null) {
        mCurMapID         = config.ID_BG;
        string mfolderHalloween = string.Empty;
        if(mHalloweenMapID.Contains(config.ID_BG)){
          mfolderHalloween = "Noel/";
        }
        mCurBGSprite        = Resources.Load<Sprite>("Map/"+mfolderHalloween+config.ID_BG+"/background");
        mCurLeftSprite      = Resources.Load<Sprite>("Map/"+mfolderHalloween+config.ID_BG+"/foreground_left");
        mCurRightSprite     = Resources.Load<Sprite>("Map/"+mfolderHalloween+config.ID_BG+"/foreground_right");
        gameObject.GetComponent<SpriteRenderer> ().sprite = mCurBGSprite;
        mLeft.sprite  = mCurLeftSprite;
        mRight.sprite = mCurRightSprite;
        // If there is no config at baseMap - 5 or baseMap + 5, such as before the first group, the
        // previous or next id keeps its old value.
        ConfigBGMapRecord preConfig = ConfigManager.instance.configBGMap.GetOneConfigBGMap (baseMap-5);
        if (preConfig != null)
          mPreMapID   = preConfig.ID_BG;
        ConfigBGMapRecord nextConfig = ConfigManager.instance.configBGMap.GetOneConfigBGMap (baseMap + 5);
        if (nextConfig != null)
          mNextMapID  = nextConfig.ID_BG;
        EfxMapInfo efxChangeMap = Instantiate(mEfxChangeMap).GetComponent<EfxMapInfo>();
        efxChangeMap.mMapNameTxt.text = config.NAME;
        efxChangeMap.transform.SetParent(mPanel.transform, false);
        efxChangeMap.transform.position+=new Vector3(0f, 3.5f, 0f);
        BackgroundFake.gameObject.SetActive(true);
        // The zero-length fade makes the overlay fully opaque at once. The 2 s fade to the same
        // alpha only holds it there before CompleteFakeBGIn fades it out.
        BackgroundFake.DOFade(1f, 0f);
				BackgroundFake.DOFade(1f, 2f).OnComplete(CompleteFakeBGIn);
      }
    }
    if (Gameplay.instance.Map <= 1 && SaveGameManager.instance.mSGDoneTutorial) {
      EfxMapInfo efxChangeMap = Instantiate(mEfxChangeMap).GetComponent<EfxMapInfo>();
        efxChangeMap.mMapNameTxt.text = "Hello";
        efxChangeMap.transform.SetParent(mPanel.transform, false);
        efxChangeMap.transform.position+=new Vector3(0f, 3.5f, 0f);
        BackgroundFake.gameObject.SetActive(true);
        BackgroundFake.DOFade(1f, 0f);
				BackgroundFake.DOFade(1f, 2f).OnComplete(CompleteFakeBGIn);
    }
    // Dungeon sprites are loaded on every Init, whatever the map, so GoToDungeon can use them.
    mDungeonBGSprite    = Resources.Load<Sprite>("Map/dungeon/background");
    mLeftDungeonSprite  = Resources.Load<Sprite>("Map/dungeon/foreground_left");
    mRightDungeonSprite = Resources.Load<Sprite>("Map/dungeon/foreground_right");
  }

  /// <summary>
  /// Unlike Init, this looks the config up by the exact map number. It then sets the three
  /// thumbnails and labels. The banner and the overlay fade run only when increMap is true.
  /// </summary>
  public void ChangeMap (bool increMap) {
    ConfigBGMapRecord config = ConfigManager.instance.configBGMap.GetOneConfigBGMap (Gameplay.instance.Map);
    if (config != null) {
      mCurMapID           = config.ID_BG;
    string mfolderHalloween = string.Empty;
      if(mHalloweenMapID.Contains(config.ID_BG)){
        mfolderHalloween = "Noel/";
      }
      mCurBGSprite        = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/background");
      mCurLeftSprite      = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/foreground_left");
      mCurRightSprite     = Resources.Load<Sprite>("Map/"+mfolderHalloween+mCurMapID+"/foreground_right");
      gameObject.GetComponent<SpriteRenderer> ().sprite = mCurBGSprite;
      mLeft.sprite  = mCurLeftSprite;
      mRight.sprite = mCurRightSprite;
      ConfigBGMapRecord preConfig = ConfigManager.instance.configBGMap.GetOneConfigBGMap (Gameplay.instance.Map-5);
      if (preConfig != null)
        mPreMapID   = preConfig.ID_BG;
      ConfigBGMapRecord nextConfig = ConfigManager.instance.configBGMap.GetOneConfigBGMap (Gameplay.instance.Map+5);
      if (nextConfig != null)
        mNextMapID  = nextConfig.ID_BG;
      if(increMap){
        EfxMapInfo efxChangeMap = Instantiate(mEfxChangeMap).GetComponent<EfxMapInfo>();
        efxChangeMap.mMapNameTxt.text = config.NAME;
        efxChangeMap.transform.SetParent(mPanel.transform, false);
        efxChangeMap.transform.position+=new Vector3(0f, 3.5f, 0f);
        ActiveBGFake();
      }
    }
    // Position within the group of five, from 1 to 5: Map 12 gives (11 % 5) + 1 = 2, and Map 15
    // gives 5.
    int subMapLevel = ((Gameplay.instance.Map - 1) % 5) + 1;
    // Thumbnails are loaded from "Map/<id>/thumnai_<n>" without the event folder.
    CanvasManager.instance.mCurThumnaiImage.sprite = Resources.Load<Sprite>("Map/"+mCurMapID+"/thumnai_"+subMapLevel);
    CanvasManager.instance.mCurMapTxt.text = Gameplay.instance.Map.ToString();

    if (Gameplay.instance.Map == 1) {
      CanvasManager.instance.mPreMapTxt.gameObject.SetActive(false);
      CanvasManager.instance.mPreThumnaiImage.gameObject.SetActive(false);
      CanvasManager.instance.mPreThumnaiBorder.SetActive(false);
    }else{
      CanvasManager.instance.mPreMapTxt.gameObject.SetActive(true);
      CanvasManager.instance.mPreThumnaiImage.gameObject.SetActive(true);
      CanvasManager.instance.mPreThumnaiBorder.SetActive(true);
      // On the first map of a group, the previous thumbnail is the fifth one of the previous
      // group's background.
      if (subMapLevel == 1){
        CanvasManager.instance.mPreThumnaiImage.sprite = Resources.Load<Sprite>("Map/"+mPreMapID+"/thumnai_"+5);
      }else{
        int mapLv = subMapLevel-1;
        CanvasManager.instance.mPreThumnaiImage.sprite = Resources.Load<Sprite>("Map/"+mCurMapID+"/thumnai_"+mapLv);
      }
    }
    // This label is set even on map 1, where it reads 0 but is hidden.
    CanvasManager.instance.mPreMapTxt.text = (Gameplay.instance.Map-1).ToString();

    // On the fifth map of a group, the next thumbnail is the first one of the next group's
    // background.
    if (subMapLevel == 5){
      CanvasManager.instance.mNextThumnaiImage.sprite = Resources.Load<Sprite>("Map/"+mNextMapID+"/thumnai_1");
    }else{
      int mapLv = subMapLevel+1;
      CanvasManager.instance.mNextThumnaiImage.sprite = Resources.Load<Sprite>("Map/"+mCurMapID+"/thumnai_"+mapLv);
    }
    CanvasManager.instance.mNextMapTxt.text = (Gameplay.instance.Map+1).ToString();


  }

  /// <summary>
  /// Fades the overlay to opaque over duration, then CompleteFakeBGIn fades it to 0.2 over 1 s, and
  /// CompleteFakeBGOut hides it.
  /// </summary>
  private void ActiveBGFake(float duration = 1f)
  {
    BackgroundFake.gameObject.SetActive(true);
    BackgroundFake.DOFade(1f, duration)
    .OnComplete(CompleteFakeBGIn);
  }
  
  void CompleteFakeBGIn()
  {
    BackgroundFake.DOFade(0.2f, 1f)
    .OnComplete(CompleteFakeBGOut);
  }
  
  void CompleteFakeBGOut()
  {
    BackgroundFake.gameObject.SetActive(false);

  }

  /// <summary>
  /// Only the displayed sprites change, so the saved map sprites stay available for LeaveDungeon.
  /// All nine thumbnail and label objects are hidden.
  /// </summary>
  public void GoToDungeon() {
        gameObject.GetComponent<SpriteRenderer> ().sprite = mDungeonBGSprite;
        mLeft.sprite  = mLeftDungeonSprite;
        mRight.sprite = mRightDungeonSprite;

        CanvasManager.instance.mPreMapTxt.gameObject.SetActive(false);
        CanvasManager.instance.mPreThumnaiImage.gameObject.SetActive(false);
        CanvasManager.instance.mPreThumnaiBorder.SetActive(false);

        CanvasManager.instance.mCurMapTxt.gameObject.SetActive(false);
        CanvasManager.instance.mCurThumnaiImage.gameObject.SetActive(false);
        CanvasManager.instance.mCurThumnaiBorder.SetActive(false);

        CanvasManager.instance.mNextMapTxt.gameObject.SetActive(false);
        CanvasManager.instance.mNextThumnaiImage.gameObject.SetActive(false);
        CanvasManager.instance.mNextThumnaiBorder.SetActive(false);
    }

    /// <summary>
    /// The previous thumbnail is shown again only above map 1, matching ChangeMap, which hides it
    /// on map 1.
    /// </summary>
    public void LeaveDungeon() {
        gameObject.GetComponent<SpriteRenderer> ().sprite = mCurBGSprite;
        mLeft.sprite  = mCurLeftSprite;
        mRight.sprite = mCurRightSprite;
        if(Gameplay.instance.Map > 1) {
          CanvasManager.instance.mPreMapTxt.gameObject.SetActive(true);
          CanvasManager.instance.mPreThumnaiImage.gameObject.SetActive(true);
          CanvasManager.instance.mPreThumnaiBorder.SetActive(true);
        }

        CanvasManager.instance.mCurMapTxt.gameObject.SetActive(true);
        CanvasManager.instance.mCurThumnaiImage.gameObject.SetActive(true);
        CanvasManager.instance.mCurThumnaiBorder.SetActive(true);

        CanvasManager.instance.mNextMapTxt.gameObject.SetActive(true);
        CanvasManager.instance.mNextThumnaiImage.gameObject.SetActive(true);
        CanvasManager.instance.mNextThumnaiBorder.SetActive(true);
    }
 }
