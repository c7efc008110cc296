/*
 * Runs a six-slot prize wheel. Start grants 10 credit on the first-ever open, reads the spin and
 * shop tables, sorts locked skins and coin amounts into four grades and picks six prizes: one per
 * grade where possible, an extra grade-4 copy when the player is far enough ahead, then weighted
 * random picks. It shuffles them onto the wheel. Each spin draws from prizes not yet won, grants
 * coins or unlocks the skin at once and builds credit; at 10 credit the next spin favours grade 4.
 * When the dial stops, RotateEnd opens the award panel and may offer an ad-funded spin again.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.UI;
public class TurnTablePanelController : MonoBehaviour {
	/// <summary>
	/// Set once a repeat-flagged prize is won; later spins then skip every repeat-flagged prize,
	/// which covers both the copy and the prize it was copied from.
	/// </summary>
	bool isRepeatOccur;
	float[] AwardGrade;
	/// <summary>
	/// Grade weights out of 100, read as cumulative bands in CalculatePrize: 1–25 grade 1, 26–75
	/// grade 2, 76–90 grade 3, 91–100 grade 4.
	/// </summary>
	int[] Probability;
    Image bg;
	public List<string>[] EachChapterUnlockSkin;
	public List<string>[] EachGradeSkin;
	public List<string>[] EachGradeUnlockSkin;
	public List<float>[] EachGradeCoin;
	public List<Prize>[] AllAvailablePrizes;
	public Dictionary<string,int> SkinChapter;
	public System.Action<Prize> OnRotateEnd;
	public AwardPanelController AwardPanelController;
	public GameObject Toast;

	const string isFirstLottery = "ISFIRSTLOTTERY";
	List<Prize> PrizeRemain;
	/// <summary>
	/// Preference key for spin credit: ordinary spins add 4 minus the prize grade, and a spin at 10
	/// or more forces a prize and resets it to 0.
	/// </summary>
	const string TURN_TABLE_CREDIT = "TURNTABLECREDIT";
	//记录转盘次数 默认1
	int timeLeft = 1;
	/// <summary>
	/// Starts at 1; Update spends one per screen click, so later spins here come through the ad
	/// path.
	/// </summary>
	public int TimeLeft {
		get {
			return timeLeft;
		}

		set {
			timeLeft = value;
		}
	}
	//选中的奖品
	public List<Prize> SelectedPrizes = new List<Prize>();
	//随机后用于显示的奖品
	public List<Prize> RandomSelectedPrizes = new List<Prize>();
	//已获得的奖品
	List<Prize> PrizeAcquire = new List<Prize>();
	// Use this for initialization
	void Start()
	{
        GameAnalytics.NewDesignEvent("spin_appear");
        // On the first open only, marks the flag and seeds 10 credit, so the first spin takes the
        // forced grade-4 path.
        if (CustomPlayerPrefs.GetInt(isFirstLottery, 0)==0)
		{
			CustomPlayerPrefs.SetInt(isFirstLottery,1);
			CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT, 10);
        }
        bg = GetComponent<Image>();
		isRepeatOccur = false;
		// Child 0 carries both the dial animation and the TurnTable slots; RotateEnd runs when the
		// dial stops.
		transform.GetChild(0).GetComponent<DialImitation>().RotateEnd += RotateEnd;
		//读取Spin表
		ReadSkinTable ReadSkin = new ReadSkinTable("line_physics/CSV/spin");
		//读取Shop表
		ReadShopTable readShop = new ReadShopTable("line_physics/CSV/shop");
		//获得皮肤-章节
		SkinChapter = readShop.SkinChapter;
		//每一章节解锁的皮肤-初始化
		EachChapterUnlockSkin = new List<string>[4];
		// Indexes 0–3 hold chapters 1–4; CalculatePrize reads the entry for the current chapter.
		for(int i = 0; i < 4; i++) {
			EachChapterUnlockSkin[i] = new List<string>();
			Dictionary<int, string> skinID = readShop.EachChapterSkinID[i];

			foreach (KeyValuePair<int, string> k in skinID) {
				if (SkinShopDataManager.Instance.IsSkinUnlock(k.Value))
					EachChapterUnlockSkin[i].Add(k.Value);
			}
		}
		//各类奖励概率-拍脑袋代替
		Probability = new int[] { 25, 50, 15, 10 };
		//各级别的皮肤
		InitEachGradeSkin(ReadSkin);
		//各级别的金钱
		InitEachGradeCoin(ReadSkin);
		// Must run after InitEachGradeSkin and InitEachGradeCoin, since it reads EachGradeSkin
		// and EachGradeCoin.
		InitAllAvailablePrizes();
		//计算奖励 6个选中的AL
		CalculatePrize();
		//乱序保存到另外AL 用于显示
		SetAwardRandom();
		//显示被依次选中的奖品
		TurnTable table = transform.GetChild(0).GetComponent<TurnTable>();
		// Slots are numbered 1–6, so list index i maps to slot i+1; this needs six prizes in
		// RandomSelectedPrizes.
		for(int i = 0; i < 6; i++) {
			table.SetContent(i+1, RandomSelectedPrizes[i]);
		}
		
	}
	//初始化全部的奖品
	void InitAllAvailablePrizes()
	{
		// Grades are stored 0-based here but numbered 1–4 on each Prize (i + 1).
		AllAvailablePrizes = new List<Prize>[4];
		//皮肤
		for (int i = 0; i < 4; i++)
		{
			AllAvailablePrizes[i] = new List<Prize>();
			foreach(string skin in EachGradeSkin[i])
			{
				Prize prize = new Prize(AwardType.Skin, skin, i + 1);
				AllAvailablePrizes[i].Add(prize);
			}
			//金币
			foreach (float coin in EachGradeCoin[i])
			{
				// The coin amount is kept as text; StartSpin reads it back with int.Parse and
				// float.Parse.
				Prize prize = new Prize(AwardType.Coin, coin.ToString(), i + 1);
				AllAvailablePrizes[i].Add(prize);
			}
        }
    }
	void InitEachGradeCoin(ReadSkinTable ReadSkin)
	{
		//每个级别的金钱
		EachGradeCoin = ReadSkin.EachGradeCoin;
    }

	/// <summary>
	/// 初始化各类级别皮肤
	/// </summary>
	/// <param name="skinTable"></param>
	void InitEachGradeSkin(ReadSkinTable skinTable)
	{
		//各级别下可获得的皮肤
		EachGradeSkin = new List<string>[4];
		//各级别下已经获得的皮肤
		EachGradeUnlockSkin = new List<string>[4];
		for (int i = 0; i < 4; i++)
		{
			EachGradeSkin[i] = new List<string>();
			EachGradeUnlockSkin[i] = new List<string>();
		}
		// The spin table maps skin id to wheel grade 1–4; skins the player already owns go to the
		// unlocked lists, so only locked skins become prizes.
		Dictionary<string, int> grade = skinTable.SkinGrade;
		foreach(KeyValuePair<string,int> skin in grade)
		{
			string content = skin.Key;
			int turntableGrade = skin.Value;
			if (SkinShopDataManager.Instance.IsSkinUnlock(content))
			{
				EachGradeUnlockSkin[turntableGrade - 1].Add(content);
			}
			else
			{
				EachGradeSkin[turntableGrade - 1].Add(content);
			}
		}
	}

	/// <summary>
	/// 在4组奖励中选择6个奖励
	/// </summary>
	void CalculatePrize()
	{
		// One pick per grade first, so each grade that still has prizes gets a slot.
		for (int i = 0; i < 4; i++) {
			OridinarySelectAl(i);
		}
        //最后一章的皮肤数量
        int currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
        // The chapter preference is 1-based, while EachChapterUnlockSkin is 0-based.
        int count = EachChapterUnlockSkin[currentChapterIndex - 1].Count;
        int awaitLevel = GameDataManager.instance.getFirstUnpassLevel(currentChapterIndex);
        //最大关卡
        int maxLevel = awaitLevel == 0 ? GameDataManager.chapterAndLevels[currentChapterIndex] : awaitLevel - 1;
        // Integer division: e.g. maxLevel 45 gives 4, which exceeds count + 2 only when the player
        // owns at most one skin from this chapter.
        if (maxLevel / 10 > (count + 2))
        {
            Prize repeatPrize = null;
            // Copies the first grade-4 prize already chosen and flags both as repeat, so StartSpin
            // drops the pair once either is won.
            foreach (var prize in SelectedPrizes)
            {
                if (prize.grade == 4)
                {
                    repeatPrize = new Prize(prize.type,prize.content,prize.grade);
                    repeatPrize.isRepeatPrize = true;
                    prize.isRepeatPrize = true;
                    break;
                }
            }
            SelectedPrizes.Add(repeatPrize);
        }
        //随机跳
        while (SelectedPrizes.Count < 6)
		{
			// The integer Random.Range excludes its max, giving 1–100; e.g. 80 is above 75 and at
			// most 90, so it picks grade index 2.
			int selectProb = UnityEngine.Random.Range(1,101);
			int gradeIndex;
			if (selectProb <= Probability[0])
			{
				gradeIndex = 0;
			}
			else if (selectProb <= Probability[0] + Probability[1])
			{
				gradeIndex = 1;
			}
			else if (selectProb <= Probability[0] + Probability[1] + Probability[2])
			{
				gradeIndex = 2;
			}
			else
			{
				gradeIndex = 3;
			}
			OridinarySelectAl(gradeIndex);
		}
	}
	//乱序
	void SetAwardRandom()
	{
		// Moves prizes one at a time from a random index, so SelectedPrizes ends empty and
		// RandomSelectedPrizes holds them in shuffled order.
		while (SelectedPrizes.Count != 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, SelectedPrizes.Count);
			Prize prize = SelectedPrizes[randomIndex];
			RandomSelectedPrizes.Add(prize);
			SelectedPrizes.Remove(prize);
		}
	}
	//常规情况
	void OridinarySelectAl(int index)
	{
		// A grade emptied by earlier picks adds nothing; the random picks go on until six are chosen.
		if (AllAvailablePrizes[index].Count == 0)
		{
			return;
		}
		//1.若存在皮肤奖励则优先添加皮肤奖励
		int i = 0;
		// Skins are added before coins in InitAllAvailablePrizes, so this counts the leading
		// skins; a grade may hold only skins.
		for (; i < AllAvailablePrizes[index].Count && AllAvailablePrizes[index][i].type == AwardType.Skin; i++)
		{
		}
		// No leading skins means the grade holds only coins, so any one of them is picked at
		// random.
		if (i == 0)
		{	//无皮肤
			//倘若没有皮肤则随机添加
			int selectIndex = UnityEngine.Random.Range(0, AllAvailablePrizes[index].Count);
			Prize prize = AllAvailablePrizes[index][selectIndex];
			SelectedPrizes.Add(prize);
            AllAvailablePrizes[index].Remove(prize);

		}
		else
		{
			//有皮肤
			//获得该大类中同一章节的皮肤集合
			List<Prize> chapterPrizes = new List<Prize>();
			// Skins whose chapter in the shop table matches the current chapter are preferred.
			foreach(var prize in AllAvailablePrizes[index])
			{
				if (prize.type==AwardType.Skin)
				{
                    int currentChapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
                    if (SkinChapter[prize.content]== currentChapterIndex)
					{
                        chapterPrizes.Add(prize);
					}
				}
			}
            //倘若chapterPrizes有值则添加同一章节的皮肤
            if (chapterPrizes.Count>0)
            {
                //获得随机数 插入同一章节的皮肤
                int index1 = UnityEngine.Random.Range(0, chapterPrizes.Count);
                Prize p = chapterPrizes[index1];
                SelectedPrizes.Add(p);
                //并删除原本的皮肤
                AllAvailablePrizes[index].Remove(p);
            }
            else
            {
                //获得随机数 插入皮肤
                int index1 = UnityEngine.Random.Range(0, i);
                // Random.Range(0, i) picks among the first i entries, which are the grade's skins.
                Prize p = AllAvailablePrizes[index][index1];
                SelectedPrizes.Add(p);
                //并删除原本的皮肤
                AllAvailablePrizes[index].Remove(p);
            }
		}
	}
	//停止位置的奖品 显示奖品详情
	void RotateEnd()
	{
		// PrizeRemain was built before this spin and includes the prize just won, so a count above
		// 1 means at least one prize is still left.
		if (PrizeRemain != null && PrizeRemain.Count > 1)
		{
			ShowSpinAgainBtn ();
		}
		// CurrenAward is the last entry in PrizeAcquire, added by StartSpin before the dial
		// started turning.
		if (CurrenAward.type == AwardType.Skin)
		{
            int chapterIndex = SkinChapter[CurrenAward.content];
            AwardPanelController.ShowSkinPanel(CurrenAward,chapterIndex);
		}
		else
		{
			AwardPanelController.ShowCoinPanel(CurrenAward);
		}
		EasyMessageSystem.EventManager.instance.notify("common_dialog_turntable_rotate_finish", null);
	}
	/// <summary>
	/// Builds PrizeRemain from prizes not yet won, leaving out repeat-flagged ones after a repeat
	/// win, and masks won slots. It then picks a prize, starts the dial toward its slot and grants
	/// it straight away; the award panel appears later in RotateEnd.
	/// </summary>
	public void StartSpin()
	{
		//转盘旋转时返回
		if (transform.GetChild(0).GetComponent<DialImitation>().isMoving == true)
		{
			return;
		}
		Debug.Log("credit:"+ CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0));
		//上面转到的内容
		PrizeRemain = new List<Prize>();
		//可以转到的内容
		foreach (Prize prize in RandomSelectedPrizes)
		{
			//掉落的物品
			if (PrizeAcquire.Contains(prize))
			{
				continue;
			}
			//是否重复
			if (isRepeatOccur)
			{
				//重复则添加非repeat 不重复添加所有
				if (prize.isRepeatPrize == false)
				{
					PrizeRemain.Add(prize);
				}
			}
			else
			{
				PrizeRemain.Add(prize);
			}
		}

		#region
		//已转到的里面可以转到的内容 出现遮罩
		for (int i = 0; i < RandomSelectedPrizes.Count; i++)
		{
			if(PrizeAcquire.Count>0)
			{
				foreach(var award in PrizeAcquire)
				{
					//比对内容
					if (award.content == RandomSelectedPrizes[i].content)
					{
                        // Matching is by content, so every slot showing a won prize's content is
                        // masked, including the repeat copy.
                        transform.GetChild(0).GetComponent<TurnTable>().ActiveMask(i + 1);
					}
				}
			}
		}
		#endregion
		// With nothing left to win it returns before the dial moves or credit changes.
		if (PrizeRemain.Count <= 0)
		{
			return;
		}
		//隐藏SPIN AGAIN 按钮
		HideSpinAgainBtn ();
		// Credit of 10 or more forces the first remaining grade-4 prize, or the first remaining
		// prize if no grade-4 prize is left.
		if (CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0) >= 10)
		{
			//循环查找4等级奖品
			Prize guaranteedPrize = null;
			foreach (Prize prize in PrizeRemain)
			{
				if (prize.grade == 4)
				{
					Debug.Log("fourth grade:" + prize.content);
					guaranteedPrize = prize;
					break;
				}
			}
			//未找到
			if (guaranteedPrize == null)
			{
				guaranteedPrize = PrizeRemain[0];
			}
			// 找到对应下标
			int i = 0;
			// The slot is the prize's position in RandomSelectedPrizes; the dial takes it 1-based.
			for (; i < RandomSelectedPrizes.Count; i++)
			{
				if (RandomSelectedPrizes[i] == guaranteedPrize)
				{
					break;
				}
			}
            Debug.Log("this time grade:" + RandomSelectedPrizes[i].grade);
            // 开始动画
            transform.GetChild(0).GetComponent<DialImitation>().StartSpin(i + 1);

			// Recorded as won right away, so CurrenAward and the next PrizeRemain already include
			// it while the dial is turning.
			PrizeAcquire.Add(guaranteedPrize);
			if (guaranteedPrize.isRepeatPrize)
			{
				isRepeatOccur = true;
			}
			if (guaranteedPrize.type == AwardType.Coin)
			{
				SkinShopDataManager.Instance.AddCoin(int.Parse(guaranteedPrize.content));
				float coin = float.Parse(guaranteedPrize.content);
				GameAnalytics.NewDesignEvent("spin_coins", coin);
			}
			else if(guaranteedPrize.type == AwardType.Skin)
			{
                SkinShopDataManager.Instance.UnlockSkin(guaranteedPrize.content);
                GameAnalytics.NewDesignEvent("spin_skin");
            }
			//消耗积分
			CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT, 0);
		}
		else
		{
			//随机挑得的转盘奖励
			int randomIndex = UnityEngine.Random.Range(0, PrizeRemain.Count);
			//求出得到的物品
			Prize Result = PrizeRemain[randomIndex];
			//找到对应下标
			int i = 0;
			for (; i < RandomSelectedPrizes.Count; i++)
			{
				if (RandomSelectedPrizes[i] == Result)
				{
					break;
				}
			}
            Debug.Log("this time grade:" + RandomSelectedPrizes[i].grade);
			transform.GetChild(0).GetComponent<DialImitation>().StartSpin(i + 1);
			//添加到掉落物品中
			PrizeAcquire.Add(Result);
			if (Result.isRepeatPrize)
			{
				isRepeatOccur = true;
			}
			//给予物品
			//增加积分
			int tempCredit = CustomPlayerPrefs.GetInt(TURN_TABLE_CREDIT, 0);
			// Lower grades build more credit: grade 1 adds 3 and grade 4 adds 0, e.g. two grade-1
			// wins and one grade-2 win from 0 reach 8.
			tempCredit += (4 - Result.grade);
			CustomPlayerPrefs.SetInt(TURN_TABLE_CREDIT, tempCredit);
			// 是否是金币或者皮肤
			if (Result.type == AwardType.Coin)
			{
				SkinShopDataManager.Instance.AddCoin(int.Parse(Result.content));
				float coin = float.Parse(Result.content);
				GameAnalytics.NewDesignEvent("spin_coins", coin);
			}
			else if(Result.type == AwardType.Skin)
            {
                SkinShopDataManager.Instance.UnlockSkin(Result.content);
                GameAnalytics.NewDesignEvent("spin_skin");
            }
				}
	}
	/// <summary>
	/// 最后获得的物品
	/// </summary>
	public Prize CurrenAward
	{
		get
		{
			// Null before the first spin.
			if (PrizeAcquire.Count == 0)
			{
				return null;
			}
			return PrizeAcquire[PrizeAcquire.Count - 1];
		}
	}
	public void OnSpinAgainClick()
	{
		AudioManager.Instance.PlayAudioEffect("button", 1);
		//取消获取动画
		if (AwardPanelController.SkinPanelGO.activeSelf)
		{
			// Closes an open skin award panel through its No button before the ad starts.
			AwardPanelController.SkinPanelGO.GetComponent<SkinAwardPanel>().OnNoBtnClick();
		}
		// With a rewarded video ready the ad plays and its callback spins; otherwise the Toast
		// object is shown.
		if (AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
		{
			AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID, ADVedioFinish);
            GameAnalytics.NewDesignEvent("coins_click");
        }
		else
		{
			Toast.SetActive(true);
		}
	}
	public void ADVedioFinish()
	{
		StartSpin();
	}
	/// <summary>
	/// Every frame switches the spin-again button between its ready child (1) and not-ready child
	/// (2) based on ad availability.
	/// </summary>
	void Update()
	{
		//广告是否可用
		if(AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID))
		{
			SetLoadFinish();
		}
		else
		{
			SetLoadUnfinish();
		}

		if (Input.GetMouseButtonDown(0))
		{
			// Clicks that selected CloseBtn or Pointer are ignored, so those controls don't also
			// spend the free spin.
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
			{
				if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "CloseBtn" ||
					    UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Pointer")
				{
					return;
				}
			}
			if (TimeLeft > 0) 
			{
				TimeLeft--;
				StartSpin();
                GameAnalytics.NewDesignEvent("spin_click");
            }
		}
	}
	public void ShowMask()
	{
		//已转到的里面可以转到的内容 出现遮罩
		for (int i = 0; i < RandomSelectedPrizes.Count; i++)
		{
			if (PrizeAcquire.Count > 0)
			{
				foreach (var award in PrizeAcquire)
				{
					//比对内容
					if (award.content == RandomSelectedPrizes[i].content)
					{
						transform.GetChild(0).GetComponent<TurnTable>().ActiveMask(i + 1);
					}
				}
			}
		}
	}
	public void HideSpinAgainBtn()
	{
		// Child 2 of this panel is the spin-again button.
		GameObject VideoSpin = transform.GetChild(2).gameObject;
		VideoSpin.SetActive(false);
	}
	public void ShowSpinAgainBtn()
	{
		GameObject VideoSpin = transform.GetChild(2).gameObject;
		VideoSpin.SetActive(true);
	}
	public void SetLoadUnfinish()
	{
		GameObject VideoSpin = transform.GetChild(2).gameObject;
		VideoSpin.transform.GetChild(1).gameObject.SetActive(false);
		VideoSpin.transform.GetChild(2).gameObject.SetActive(true);
	}
	public void SetLoadFinish()
	{
		GameObject VideoSpin = transform.GetChild(2).gameObject;
		VideoSpin.transform.GetChild(1).gameObject.SetActive(true);
		VideoSpin.transform.GetChild(2).gameObject.SetActive(false);
	}
	public void OnClosedClick()
	{
		AudioManager.Instance.PlayAudioEffect("button", 1);
		// Listeners are notified before the panel is destroyed.
		EasyMessageSystem.EventManager.instance.notify("common_dialog_turntable_close", null);
		Destroy(gameObject);
	}

}
