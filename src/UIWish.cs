/*
 * Wish popup that draws a weighted random reward and walks a highlight around the reward slots
 * before granting it. GeneralTableWish shuffles the config records, picks the winning index from
 * their Per weights and fills the slot images and amounts. A wish (free, paid with 10 diamonds, or
 * after a finished video ad) goes through CallWish, which resets the step machine that ProcessWish
 * advances each frame from Update. When the highlight reaches the winner, AddWish plays a sound
 * and grants gold through coin effects, diamonds through diamond effects, or relics directly.
 * isProcessWish blocks new wishes while this runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TapOrcUtility;
using UnityEngine.UI;
using GFramework;

public class UIWish : PopupBase
{
	/// <summary>
	/// Indexed by a record's Kind.
	/// </summary>
	public Sprite[] ListSpriteItemRewards;
	/// <summary>
	/// Slot i shows shuffled record i, so these arrays need at least as many entries as there are
	/// records.
	/// </summary>
	public Image[] ListImageItemRewards;
	public Text[] ListNumItemRewards;

	public Transform ImgChoose;
	/// <summary>
	/// The laps visit indices 0 to 11, so at least twelve positions are needed.
	/// </summary>
	public Transform[] ListTransItems;
	/// <summary>
	/// Loaded on first use in Start or OpenWish and shuffled in place on every draw.
	/// </summary>
	private List<ConfigWishRecord> configWishRecords;
	/// <summary>
	/// The weighted draw, between 1 and 100.
	/// </summary>
	private float perRandom;
	/// <summary>
	/// Slot where the highlight stops and whose record AddWish grants.
	/// </summary>
	private int indexItemChoose;

	private int numItemsRandom;
	/// <summary>
	/// Time.time after which the highlight may move to the next slot.
	/// </summary>
	private float timeChange;
	/// <summary>
	/// Base delay per move; inctimeStep adds a further delay per slot index in steps 0 and 2.
	/// </summary>
	public float incTime;
	public float inctimeStep;
	private int indexItemChange;
	/// <summary>
	/// -1 idle, 0 first lap slowing down, 1 laps at constant speed, 2 final approach to the winner.
	/// </summary>
	private int step = -1;
	/// <summary>
	/// Laps completed during step 1.
	/// </summary>
	private int countTimeStep2;

	/// <summary>
	/// True between OpenWish and the next CallWish, so the first wish after opening uses the table
	/// already on screen.
	/// </summary>
	private bool isOpen;

	public GameObject textFreeWish;
	public GameObject textDiamonds;

    

    /// <summary>
    /// Set by CallWish and cleared when step 2 ends; BtnWishClick and WatchVideo ignore input while
    /// it is true.
    /// </summary>
    bool isProcessWish = false;

        // list effect
    public Text textValueDiamond;
    public Text textValueGold;

    //diamond
    public GameObject mDiamondPrefab;
    List<GameObject> mDiamondList = new List<GameObject>();

    public GameObject mDiamondIconImage;

    public GameObject mCoinPrefab;
    public GameObject mCoinIconImage;

    List<GameObject> mCoinList = new List<GameObject>();
    public GameObject imgAlpha;
    public Text textWathVideo;

	/// <summary>
	/// Hiding the object stops Unity calling Update, so an unfinished animation pauses while the
	/// popup is closed.
	/// </summary>
	public void SetActivePopUp(bool isShow)
	{
		base.gameObject.SetActive(isShow);
	}

	void Start()
	{
        // A pending free wish shows the free label; otherwise the diamond price label shows.
        if (Singleton<SaveGameManager>.instance.checkcanWish())
        {
            textFreeWish.gameObject.SetActive(true);
            textDiamonds.gameObject.SetActive(false);
        } else
        {
            textDiamonds.gameObject.SetActive(true);
            textFreeWish.gameObject.SetActive(false);
        }
        if (configWishRecords == null)
        {
            configWishRecords = Singleton<ConfigManager>.instance.configWish.GetConfigWish();
        }
		GeneralTableWish();
        
        textValueDiamond.text = SingletonMono<GoldManager>.instance.CurrentDiamond.ToString();
        textValueGold.text = SingletonMono<GoldManager>.instance.CurrentGold.ToString();
        textWathVideo.text = "Watch Video";
        imgAlpha.SetActive(false);
	}

	public void GeneralTableWish()
	{
		int count = configWishRecords.Count;
		for (int i = 0; i < count; i++)
		{
			// For each of count passes, every position j is swapped with a random position in [0,
			// count); the resulting order sets both the display and the weighted pick.
			for (int j = 0; j < count; j++)//đáo ngẫu nhiên mảng danh sách
			{
				int r = UnityEngine.Random.Range(0, count);
				ConfigWishRecord config = configWishRecords[j];
				configWishRecords[j] = configWishRecords[r];
				configWishRecords[r] = config;
			}
		}

		// Float Random.Range includes both ends; Per values are summed as percentages in shuffled
		// order.
		perRandom = UnityEngine.Random.Range(1f, 100f);
		float nCount = 0;
		// The first slot whose running total reaches the draw wins; e.g. Per 30, 50, 20 and a draw
		// of 45 give totals 30 then 80, so index 1.
		for (int i = 0; i < count; i++)
		{
			nCount += configWishRecords[i].Per;
			if (perRandom <= nCount)
			{
				indexItemChoose = i;
				break;
			}
		}
		
		for (int i = 0; i < count; i++)
		{
			ListImageItemRewards[i].sprite = ListSpriteItemRewards[configWishRecords[i].Kind];
			// Gold amounts are shown through GetRainGold, the same conversion AddWish uses when
			// paying out; other kinds show Num as is.
			if (configWishRecords[i].Kind == 0)//vàng
			{
				ListNumItemRewards[i].text = SingletonMono<GoldManager>.instance.GetRainGold(configWishRecords[i].Num).ToString();
			}
			else
			{
				ListNumItemRewards[i].text = configWishRecords[i].Num.ToString();
			}
		}
        textValueDiamond.text = SingletonMono<GoldManager>.instance.CurrentDiamond.ToString();
    }
	void ProcessWish()
	{
		switch (step)
		{
			case -1:
				break;
			case 0://Đang random trước 
				// Step 0 moves the highlight from slot 1 to 11 with a wait of incTime +
				// inctimeStep * index; e.g. incTime 0.05 and inctimeStep 0.01 wait 0.08 s after
				// slot 3.
				if (indexItemChange < 11)//quay 1 số vòng
				{
					if (Time.time > timeChange)
					{
						indexItemChange++;
						ImgChoose.position = ListTransItems[indexItemChange].position;
						timeChange = Time.time + incTime + (inctimeStep * indexItemChange);
					}
				}
				else
				{
					// The highlight jumps back to slot 0 before the constant-speed laps start.
					ImgChoose.position = ListTransItems[0].position;
					step = 1;
					indexItemChange = 0;
					timeChange = Time.time + incTime;
				}
				break;
			case 1://quay chậm bắt đầu quay đến số
				// Counting wraps, this exits after two full laps once slot 11 is reached on the
				// third.
				if (countTimeStep2 > 1 && indexItemChange > 10)
				{
					ImgChoose.position = ListTransItems[0].position;
					step = 2;
					indexItemChange = 0;
					timeChange = Time.time + incTime;
				}
				else
				{
					if (Time.time > timeChange)
					{
						indexItemChange++;
						// Wraps after slot 11 and counts a finished lap.
						if (indexItemChange > 11)
						{
							indexItemChange = 0;
							countTimeStep2++;
						}
						ImgChoose.position = ListTransItems[indexItemChange].position;
						timeChange = Time.time + incTime;
					}
				}
				break;
			case 2://quay 1 số vòng chậm dần
				// If the winner is slot 0, this ends on the next frame without moving.
				if (indexItemChange < indexItemChoose)
				{
					if (Time.time > timeChange)
					{
						indexItemChange++;
						ImgChoose.position = ListTransItems[indexItemChange].position;
						// The wait grows with the index, so the highlight slows onto the chosen
						// slot.
						timeChange = Time.time + incTime + (inctimeStep * indexItemChange);
					}
				}
				else
				{
					// Back to idle before granting, then new wishes are allowed again.
					step = -1;
					AddWish();
					isProcessWish = false;
				}
				break;
		
		}
	}
	/// <summary>
	/// Grants the record at indexItemChoose, choosing the reward path by its Kind.
	/// </summary>
	private void AddWish()
	{
       
        SingletonMono<TOSoundManager>.instance.PlaySFX("FairyTap", false, 0f);
		switch (configWishRecords[indexItemChoose].Kind)
		{
			case 0:
                TapOrcNumber number = SingletonMono<GoldManager>.instance.GetRainGold(configWishRecords[indexItemChoose].Num);
                // Gold is split into five coins, or one coin when the total is below five.
                int numCoin = 5;
                if (number < numCoin)
                {
                    numCoin = 1;
                }
                AddCoinEfx(this.ListImageItemRewards[this.indexItemChoose].gameObject.transform.position, number, numCoin);
               
				break;
			case 1:
                // Num is passed as both total and count, so each diamond object carries 1, and Num
                // 0 spawns none.
                AddDiamondEfx(this.ListImageItemRewards[this.indexItemChoose].gameObject.transform.position, configWishRecords[indexItemChoose].Num, configWishRecords[indexItemChoose].Num);
                textValueDiamond.text = SingletonMono<GoldManager>.instance.CurrentDiamond.ToString();
                break;
			case 2:
                // Relics are added at once with no effect.
                SingletonMono<GoldManager>.instance.AddRelic(configWishRecords[indexItemChoose].Num);
				break;
			case 3://weapon
				
				break;
		}
	}

	/// <summary>
	/// Advances the wish animation every frame and keeps the video label and overlay in line with
	/// ad availability.
	/// </summary>
	void Update()
	{
		ProcessWish();
        if (SingletonMono<AdsManager>.instance.IsVideoAvaiable())
        {
            textWathVideo.text = "Watch Video";
            imgAlpha.SetActive(false);
        }
        else
        {
            textWathVideo.text = "No Video";
            imgAlpha.SetActive(true);
        }
  
	}
	private void CallWish(bool isNormal)
	{
		// The table is redrawn unless this is the first wish since OpenWish.
		if (!isOpen)
		{
			ImgChoose.position = ListTransItems[0].position;
			GeneralTableWish();
		}
		step = 0;
		indexItemChange = 0;
		countTimeStep2 = 0;
		timeChange = Time.time + incTime;
		isOpen = false;
        // Only wishes passing true mark the free wish used through SetWished; the video path
        // passes false and leaves it untouched.
        if (isNormal)
        {
            textFreeWish.SetActive(false);
            textDiamonds.SetActive(true);
            Singleton<SaveGameManager>.instance.SetWished();
        }
        isProcessWish = true;
	}

	public void BtnWishClick()
	{
        if (isProcessWish)
        {
            return;
        }
        if(GFramework.Singleton<SaveGameManager>.instance.checkcanWish())
        {
            CallWish(true);
            SingletonMono<CanvasManager>.instance.iconNewWish.SetActive(false);
        } else
        {
            // Without a free wish, a wish costs 10 diamonds; the animation starts, then the
            // diamonds are paid and the label refreshed.
            if (GFramework.SingletonMono<GoldManager>.instance.CurrentDiamond >= 10L)
            {
                CallWish(true);
				GFramework.SingletonMono<GoldManager>.instance.PayDiamond(10L);
                textValueDiamond.text = SingletonMono<GoldManager>.instance.CurrentDiamond.ToString();

            }
            else
            {
                // Too few diamonds opens the not-enough-diamonds popup and starts nothing.
                SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
            }
        }
		
	}
	public void BtnClose()
	{
        SetActivePopUp(false);
    }
	public void OpenWish()
	{
		// Marks the freshly drawn table as the one the next CallWish should use.
		isOpen = true;
        SetActivePopUp(true);
        if (configWishRecords == null)
        {
            configWishRecords = Singleton<ConfigManager>.instance.configWish.GetConfigWish();
        }
        GeneralTableWish();
        if (SingletonMono<AdsManager>.instance.IsVideoAvaiable())
        {
            textWathVideo.text = "Watch Video";
            imgAlpha.SetActive(false);
        }
        else
        {
            textWathVideo.text = "No Video";
            imgAlpha.SetActive(true);
        }
	}



    //diamond


    public void AddDiamondEfx(Vector3 pos, int totalDiamonds, int numDiamond)
    {
        // Each diamond tweens on its own from pos to the diamond icon at the fixed depth -19.9.
        for (int i = 0; i < numDiamond; i++)
        {
            GameObject ball = GameObject.Instantiate(mDiamondPrefab);
            mDiamondList.Add(ball);

            DiamondController ctrl = ball.GetComponent<DiamondController>();
            ctrl.mAutoTween = true;

            ctrl.mStartPos = new Vector3(pos.x, pos.y, -19.9F);
            ctrl.mTargetPos = new Vector3(mDiamondIconImage.gameObject.transform.position.x, mDiamondIconImage.gameObject.transform.position.y, -19.9F);
            // Integer division: any remainder of totalDiamonds / numDiamond is dropped.
            ctrl.mDiamondValue = totalDiamonds / numDiamond;
        }
    }

    public void AddCoinEfx(Vector3 pos, TapOrcNumber totalGold, int numCoin)
    {
        for (int i = 0; i < numCoin; i++)
        {
            // Coins come from the "GOLD" pool; each carries totalGold / numCoin and is stamped
            // with the current NumPrestige before Init.
            Transform localGold = PoolManager.Pools["GOLD"].Spawn(this.mCoinPrefab.transform);
            this.mCoinList.Add(localGold.gameObject);
            CoinController coinController = localGold.GetComponent<CoinController>();
            coinController.mAutoTween = true;
            coinController.mStartPos = new Vector3(pos.x, pos.y, -19.9f);
            coinController.mTargetPos = new Vector3(this.mCoinIconImage.gameObject.transform.position.x, this.mCoinIconImage.gameObject.transform.position.y, -19.9f);
            coinController.BaseGold = totalGold / numCoin;
            coinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
            coinController.Init();

        }
    }

    public void OnWatchVideoFinish(AdsManager.AdsVideoEndError error)
    {
        // Only a video that ended without error grants a wish.
        if (error == AdsManager.AdsVideoEndError.None)
        {
            CallWish(false);
        }
    }
    public void WatchVideo()
    {
        if (isProcessWish)
        {
            return;
        }
        // Nothing happens unless Gameplay allows ad videos.
        if (SingletonMono<Gameplay>.instance.isUseAdsVideo)
        {
            // Failures in the ads call are caught and shown as "No Video" instead of escaping the
            // button handler.
            try
            {
                if (SingletonMono<AdsManager>.instance.IsVideoAvaiable())
                {
                    SingletonMono<AdsManager>.instance.ShowVideo(OnWatchVideoFinish);
                }
                else
                {
                    textWathVideo.text = "No Video";
                    imgAlpha.SetActive(true);
                }
            }
            catch (System.Exception)
            {

                textWathVideo.text = "No Video";
                imgAlpha.SetActive(true);
            }
        }
    }

}
