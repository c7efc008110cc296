/*
 * Builds the whole game scene in code and wires its components to each other. Each top-level
 * object is created through root(), which records it. UI elements are created under the Canvas and
 * assigned to GameUIController, GameSkinManager, AdsControllerInGame and the dialogs that drive
 * them. Buttons are bound to controller methods as they are created. Sprites, animator
 * controllers, the line material and the music clip are new objects that carry only their asset
 * names. The two daily challenge dialogs get the same layout from CupDialog. The last step
 * activates the recorded roots in creation order, after every reference has been assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The "game" scene. Roots, in the order they wake:
//   Main Camera, FixSprite, GameBg, EditorEdgesFlag,
//   GameController (children DrawingManager, InkController, AdjustmentManager, GameEdges),
//   GameSkinManager, AudioManager (Effect, BG), AdsControllerInGame,
//   RatingPlugins (also RatingPanelManager), FBNativePanel/Panel (kept across scenes),
//   Canvas (GameUIController):
//     TopMenu: TopBarBg, TopBarBgForIphoneX, Home, Restart, LevelLabel, Hint (Icon, HighLight),
//       Difficulty (HardIcon, HardText, HardText2)
//     InkContent: InkBar, InkNumber
//     DifficultyLabel (Icon, Text, PassText), ChallengeBanner (Label "Challenge", Text: the number)
//     WinDialog: Bg, Texture, Stars/Star1..3, Coins, NativeContainer, NativeAdsPosition, Next,
//       Hint (AdsIcon), RemoveAds, Shop, OtherChapter
//     FailDialog: Bg, Texture, Hint (AdsIcon, HighLight), Restart, Home
//     DailyChallengeWinDialog, DailyChallengeFailDialog: Bg, Texture, Cups/Cup1..3/Won, Progress,
//       ProgressBar, Cup, Home, BoxDialog (TreasureEffect, Label, Open, CloseBtn)
//     GoToOtherChapterDialog: Go, Close
//     DressBoxDialog: TreasureEffect, Label, Open, Skip, CloseBtn
//     AdmobNativePanel (Headline, Body, CallToAction), RatingPanel (Star1..5, Close),
//     GoPandadomPanel/Close, Toast/Text, InputBlocker, FadeImg
//   The level is instantiated by GameController as "<name>(Clone)", its ball "Character" and
//   target "Target" inside it.
public static class GameSceneBuilder
{
	/// <summary>
	/// Creation order matters for references: GameController, GameSkinManager and
	/// AdsControllerInGame exist before the Canvas, because its children are assigned into their
	/// fields.
	/// </summary>
	public static void Build()
	{
		List<GameObject> roots = new List<GameObject>();

		GameObject camera = root(roots, "Main Camera");
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		// An orthographic size of 5 shows 10 world units from the bottom of the view to the top.
		cam.orthographicSize = 5;

		FixSprite fix = root(roots, "FixSprite").AddComponent<FixSprite>();
		fix.characterNewSkins = new[] { sprite("Face"), sprite("Monkey"), sprite("BasketBall"), sprite("Panda") };
		fix.SliderPathPoint = EngineHost.Template(() => SceneKit.add<SpriteRenderer>("SliderPathPoint").gameObject);
		fix.commonPop = new RuntimeAnimatorController { name = "commonPop" };
		fix.commonPop1P25 = new RuntimeAnimatorController { name = "commonPop1P25" };

		SpriteRenderer gameBg = root(roots, "GameBg").AddComponent<SpriteRenderer>();
		GameObject edgesFlag = root(roots, "EditorEdgesFlag");

		GameController gc = root(roots, "GameController").AddComponent<GameController>();
		gc.drawingManager = SceneKit.add<DrawingManager>("DrawingManager", gc.transform, false);
		gc.drawingManager.lineMaterial = new Material { name = "Line" };
		gc.inkController = SceneKit.add<InkController>("InkController", gc.transform);
		// InkController gets the same DrawingManager that GameController holds, so both read the
		// one stroke.
		gc.inkController.drawingManager = gc.drawingManager;
		gc.adjustmentManager = SceneKit.add<AdjustmentManager>("AdjustmentManager", gc.transform);
		gc.gameEdges = SceneKit.add<EdgeCollider2D>("GameEdges", gc.transform);
		// As a trigger, the edge collider reports bodies that cross it without stopping them.
		gc.gameEdges.isTrigger = true;
		gc.gameEdges.gameObject.AddComponent<GameEdges>();

		GameSkinManager skin = root(roots, "GameSkinManager").AddComponent<GameSkinManager>();
		GameObject audio = root(roots, "AudioManager");
		AudioManager am = audio.AddComponent<AudioManager>();
		am.audioEffect = SceneKit.add<AudioSource>("Effect", audio.transform);
		am.audioBG = SceneKit.add<AudioSource>("BG", audio.transform);
		am.audioBG.clip = new AudioClip { name = "music" };
		am.audioBG.loop = true;
		AdsControllerInGame ads = root(roots, "AdsControllerInGame").AddComponent<AdsControllerInGame>();
		GameObject ratingGo = root(roots, "RatingPlugins");
		RatingPlugins rating = ratingGo.AddComponent<RatingPlugins>();
		RatingPanelManager ratingPanel = ratingGo.AddComponent<RatingPanelManager>();
		// Both rating components live on one object, and RatingPlugins reaches the panel manager
		// through this field.
		rating.ratingPanel = ratingPanel;
		// Kept across scenes: the copy a later game scene makes removes itself.
		GameObject fb = root(roots, "FBNativePanel");
		// The ad panel gets a Canvas of its own, because it is a root outside the game's Canvas.
		fb.AddComponent<Canvas>();
		RectTransform fbPanel = SceneKit.ui("Panel", fb.transform);
		fbPanel.sizeDelta = new Vector2(1000, 700);
		fb.AddComponent<FBNativePanel>().panel = fbPanel.gameObject;

		GameObject canvasGo = root(roots, "Canvas");
		Transform canvas = canvasGo.AddComponent<Canvas>().transform;
		GameUIController ui = canvasGo.AddComponent<GameUIController>();
		// The UI reads the GameController's own InkController.
		ui.inkController = gc.inkController;
		ui.editorEdgesFlag = edgesFlag;

		ui.topMenu = SceneKit.ui("TopMenu", canvas);
		// GameSkinManager receives both top bars, so it can re-skin whichever one is in use.
		skin.topBarBg = SceneKit.image("TopBarBg", ui.topMenu);
		skin.topBarBgForIphoneX = SceneKit.image("TopBarBgForIphoneX", ui.topMenu, false);
		SceneKit.button("Home", ui.topMenu, ui.demoOnHomeClick);
		SceneKit.button("Restart", ui.topMenu, ui.RestartInEditor);
		ui.levelLable = SceneKit.text("LevelLabel", ui.topMenu);
		Button hint = SceneKit.button("Hint", ui.topMenu, ui.getHintViaVideoAdsInGame);
		ui.HintIconInTopBar = SceneKit.image("Icon", hint.transform);
		ui.highLightHint = SceneKit.ui("HighLight", hint.transform, false).gameObject;
		// The top bar's hint is the only button listed as an ads button.
		ui.adsButtons = new[] { hint.gameObject };
		ui.difficultyContent = SceneKit.ui("Difficulty", ui.topMenu).gameObject;
		ui.hardIcon = SceneKit.image("HardIcon", ui.difficultyContent.transform);
		ui.hardText = SceneKit.text("HardText", ui.difficultyContent.transform);
		ui.hardText2 = SceneKit.text("HardText2", ui.difficultyContent.transform, "Pass");

		ui.inkContent = SceneKit.ui("InkContent", canvas);
		ui.inkBar = SceneKit.add<Slider>("InkBar", ui.inkContent);
		ui.inkNumber = SceneKit.text("InkNumber", ui.inkContent);
		// Only the bar and the number are grouped here; no other ink element is included.
		ui.inkContentExceptAdsBtn = new[] { ui.inkBar.gameObject, ui.inkNumber.gameObject };

		ui.difficultyLable = SceneKit.ui("DifficultyLabel", canvas, false).gameObject;
		SceneKit.image("Icon", ui.difficultyLable.transform);
		ui.difficultyText = SceneKit.text("Text", ui.difficultyLable.transform);
		ui.difficultyPassText = SceneKit.text("PassText", ui.difficultyLable.transform);
		Transform banner = SceneKit.ui("ChallengeBanner", canvas, false);
		SceneKit.text("Label", banner, "Challenge");
		ui.challengeTextOnBegin = SceneKit.text("Text", banner);

		ui.winDialog = SceneKit.add<WinDialog>("WinDialog", canvas, false);
		Transform win = ui.winDialog.transform;
		skin.winDialogBg = SceneKit.image("Bg", win);
		skin.winDialogTexture = SceneKit.image("Texture", win);
		Transform stars = SceneKit.ui("Stars", win);
		// starObjs[0] is Star1, so the array index is the star count minus one.
		ui.winDialog.starObjs = new[] { star(stars, 1), star(stars, 2), star(stars, 3) };
		ui.winDialog.coinText = SceneKit.text("Coins", win);
		// The stars and coin text are shared: the win dialog fills them, and the ads controller
		// receives the same objects.
		ads.winElesInWinDialog = new[] { stars.gameObject, ui.winDialog.coinText.gameObject };
		ads.nativeContainer = SceneKit.ui("NativeContainer", win);
		ads.nativeContainer.gameObject.AddComponent<LayoutElement>();
		// The native ad container has a LayoutElement and is fixed at 900×600.
		ads.nativeContainer.sizeDelta = new Vector2(900, 600);
		ads.nativeAdsPosition = SceneKit.ui("NativeAdsPosition", win);
		SceneKit.button("Next", win, ui.nextLevel);
		Button winHint = SceneKit.button("Hint", win, ui.getHintViaVideoAdsInWinDialog);
		ui.adsIconInWinDialogBtn = SceneKit.image("AdsIcon", winHint.transform).gameObject;
		SceneKit.button("RemoveAds", win, ui.getRemoveADsInWinDialog);
		SceneKit.button("Shop", win, ui.gotoShop);
		SceneKit.button("OtherChapter", win, ui.goToOthersChapter);

		ui.failDialog = SceneKit.add<FailDialog>("FailDialog", canvas, false);
		Transform fail = ui.failDialog.transform;
		skin.failDialogBg = SceneKit.image("Bg", fail);
		skin.failDialogTexture = SceneKit.image("Texture", fail);
		Button failHint = SceneKit.button("Hint", fail, ui.getHintViaVideoAdsInFailDialog);
		ui.adsIconInFailDialogBtn = SceneKit.image("AdsIcon", failHint.transform).gameObject;
		// The fail dialog's hint button is referenced twice: its icon by the UI and the button
		// itself by FailDialog.
		ui.failDialog.adsButton = failHint.gameObject;
		ui.failDialog.highLight = SceneKit.ui("HighLight", failHint.transform, false).gameObject;
		SceneKit.button("Restart", fail, ui.RestartInEditor);
		SceneKit.button("Home", fail, ui.demoOnHomeClick);

		// One pair of cup sprites serves both daily challenge dialogs.
		Sprite cupValid = sprite("CupValid");
		Sprite cupInvalid = sprite("CupInvalid");
		ui.dailyChallengeWinDialog = SceneKit.add<DailyChallengeWinDialog>("DailyChallengeWinDialog", canvas, false);
		CupDialog dc = new CupDialog(ui.dailyChallengeWinDialog.transform, ui);
		ui.dailyChallengeWinDialog.winCups = dc.cups;
		ui.dailyChallengeWinDialog.winCupImgs = dc.cupImgs;
		ui.dailyChallengeWinDialog.cupValid = cupValid;
		ui.dailyChallengeWinDialog.cupInvalid = cupInvalid;
		ui.dailyChallengeWinDialog.progressText = dc.progress;
		ui.dailyChallengeWinDialog.progressBar = dc.bar;
		ui.dailyChallengeWinDialog.boxDialog = dc.box;
		ui.dailyChallengeWinDialog.treasureEffect = dc.box.treasureEffect;
		dc.box.dailyChallengeWinDialog = ui.dailyChallengeWinDialog;
		skin.dailyChallengeWinDialogBg = dc.bg;
		skin.dailyChallengeWinDialogTexture = dc.texture;

		ui.dailyChallengeFailDialog = SceneKit.add<DailyChallengeFailDialog>("DailyChallengeFailDialog", canvas, false);
		// dc is reused for a new CupDialog, while the win dialog keeps the objects of the first
		// one.
		dc = new CupDialog(ui.dailyChallengeFailDialog.transform, ui);
		ui.dailyChallengeFailDialog.winCups = dc.cups;
		ui.dailyChallengeFailDialog.winCupImgs = dc.cupImgs;
		ui.dailyChallengeFailDialog.cupValid = cupValid;
		ui.dailyChallengeFailDialog.cupInvalid = cupInvalid;
		ui.dailyChallengeFailDialog.progressText = dc.progress;
		ui.dailyChallengeFailDialog.progressBar = dc.bar;
		ui.dailyChallengeFailDialog.boxDialog = dc.box;
		ui.dailyChallengeFailDialog.treasureEffect = dc.box.treasureEffect;
		skin.dailyChallengeFailDialogBg = dc.bg;
		skin.dailyChallengeFailDialogTexture = dc.texture;

		GameObject other = SceneKit.ui("GoToOtherChapterDialog", canvas, false).gameObject;
		ui.goToOthersChapterDialog = other;
		SceneKit.button("Go", other.transform, ui.goToOthersChapter);
		Button close = SceneKit.button("Close", other.transform, () => other.SetActive(false));
		// Close has two actions: the hide passed at creation and the UI's close handler.
		close.onClick.AddListener(ui.onGoToOthersChapterDialogClose);

		DressBoxDialog dress = SceneKit.add<DressBoxDialog>("DressBoxDialog", canvas, false);
		ui.winDialog.dressBoxDialog = dress;
		dress.treasureEffect = treasure(dress.transform);
		dress.lable = SceneKit.text("Label", dress.transform);
		// Open goes to the win dialog's openSkinBox, while Skip and CloseBtn both go to
		// closeSkinBox.
		SceneKit.button("Open", dress.transform, ui.winDialog.openSkinBox);
		// "No thanks": the box closes unopened.
		SceneKit.button("Skip", dress.transform, ui.winDialog.closeSkinBox);
		dress.closeBtn = SceneKit.button("CloseBtn", dress.transform, ui.winDialog.closeSkinBox).gameObject;

		ads.admobNativePanel = SceneKit.ui("AdmobNativePanel", canvas, false).gameObject.AddComponent<AdmobNativePanel>();
		ads.admobNativePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 700);
		ads.admobNativePanel.headline = SceneKit.text("Headline", ads.admobNativePanel.transform);
		ads.admobNativePanel.body = SceneKit.text("Body", ads.admobNativePanel.transform);
		ads.admobNativePanel.callToAction = SceneKit.text("CallToAction", ads.admobNativePanel.transform);

		ratingPanel.panel = SceneKit.ui("RatingPanel", canvas, false).gameObject;
		for (int i = 1; i <= 5; i++)
		{
			// Each lambda captures its own copy of i. Star3 therefore calls onStarClick(3), not
			// the loop's final value of 6.
			int count = i;
			SceneKit.button("Star" + i, ratingPanel.panel.transform, () => ratingPanel.onStarClick(count));
		}
		SceneKit.button("Close", ratingPanel.panel.transform, ratingPanel.onClose);
		rating.goPandadomPanel = SceneKit.ui("GoPandadomPanel", canvas, false).gameObject;
		// The GoPandadom panel belongs to RatingPlugins, which also handles its Close button.
		SceneKit.button("Close", rating.goPandadomPanel.transform, rating.OnGoPandadomClose);

		ui.toast = SceneKit.add<Toast>("Toast", canvas, false);
		ui.toast.gameObject.AddComponent<Animator>();
		ui.toast.infoText = SceneKit.text("Text", ui.toast.transform);
		ui.canvasInputObstacle = SceneKit.image("InputBlocker", canvas, false).gameObject;
		Image fade = SceneKit.image("FadeImg", canvas);
		// The fade image is transparent black, and with raycastTarget off it lets clicks through.
		fade.color = new Color(0, 0, 0, 0);
		fade.raycastTarget = false;
		fade.gameObject.AddComponent<FadeImgController>();

		// The four dialog roots are handed to the UI as one array.
		ui.diffrentDevicesOptObjs = new[] { ui.winDialog.gameObject, ui.failDialog.gameObject, ui.dailyChallengeWinDialog.gameObject, ui.dailyChallengeFailDialog.gameObject };
		ui.HintIconWithVideo = sprite("HintWithVideo");
		ui.HintIconWithoutVideo = sprite("HintWithoutVideo");
		// Index 0 to 2 holds Pass1 to Pass3; the Unpass array follows the same order.
		ui.difficultyPassSprites = new[] { sprite("Pass1"), sprite("Pass2"), sprite("Pass3") };
		ui.difficultyUnpassSprites = new[] { sprite("Unpass1"), sprite("Unpass2"), sprite("Unpass3") };

		skin.gameBg = gameBg;
		skin.resCharacterSprite1 = sprite("Character1");
		skin.resCharacterSprite2 = sprite("Character2");
		skin.resCharacterSprite3 = sprite("Character3");
		skin.resTargetSprite1 = sprite("Target1");
		skin.resTargetSprite2 = sprite("Target2");
		skin.resTargetSprite3 = sprite("Target3");
		// Four backgrounds, Bg1 to Bg4, in index order.
		skin.allBGTexture = new[] { sprite("Bg1"), sprite("Bg2"), sprite("Bg3"), sprite("Bg4") };

		foreach (GameObject r in roots)
		{
			// Roots are activated only after all wiring is done, in the order they were created.
			r.SetActive(true);
		}
	}

	static GameObject root(List<GameObject> roots, string name)
	{
		// Every root made here is recorded, so the final loop in Build activates it.
		GameObject go = SceneKit.root(name);
		roots.Add(go);
		return go;
	}

	static Sprite sprite(string name)
	{
		// The sprite carries only its name, which is enough for Show to print it.
		return new Sprite { name = name };
	}

	static GameObject star(Transform parent, int i)
	{
		// Names the star Star1, Star2 or Star3 under the given parent.
		return SceneKit.image("Star" + i, parent).gameObject;
	}

	static TreasureEffect treasure(Transform parent)
	{
		// The same effect, with an Animator, is used by the dress box and by both chest dialogs.
		TreasureEffect t = SceneKit.add<TreasureEffect>("TreasureEffect", parent);
		t.gameObject.AddComponent<Animator>();
		return t;
	}

	/// <summary>
	/// The parts the two daily challenge dialogs share: the cups, the bar and the chest.
	/// </summary>
	class CupDialog
	{
		/// <summary>
		/// cups[k] is the "Won" mark under cup k+1, and cupImgs[k] is that cup's image; both are
		/// filled in the same loop.
		/// </summary>
		public List<GameObject> cups = new List<GameObject>();
		public List<Image> cupImgs = new List<Image>();
		public Text progress;
		public Image bar;
		public Image bg;
		public Image texture;
		public BoxDialog box;

		public CupDialog(Transform dialog, GameUIController ui)
		{
			bg = SceneKit.image("Bg", dialog);
			texture = SceneKit.image("Texture", dialog);
			Transform row = SceneKit.ui("Cups", dialog);
			for (int i = 1; i <= 3; i++)
			{
				Image cup = SceneKit.image("Cup" + i, row);
				cupImgs.Add(cup);
				cups.Add(SceneKit.image("Won", cup.transform, false).gameObject);
			}
			progress = SceneKit.text("Progress", dialog);
			bar = SceneKit.image("ProgressBar", dialog);
			// Both dialogs route Cup and Home to the same UI methods.
			SceneKit.button("Cup", dialog, ui.gotoCupUI);
			SceneKit.button("Home", dialog, ui.demoOnHomeClick);

			box = SceneKit.add<BoxDialog>("BoxDialog", dialog, false);
			box.treasureEffect = treasure(box.transform);
			box.lable = SceneKit.text("Label", box.transform, "Tap to open");
			SceneKit.button("Open", box.transform, box.openBox);
			// The chest's Open and CloseBtn call the chest's own methods.
			box.closeBtn = SceneKit.button("CloseBtn", box.transform, box.close).gameObject;
		}
	}
}
