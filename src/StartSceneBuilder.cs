/*
 * Builds the Start scene and the prefabs that this scene and the game load, all in code. Build
 * creates three roots inactive and hangs pages and widgets under them. It wires each button
 * straight to a UICanvasManager or controller method, and it sets the managers' fields before its
 * last step activates the roots. Several builders keep a fixed child order or fixed child names,
 * because the controllers read children by index or by name. RegisterPrefabs hands each prefab
 * builder to EngineHost under its Resources path.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

// The "Start" scene. Roots, in the order they wake: Main Camera (StartSceneSkinManager),
// AudioManager (Effect, BG), Canvas (UICanvasManager):
//   Background; TopBar: StarBar, CoinText
//   StartPage (StartPageSetting): PlayBtn, DCBtn, ChestBtn, ShopBtn, NoAdsBtn, Circle, LockImg
//   ChapterPage: ChapterBar, BackBtn, Chapter1..4 (Stars, Lock, Highlight)
//   LevelPage: LevelBar, BackBtn, Level1..36 (Text, Stars)
//   TrophyPage (TrophyChestPageManager, TrophyChestImgManager): BackBtn, Bar (Fill, Count),
//     Chest (TrophyChestAdjuster), Notice, DCEntrance, Countdown (Text, NCAImg/Text), HomeBtn,
//     RewardPanel (RewardPanelController): Content/Holder1..3 (emoji "<Name>_Cry(Clone)"),
//     Description/Text
//   ShopPage: BackBtn, ShopPanel (ShopPanelController): Tab1..4, Panels/Panel1..4/Content
//     (items "1".."n", each with PurchaseBtn, SelectBtn), ChestPanel (Text, CloseBtn)
//   The no-ads button puts "PurchasePanel(Clone)" under Canvas (PurchaseBtn, CloseBtn, RestoreBtn).
// Every page starts hidden; UICanvasManager opens the one LoadStartSceneMode names.
// Prefabs: line_physics/Toast; line_physics/Pre/ Commodity, Classic_Cry, Monkey_Cry, Panda_Cry,
//   TurnTablePanel (TurnTable/Slot1..6, StartBtn, VideoSpinBtn, Pointer, CloseBtn,
//   AwardPanel (SkinAwardPanel/OK, CoinAwardPanel), Toast), PurchasePanel.
public static class StartSceneBuilder
{
	/// <summary>
	/// One button for each possible level. ShowLevelPage hides the buttons past the chapter's level
	/// count, so a chapter shows at most 36 levels.
	/// </summary>
	const int LEVEL_BUTTONS = 36;

	public static void Build()
	{
		// Leaving the daily level test mode for the game's own pages ends it.
		GameController.isDailyChallengeLevelTest = false;
		// Each root comes from SceneKit.root and so stays inactive until the end of Build. The
		// MainCamera tag is what Camera.main looks up.
		GameObject camera = SceneKit.root("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		StartSceneSkinManager skin = camera.AddComponent<StartSceneSkinManager>();

		GameObject audio = SceneKit.root("AudioManager");
		AudioManager am = audio.AddComponent<AudioManager>();
		am.audioEffect = SceneKit.add<AudioSource>("Effect", audio.transform);
		am.audioBG = SceneKit.add<AudioSource>("BG", audio.transform);
		am.audioBG.clip = new AudioClip { name = "music" };
		am.audioBG.loop = true;

		GameObject canvasGo = SceneKit.root("Canvas");
		Transform canvas = canvasGo.AddComponent<Canvas>().transform;
		// size reads the RectTransform that Unity puts on an object when a Canvas is added. The
		// pages below use the same 1080 by 1920.
		size(canvas, 1080, 1920);
		UICanvasManager ui = canvasGo.AddComponent<UICanvasManager>();
		skin.backgroundImg = SceneKit.image("Background", canvas);
		skin.topBar = SceneKit.image("TopBar", canvas);
		skin.starBar = SceneKit.image("StarBar", skin.topBar.transform);
		// The coin text sits in the top bar, outside every page, so it stays visible whichever
		// page ShowPage opens, and ShowPage refreshes it each time.
		ui.coinText = SceneKit.text("CoinText", skin.topBar.transform);

		ui.startPage = page("StartPage", canvas);
		Transform start = ui.startPage.transform;
		StartPageSetting setting = ui.startPage.AddComponent<StartPageSetting>();
		// PlayBtn and ShopBtn are only wired, not stored. DCBtn and ChestBtn both open the trophy
		// page.
		SceneKit.button("PlayBtn", start, ui.ShowChapterPage);
		setting.DCBtn = SceneKit.button("DCBtn", start, ui.ShowTrophyPage);
		setting.ChestBtn = SceneKit.button("ChestBtn", start, ui.ShowTrophyPage);
		SceneKit.button("ShopBtn", start, ui.ShowShopPage);
		// Each click instantiates a new PurchasePanel under the canvas from the registered prefab
		// path.
		SceneKit.button("NoAdsBtn", start, () => Object.Instantiate(Resources.Load<GameObject>("line_physics/Pre/PurchasePanel"), canvas));
		setting.Circle = SceneKit.image("Circle", start, false).gameObject;
		setting.LockImg = SceneKit.image("LockImg", start, false).gameObject;

		ui.chapterPage = page("ChapterPage", canvas);
		Transform chapters = ui.chapterPage.transform;
		skin.chapterBar = SceneKit.image("ChapterBar", chapters);
		SceneKit.button("BackBtn", chapters, ui.ShowStartPage);
		ui.chapterStarTexts = new Text[4];
		ui.chapterLocks = new GameObject[4];
		ui.chapterHighlights = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The loop variable is copied so that each lambda captures its own chapter. The third
			// button calls OnChapterClick(3) and fills slot 2 of the three arrays, as
			// ShowChapterPage reads them.
			int chapter = i + 1;
			Button b = SceneKit.button("Chapter" + chapter, chapters, () => ui.OnChapterClick(chapter));
			ui.chapterStarTexts[i] = SceneKit.text("Stars", b.transform);
			ui.chapterLocks[i] = SceneKit.image("Lock", b.transform, false).gameObject;
			ui.chapterHighlights[i] = SceneKit.image("Highlight", b.transform, false).gameObject;
		}

		ui.levelPage = page("LevelPage", canvas);
		Transform levels = ui.levelPage.transform;
		skin.levelBar = SceneKit.image("LevelBar", levels);
		SceneKit.button("BackBtn", levels, ui.ShowChapterPage);
		ui.levelButtons = new Button[LEVEL_BUTTONS];
		for (int i = 0; i < LEVEL_BUTTONS; i++)
		{
			// Copied for the same reason. Level1 passes index 0, which OnLevelClick turns into
			// order 1.
			int index = i;
			Button b = SceneKit.button("Level" + (i + 1), levels, () => ui.OnLevelClick(index));
			// ShowLevelPage finds these children by the names Text and Stars, so the names must
			// stay.
			SceneKit.text("Text", b.transform);
			SceneKit.text("Stars", b.transform);
			ui.levelButtons[i] = b;
		}

		ui.trophyPage = page("TrophyPage", canvas);
		buildTrophyPage(ui, ui.trophyPage.transform);

		ui.shopPage = page("ShopPage", canvas);
		ui.shopPanel = buildShop(ui, ui.shopPage.transform);

		// The roots wake in this order: camera, audio, then canvas. Each root's Awake runs here,
		// after all its fields above are set.
		camera.SetActive(true);
		audio.SetActive(true);
		canvasGo.SetActive(true);
	}

	static void buildTrophyPage(UICanvasManager ui, Transform trophy)
	{
		// Both chest managers live on the page object itself, and their fields are filled from the
		// widgets made below.
		TrophyChestPageManager chestPage = trophy.gameObject.AddComponent<TrophyChestPageManager>();
		TrophyChestImgManager chestImg = trophy.gameObject.AddComponent<TrophyChestImgManager>();
		SceneKit.button("BackBtn", trophy, ui.ShowStartPage);
		Image bar = SceneKit.image("Bar", trophy);
		chestImg.trophyCountdownUpImg = SceneKit.image("Fill", bar.transform);
		chestImg.trophyCount = SceneKit.text("Count", bar.transform);
		// The chest gets a TrophyChestAdjuster that holds the bar object.
		SceneKit.image("Chest", trophy).gameObject.AddComponent<TrophyChestAdjuster>().bar = bar.gameObject;
		chestImg.trophyNotice = SceneKit.text("Notice", trophy);
		chestPage.DCEntrance = SceneKit.button("DCEntrance", trophy, ui.OnDailyChallengeClick).gameObject;
		// Countdown and its Text start hidden. The NCAImg inside Countdown is active, so it shows
		// as soon as Countdown is activated.
		chestPage.CountdownGO = SceneKit.ui("Countdown", trophy, false).gameObject;
		chestImg.challengeCountdown = SceneKit.text("Text", chestPage.CountdownGO.transform, "", false);
		Image nca = SceneKit.image("NCAImg", chestPage.CountdownGO.transform);
		nca.gameObject.AddComponent<NCAImgHandler>();
		chestImg.NCAText = SceneKit.text("Text", nca.transform, "No Challenge Available");
		chestPage.HomeBtn = SceneKit.button("HomeBtn", trophy, ui.ShowStartPage, false).gameObject;

		RectTransform reward = SceneKit.ui("RewardPanel", trophy);
		ScrollRect scroll = reward.gameObject.AddComponent<ScrollRect>();
		// The ScrollRect scrolls Content, whose three children are made in order, Holder1 to
		// Holder3.
		scroll.content = SceneKit.ui("Content", reward);
		for (int i = 1; i <= 3; i++)
		{
			SceneKit.ui("Holder" + i, scroll.content);
		}
		RewardPanelController rewards = reward.gameObject.AddComponent<RewardPanelController>();
		rewards.rewardDescriptionGO = SceneKit.image("Description", reward).gameObject;
		SceneKit.text("Text", rewards.rewardDescriptionGO.transform);
	}

	/// <summary>
	/// Children 0-3 of ShopPanel are the tabs and child 4 the panels, as ShopPanelController reads them.
	/// </summary>
	static ShopPanelController buildShop(UICanvasManager ui, Transform shopPage)
	{
		SceneKit.button("BackBtn", shopPage, ui.ShowStartPage);
		RectTransform shopRect = SceneKit.ui("ShopPanel", shopPage);
		size(shopRect, 1080, 1500);
		// The tabs are made first, so the image just created is child i - 1, and GetChild reaches
		// it to add its Button.
		for (int i = 1; i <= ShopPanelController.buttonCount; i++)
		{
			size(SceneKit.image("Tab" + i, shopRect).transform, 270, 150);
			shopRect.GetChild(i - 1).gameObject.AddComponent<Button>();
		}
		// Panels comes right after the tabs, at index buttonCount. ChestPanel is added last, so it
		// cannot shift these indexes.
		RectTransform panels = SceneKit.ui("Panels", shopRect);
		for (int i = 1; i <= ShopPanelController.buttonCount; i++)
		{
			// Each panel's Content is a grid of 400 by 450 cells, the same size that commodity
			// gives each shop item.
			RectTransform content = SceneKit.ui("Content", SceneKit.ui("Panel" + i, panels));
			GridLayoutGroup grid = content.gameObject.AddComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(400, 450);
			grid.spacing = new Vector2(40, 40);
			grid.padding.top = 20;
			content.gameObject.AddComponent<ContentLocation>();
		}
		ShopPanelController shop = shopRect.gameObject.AddComponent<ShopPanelController>();
		shop.ChestPanel = SceneKit.image("ChestPanel", shopRect, false).gameObject;
		SceneKit.text("Text", shop.ChestPanel.transform, "Not enough coins");
		SceneKit.button("CloseBtn", shop.ChestPanel.transform, () => shop.ChestPanel.SetActive(false));
		// The first buttonCount sprites are the plain tabs and the rest are the selected ones.
		// With four tabs, i = 5 gives TabSelected2, since 5 % 4 + 1 = 2.
		shop.ButtonSprites = new Sprite[2 * ShopPanelController.buttonCount];
		for (int i = 0; i < shop.ButtonSprites.Length; i++)
		{
			shop.ButtonSprites[i] = sprite((i < ShopPanelController.buttonCount ? "Tab" : "TabSelected") + (i % ShopPanelController.buttonCount + 1));
		}
		// One face per chapter, in the order faces() returns them.
		shop.CharacterSprites = faces();
		return shop;
	}

	public static void RegisterPrefabs()
	{
		// Each builder is registered under the same path that the Resources.Load calls in this
		// code use.
		EngineHost.RegisterPrefab("line_physics/Toast", toast);
		EngineHost.RegisterPrefab("line_physics/Pre/Commodity", commodity);
		// Each emoji's name ends in _Cry, so the part before '_' is Classic, Monkey or Panda.
		EngineHost.RegisterPrefab("line_physics/Pre/Classic_Cry", () => emoji<ClassicCryEmoji>("Classic_Cry"));
		EngineHost.RegisterPrefab("line_physics/Pre/Monkey_Cry", () => emoji<MonkeyCryEmoji>("Monkey_Cry"));
		EngineHost.RegisterPrefab("line_physics/Pre/Panda_Cry", () => emoji<PandaCryEmoji>("Panda_Cry"));
		EngineHost.RegisterPrefab("line_physics/Pre/TurnTablePanel", turnTablePanel);
		EngineHost.RegisterPrefab("line_physics/Pre/PurchasePanel", purchasePanel);
	}

	/// <summary>
	/// ShowPurchasePanel.showToast fills the child Text and activates its parent, the root.
	/// </summary>
	static GameObject toast()
	{
		// The toast is a root with no parent. The Button on it sends a tap anywhere on the toast
		// to OnCloseClick.
		GameObject go = SceneKit.image("Toast", null).gameObject;
		go.AddComponent<Animator>();
		ToastController controller = go.AddComponent<ToastController>();
		go.AddComponent<Button>().onClick.AddListener(controller.OnCloseClick);
		SceneKit.text("Text", go.transform);
		return go;
	}

	static GameObject commodity()
	{
		Image bg = SceneKit.image("Commodity", null);
		// 400 by 450 matches the cell size of the shop grid.
		size(bg.transform, 400, 450);
		EachCommodity item = bg.gameObject.AddComponent<EachCommodity>();
		item.Face = SceneKit.image("Face", bg.transform);
		item.Skin = SceneKit.image("Skin", bg.transform);
		item.price = SceneKit.text("Price", bg.transform);
		// No listeners are added here; both buttons are only handed to EachCommodity.
		item.PurchaseBtn = SceneKit.button("PurchaseBtn", bg.transform, null);
		item.SelectBtn = SceneKit.button("SelectBtn", bg.transform, null);
		item.usingMark = SceneKit.image("Using", bg.transform).gameObject;
		return bg.gameObject;
	}

	/// <summary>
	/// CryEmojiBase reads child 1 as the selection highlight and child 2's Animator; the name's
	/// prefix before '_' is the emoji's name.
	/// </summary>
	static GameObject emoji<T>(string name) where T : CryEmojiBase
	{
		Image img = SceneKit.image(name, null);
		img.gameObject.AddComponent<T>();
		img.gameObject.AddComponent<EmojiClickHandler>();
		// The children must be made in this order, Bg, Selected, Emoji, to keep the indexes that
		// CryEmojiBase reads.
		SceneKit.image("Bg", img.transform);
		SceneKit.image("Selected", img.transform);
		SceneKit.image("Emoji", img.transform).gameObject.AddComponent<Animator>();
		return img.gameObject;
	}

	/// <summary>
	/// Child 0 is the wheel (six slots: Face/Skin, Text, Mask), child 1 the start button, child 2 the
	/// video spin button (Text, Ready, Loading).
	/// </summary>
	static GameObject turnTablePanel()
	{
		Image bg = SceneKit.image("TurnTablePanel", null);
		Transform root = bg.transform;
		size(root, 1080, 1920);
		TurnTablePanelController panel = bg.gameObject.AddComponent<TurnTablePanelController>();
		Sprite[] faceSprites = faces();

		// The wheel is created first so that it is child 0. The start and video buttons follow as
		// children 1 and 2.
		Image wheel = SceneKit.image("TurnTable", root);
		for (int i = 1; i <= 6; i++)
		{
			RectTransform slot = SceneKit.ui("Slot" + i, wheel.transform);
			// TurnTable places the others around the first one's height.
			if (i == 1)
			{
				slot.anchoredPosition = new Vector2(0, 300);
			}
			// Each slot's Skin image sits inside its Face image, and the Mask starts hidden.
			SceneKit.image("Skin", SceneKit.image("Face", slot).transform);
			SceneKit.text("Text", slot);
			SceneKit.image("Mask", slot, false);
		}
		// The wheel and the award panel share one faces array.
		wheel.gameObject.AddComponent<TurnTable>().faces = faceSprites;
		wheel.gameObject.AddComponent<DialImitation>();

		Button startBtn = SceneKit.button("StartBtn", root, null);
		// The handler is added before the listener so there is an instance to wire. SceneKit gave
		// this button no listener.
		StartClickHandler start = startBtn.gameObject.AddComponent<StartClickHandler>();
		startBtn.onClick.AddListener(start.OnPointerClick);
		SceneKit.image("Anim", startBtn.transform).gameObject.AddComponent<Animator>();

		// The video button starts hidden. Its Loading image is hidden and its Ready image is
		// shown.
		Button video = SceneKit.button("VideoSpinBtn", root, panel.OnSpinAgainClick, false);
		SceneKit.text("Text", video.transform, "Spin Again");
		SceneKit.image("Ready", video.transform);
		SceneKit.image("Loading", video.transform, false);

		SceneKit.image("Pointer", root);
		SceneKit.button("CloseBtn", root, panel.OnClosedClick);

		// Both award panels start hidden under AwardPanel. The skin panel carries its own Animator
		// and OK button.
		AwardPanelController award = SceneKit.ui("AwardPanel", root).gameObject.AddComponent<AwardPanelController>();
		award.faces = faceSprites;
		SkinAwardPanel skinPanel = SceneKit.ui("SkinAwardPanel", award.transform, false).gameObject.AddComponent<SkinAwardPanel>();
		skinPanel.gameObject.AddComponent<Animator>();
		award.SkinPanelGO = skinPanel.gameObject;
		award.skinFace = SceneKit.image("Face", skinPanel.transform);
		award.skinHat = SceneKit.image("Hat", award.skinFace.transform);
		SceneKit.button("OK", skinPanel.transform, skinPanel.OnOKClick);
		award.CoinPanelGO = SceneKit.image("CoinAwardPanel", award.transform, false).gameObject;
		award.coinText = SceneKit.text("Text", award.CoinPanelGO.transform);
		panel.AwardPanelController = award;

		// This toast lives inside the panel, hidden, and is separate from the line_physics/Toast
		// prefab.
		panel.Toast = SceneKit.image("Toast", root, false).gameObject;
		panel.Toast.AddComponent<ToastLife>();
		SceneKit.text("Text", panel.Toast.transform, "There is no rewarded video.");
		return bg.gameObject;
	}

	static GameObject purchasePanel()
	{
		Image bg = SceneKit.image("PurchasePanel", null);
		ShowPurchasePanel panel = bg.gameObject.AddComponent<ShowPurchasePanel>();
		SceneKit.text("Title", bg.transform, "Remove Ads");
		SceneKit.button("PurchaseBtn", bg.transform, panel.OnPurchaseClick);
		SceneKit.button("CloseBtn", bg.transform, panel.OnCloseClick);
		// Restore goes straight to IAPManager.instance and does not use the panel's component.
		SceneKit.button("RestoreBtn", bg.transform, () => IAPManager.instance.restore(null));
		return bg.gameObject;
	}

	static GameObject page(string name, Transform canvas)
	{
		// Pages are built inactive at full canvas size, and UICanvasManager.ShowPage turns them on
		// one at a time.
		RectTransform rect = SceneKit.ui(name, canvas, false);
		size(rect, 1080, 1920);
		return rect.gameObject;
	}

	static void size(Transform t, float width, float height)
	{
		// t must carry a RectTransform; otherwise GetComponent returns null and this line throws.
		t.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	}

	/// <summary>
	/// The characters' faces by chapter.
	/// </summary>
	static Sprite[] faces()
	{
		// Index 0 is chapter 1, so the Panda face is chapter 4.
		return new[] { sprite("Face"), sprite("Monkey"), sprite("BasketBall"), sprite("Panda") };
	}

	static Sprite sprite(string name)
	{
		// A sprite with a name only and no texture.
		return new Sprite { name = name };
	}
}
