// The play scene (the level board): the objects, inspector values and wiring its scripts expect, built as
// the scene file would build them, and the board part of the `show` command.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class PlayScene
{
	/// <summary>
	/// Cam gives each camera one of these layers: the board on 9, the front panels for stage clear,
	/// game over and pause on 10, and UIRoot on the UI layer. Layered sets the layer of each root
	/// object.
	/// </summary>
	const int GameLayer = 9, FrontLayer = 10, UILayer = Scene.UILayer;
	/// <summary>
	/// Tool-bar order. Index i gives the sprite Sprit_ plus the name, the shop button btn_shop_
	/// plus the name, and GuiDrag.ToolName i + 1, so bomb is 1 and push is 4; the brid tool is 5.
	/// </summary>
	static readonly string[] Tools = { "bomb", "cross", "color", "push" };
	static readonly string[] Effects = { "ring 19", "Explosion 15", "ball 11", "Star", "Star2", "Explosion_Snow", "Bomb 1",
		"BigCrossThunder", "BigVertical", "Ballon", "ring_red", "ring_ice", "NumberFlare", "GrowBomb", "ring_green" };

	public static void Build()
	{
		// Every effect path gets its placeholder through Scene.Placeholder before anything else is
		// built.
		foreach (string path in Effects)
			Scene.Placeholder(path);
		// The push ball stays until BunTableController.OnPushMoved removes it at the end of its sweep.
		Resources.Register("mask ball 17", new GameObject("mask ball 17"));

		// gameCam is kept for the touch input and the level controller, and uiCam for the drag,
		// rocket and anchor scripts; no reference to the front camera is needed.
		Camera gameCam = Cam("Camera-Game-3D", GameLayer);
		Cam("Camera-UIRoot3D-Front", FrontLayer);
		Camera uiCam = Cam("Camera-UIRoot", UILayer);
		// Only an empty object for now. Many buttons below name it as their receiver, and its
		// GameLevelController is added near the end, once every object its fields are given
		// exists.
		GameObject glcGo = new GameObject("GameLevelController");
		GameObject ui = Layered(Scene.Obj("UIRoot"), UILayer);
		// The front and dialog panels sit at (240, 400), so their children are placed from the
		// centre of a 480 by 800 screen, while the goal bar's children use full screen coordinates
		// such as (240, 780).
		GameObject front = Layered(Scene.Obj("Panel-Front", null, 240, 400), FrontLayer);
		GameObject dialogs = Scene.Obj("Panel-Dialogs", ui, 240, 400);

		// Goal bar, moves, score, level, meters.
		GameObject target = Scene.Obj("Panel-Target", ui);
		target.AddComponent<Animation>();
		// TargetBarPositionStatus gets the UIPanel added to its own object as panelTarget, beside
		// the Animation added just before.
		target.AddComponent<TargetBarPositionStatus>().panelTarget = target.AddComponent<UIPanel>();
		UILabel level = Scene.Label("Label_Level", target, "", 240, 780);
		// The Animation on the moves label is kept and later becomes the level controller's
		// stepAni.
		Animation stepAni = Scene.Label("Label_Type", target, "", 60, 730).gameObject.AddComponent<Animation>();
		UILabel score = Scene.Label("Label_Score", target, "0", 420, 730);
		Scene.Label("Label_Target", target, "", 240, 730);
		Scene.Label("Label_score_number", target, "", 240, 705);
		Scene.Sprite("Sprit_type", target, "", 170, 730);
		Scene.Sprite("Sprit_target", target, "", 310, 730);
		// Six captions, one per goal kind, all at the same point (240, 760), each named
		// Sprit_text_ plus its kind.
		foreach (string t in new[] { "score", "cage", "counter", "guid", "color", "pet" })
			Scene.Sprite("Sprit_text_" + t, target, "gate_text_" + t, 240, 760);
		Scene.Sprite("rocket_progress", target, "rocket_0", 40, 650);
		GameObject sparks = Scene.Sprite("Sparks", target, "rocket_sparks", 40, 650).gameObject;
		// Its receiver is null for now. Once the in-game coin dialog exists, the button is pointed
		// at it and also shows it through ShowDialogs.
		GameObject coins = Scene.Button("Button-Coins", target, null, "OnBuyCoin", 420, 780, 60, 30);
		UILabel coinBar = Scene.Label("Label_coin_bar", coins, "");
		GameObject suspend = Scene.Obj("Group-GameButtonSuspend", ui);
		GameObject pause = Scene.Button("Button_ShowMenu", suspend, glcGo, "OnButtonClick_ShowMenu", 50, 780, 60, 30);
		// Pause sends OnButtonClick_ShowMenu to the level controller and plays ButtonClick on the
		// button itself.
		Scene.PlayAnim(pause, pause, "ButtonClick");
		UISprite shade = Scene.Sprite("Sprite-Shade", ui, "shade", 240, 400);

		// Tool bar: placed so that GuiDrag's and RocketLogic's local positions (screen + (90, 900)) fall under the finger.
		GameObject bottom = Scene.Obj("Panel-Bottom", ui, -90, -900);
		bottom.AddComponent<BottomShopLogic>();
		GameObject[] drag = new GameObject[5];
		for (int i = 0; i < 4; i++)
		{
			// ToolSprite adds 90 to x and uses y 940, and the panel sits at (-90, -900), so tool i
			// lands at (50 + 90 i, 40) in the root: bomb at 50, push at 320. Its + button at local
			// (178 + 90 i, 975) lands at (88 + 90 i, 75), 38 right of and 35 above the tool, with
			// z raised by 690.
			drag[i] = ToolSprite("Sprit_" + Tools[i], bottom, 50 + 90 * i, i + 1, "tool_" + Tools[i], uiCam);
			GameObject shop = Scene.Button("btn_shop_" + Tools[i], bottom, glcGo, "OnBuyTools", 178 + 90 * i, 975, 24, 24);
			shop.transform.localPosition += new Vector3(0, 0, 690);
			Scene.Sprite(Tools[i] + "_image_set", shop, "shop_bar_tool_add");
			Scene.Label("Label_" + Tools[i] + "_cnt", shop, "");
		}
		// The brid sprite at local 420 + 90 = 510 ends at (420, 40); its sparks and lightning
		// sprites share that local point, (510, 940).
		drag[4] = ToolSprite("Sprit_brid", bottom, 420, 5, "brid_0", uiCam);
		GameObject bridSparks = Scene.Sprite("BridSparks", bottom, "brid_sparks", 510, 940).gameObject;
		GameObject bridLightn = Scene.Sprite("BridLightn", bottom, "brid_lightn", 510, 940).gameObject;
		// RocketLogic and the collider the tap hits stay active; the "Rocket" sprite that it hides is their child.
		GameObject rocketButton = Scene.Obj("Button-Rocket", bottom, 130, 1550, 700);
		rocketButton.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
		GameObject rocket = Scene.Sprite("Rocket", rocketButton, "rocket_ready").gameObject;
		RocketLogic rocketLogic = rocketButton.AddComponent<RocketLogic>();
		rocketLogic.parentCamera = uiCam;
		rocketLogic.rocketArray = new UISprite[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight flying rockets at local x 125 + 58.5 i and y 1800, which is root x 35 to 444.5
			// at y 900, ordered left to right in the array.
			rocketLogic.rocketArray[i] = Scene.Sprite("RocketFly_" + i, bottom, "rocket_fly", 125 + 58.5f * i, 1800);
			rocketLogic.rocketArray[i].gameObject.AddComponent<RocketFlyLogic>();
		}

		// The board: 8 columns of 78.75 (a 640-wide design less its borders) scaled to the 480-wide screen.
		GameObject table = Layered(Scene.Obj("BunTable", null, 60, 60), GameLayer);
		// The 0.75 scale turns the 630 of eight 78.75 columns into 472.5, and a bun's 82 by 82
		// collider into 61.5.
		table.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		Scene.Audio(table);
		// One sprite collection instance shared by the bun, frame and corner prefabs.
		tk2dSpriteCollectionData art = new tk2dSpriteCollectionData();
		GameObject bun = Prefab("SpriteBun", GameLayer, art);
		bun.AddComponent<BoxCollider>().size = new Vector3(82, 82, 20);
		bun.AddComponent<SpriteBun>();
		GameObject frame = Prefab("SpriteBunFrame", GameLayer, art);
		frame.AddComponent<SpriteBunFrame>();
		GameObject corner = Prefab("SpriteBunCorner", GameLayer, art);
		// Besides the tk2dSprite from Prefab, the corner gets a MeshRenderer with a new material
		// of its own.
		corner.AddComponent<MeshRenderer>().material = new Material();
		BunTableController btc = table.AddComponent<BunTableController>();
		btc.bunPrefab = bun;
		btc.bunFramePrefab = frame;
		btc.bunCorner = corner;
		btc.effectTypeA = Prefab("EffectTypeA", GameLayer, null);
		btc.effectType = Prefab("EffectType", GameLayer, null);
		btc.effectStageClear = Prefab("EffectStageClear", GameLayer, null);
		btc.effectFlame = Prefab("EffectFlame", GameLayer, null);
		btc.effectExplode = Prefab("EffectExplode", GameLayer, null);
		btc.setColor = Color.white;
		// The rocket, sparks and brid objects built on the goal and tool bars go to the board
		// controller. Brid is read as UISprite, which in NGUI the sliced sprite from ToolSprite
		// is.
		btc.Sparks = sparks;
		btc.Rocket = rocket;
		btc.Brid = drag[4].GetComponent<UISprite>();
		btc.BridSparks = bridSparks;
		btc.BridLightn = bridLightn;
		// Reflection fills every public field of type AudioClip with a clip named after that
		// field, so a new clip field on BunTableController is covered without a line here; fields
		// of other types are left alone.
		foreach (System.Reflection.FieldInfo f in typeof(BunTableController).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(btc, new AudioClip { name = f.Name });

		// Score pop-ups.
		GameObject anchor = Scene.Obj("Anchor-Center", ui);
		// The anchor is tied to the UI camera, and the score bar, combo tip and bun icons hang
		// beneath it.
		anchor.AddComponent<UIAnchor>().uiCamera = uiCam;
		GameObject labelBar = Scene.Obj("BunLabelBar", anchor);
		BunLabelBarController blb = labelBar.AddComponent<BunLabelBarController>();
		// Components are added after Scene.Prefab has registered the object, so they belong to the
		// template: every score label made from it has a UILabel and an NGUIFadeTween.
		blb.labelFontWithScore = Prefab("LabelScore", UILayer, null);
		blb.labelFontWithScore.AddComponent<UILabel>();
		blb.labelFontWithScore.AddComponent<NGUIFadeTween>();
		blb.guidTipPrefab = Prefab("GuidTip", UILayer, null);
		blb.fingerPrefab = Prefab("Finger", UILayer, null);
		blb.comboTip = Scene.Label("ComboTip", labelBar, "").gameObject;
		blb.comboTip.SetActive(false);
		// The count comes from the controller's iconCount. Icon i sits at (40 + 66 i, 650) and
		// shows bun-A for 0, bun-B for 1 and so on through char arithmetic, and each starts
		// inactive.
		for (int i = 0; i < blb.iconCount; i++)
		{
			GameObject icon = Scene.Obj("BunIcon_" + i, labelBar, 40 + 66 * i, 650);
			icon.AddComponent<BunIconController>().bunType = i;
			Scene.Label("LabelNumber", icon, "0");
			Scene.Sliced("SlicedSpritePanel", icon, "icon_frame");
			Scene.Sprite("SpriteFace", icon, "bun-" + (char)('A' + i));
			Scene.Sprite("SpriteExp", icon, "");
			icon.SetActive(false);
		}

		// Dialogs that their "ShowDialogs" clip brings in and the scripts send away again.
		GameObject stepTip = Dialog("Panel-StepTip", dialogs, "Buy 3 more moves for 100 coins?");
		Scene.Button("Button-BuyStep", stepTip, glcGo, "OnBuyStep", -60, -60);
		Scene.Button("Button-StepTipClose", stepTip, glcGo, "OnPayForStepTipClosed", 60, -60);
		GameObject buyItem = Dialog("Panel-BuyItem", dialogs, "Buy this tool?");
		Scene.Sprite("image_set", buyItem, "", 0, 40);
		Scene.Label("item_number", buyItem, "", 0, 0);
		UILabel shopCoins = Scene.Label("total_number", buyItem, "", 0, -30);
		Scene.Button("Button-BuyItem", buyItem, glcGo, "BuyTools", -60, -80);
		Scene.Button("Button-BuyItemClose", buyItem, glcGo, "OnBuyItemClose", 60, -80);
		GameObject buyCoins = Dialog("Panel-BuyCoins", dialogs, "Not enough coins: buy coins?");
		// Coin pack buttons i = 1 to 3 at y 10, -40 and -90 send OnBuyCoins1 to OnBuyCoins3; the
		// close button is below them at -150.
		for (int i = 1; i <= 3; i++)
			Scene.Button("Button-BuyCoins" + i, buyCoins, glcGo, "OnBuyCoins" + i, 0, 60 - 50 * i);
		Scene.Button("Button-BuyCoinsClose", buyCoins, glcGo, "OnBuyForCoinsTipClosed", 0, -150);
		GameObject buyBomb = Dialog("Panel-BuyBomb", dialogs, "Not enough coins for this tool");
		Scene.Button("Button-BuyBombClose", buyBomb, glcGo, "OnBuyBombClose", 0, -60);
		GameObject buyCoinsGame = Dialog("Panel-BuyCoinsGame", dialogs, "Buy coins");
		// The in-game coin dialog talks to itself: its buttons send BuyCoins1 to 3 and
		// BuyCoinClose to BuyCoinDialogGame. That script also gets the item and bomb panels, its
		// own total, the goal bar's coin label and the buy item dialog's total.
		BuyCoinDialogGame bcd = buyCoinsGame.AddComponent<BuyCoinDialogGame>();
		for (int i = 1; i <= 3; i++)
			Scene.Button("Button-GameBuyCoins" + i, buyCoinsGame, buyCoinsGame, "BuyCoins" + i, 0, 60 - 50 * i);
		Scene.Button("Button-GameBuyCoinsClose", buyCoinsGame, buyCoinsGame, "BuyCoinClose", 0, -150);
		bcd.panelBuyCoin = buyCoinsGame;
		bcd.panelBuyItem = buyItem;
		bcd.panelBuyBomb = buyBomb;
		bcd.TotalCoin = Scene.Label("Label_TotalCoin", buyCoinsGame, "", 0, 60);
		bcd.TotalCoinBar = coinBar;
		bcd.SopBuyTotalCoin = shopCoins;
		// Only now that the coin dialog exists can the goal bar's coin button target it;
		// GetComponent finds the UIButtonMessage that Scene.Button put on the button.
		coins.GetComponent<UIButtonMessage>().target = buyCoinsGame;
		Scene.PlayAnim(coins, buyCoinsGame, "ShowDialogs");

		// Stage clear, game over and the pause menu, on the front camera.
		GameObject clear = Scene.Obj("Panel-StageClear", front);
		Scene.Audio(clear);
		UILabel clearScore = Scene.Label("TotalStarNumber", Scene.Obj("StageClear", clear, 0, 60), "");
		// The grade sprites start with no sprite name; the centre one sits 20 higher than the side
		// ones.
		UISprite[] grades = { Scene.Sprite("Grade-Left", clear, "", -80, 120), Scene.Sprite("Grade-Center", clear, "", 0, 140), Scene.Sprite("Grade-Right", clear, "", 80, 120) };
		GameObject clearButtons = Scene.Obj("Group-StageClear-Buttons", clear);
		// These three buttons go both to SuccessDialogLogic and, as their UIButton components, to
		// GameLevelController; the labels made for SuccessDialogLogic are copied to that
		// controller as well.
		GameObject quitBtn = Scene.Button("Button-StageClear_Quit", clearButtons, glcGo, "SaveAndQuitGameStageClear", -120, -120);
		GameObject retryBtn = Scene.Button("Button-StageClear_Retry", clearButtons, glcGo, "QuitGame", 0, -120);
		GameObject nextBtn = Scene.Button("Button-StageClear_Next", clearButtons, glcGo, "OnStageClearHided", 120, -120);
		DialogStageClearController dsc = clear.AddComponent<DialogStageClearController>();
		dsc.audioClipStageClear = new AudioClip { name = "stage_clear" };
		dsc.audioClipGotScore = new AudioClip { name = "got_score" };
		SuccessDialogLogic sdl = clear.AddComponent<SuccessDialogLogic>();
		sdl.starLabel = Scene.Label("Label_ScoreTitle", clear, "Score", -60, 60).gameObject;
		sdl.starText = clearScore.gameObject;
		sdl.coinLabel = Scene.Label("Label_CoinTitle", clear, "Coins", -60, 20).gameObject;
		sdl.coinText = Scene.Label("Label_CoinText", clear, "+5", 0, 20).gameObject;
		sdl.firstBtn = quitBtn;
		sdl.secondBtn = retryBtn;
		sdl.thirdBtn = nextBtn;

		// Game over has its own TotalStarNumber label and two buttons, sending QuitGame and
		// SaveAndQuitGame to the level controller.
		GameObject over = Scene.Obj("Panel-GameOver", front);
		Scene.Label("TotalStarNumber", over, "", 0, 60);
		Scene.Label("Label_GameOver", over, "Game over", 0, 120);
		GameObject overGroup = Scene.Obj("Group-NormalGameOver", over);
		Scene.Button("Button-GameOver_Retry", overGroup, glcGo, "QuitGame", -60, -100);
		Scene.Button("Button-GameOver_Quit", overGroup, glcGo, "SaveAndQuitGame", 60, -100);
		over.AddComponent<DialogGameOverController>().audioClip = new AudioClip { name = "game_over" };

		GameObject menu = Scene.Obj("Panel-PopupMenu", front);
		Scene.Label("Label_Pause", menu, "Paused", 0, 120);
		GameObject resume = Scene.Button("Button-GameTable_Load", menu, null, null, 0, 40);
		// One press of resume plays two clips. LoadTable plays on the board, with
		// OnGameTableLoaded on the level controller, and HideMenu plays on the pause panel, with
		// OnPopupMenuHided. The 0.5 second LoadTable clip is added through the target of the
		// component PlayAnim returns, here the board's animation.
		Scene.PlayAnim(resume, table, "LoadTable", glcGo, "OnGameTableLoaded").target.AddClip(new AnimationClip { length = 0.5f }, "LoadTable");
		Scene.PlayAnim(resume, menu, "HideMenu", glcGo, "OnPopupMenuHided", true);
		Scene.Button("Button-Menu_Retry", menu, glcGo, "QuitGame", 0, -20);
		Scene.Button("Button-Menu_Quit", menu, glcGo, "SaveAndQuitGameWithPlaying", 0, -80);
		Scene.Label("TestNumberC", Scene.Obj("Panel-Log", front), "", 0, 300);

		// Buttons the scripts press through their animations, kept off screen.
		GameObject switcher = Scene.Obj("__Panel-ButtonSwitcher", ui, 0, 0, 10);
		// Each of these pairs a clip on a panel with a callback on the level controller:
		// ShowStageClear with OnStageClearShowed, ShowGameOver with OnGameOverShowed, and ShowMenu
		// with OnPopupMenuShowed.
		Scene.PlayAnim(Scene.Obj("Button-StageClear_Show", switcher, -5000), clear, "ShowStageClear", glcGo, "OnStageClearShowed");
		Scene.PlayAnim(Scene.Obj("Button-GameOver_Show", switcher, -5000), over, "ShowGameOver", glcGo, "OnGameOverShowed");
		Scene.PlayAnim(Scene.Obj("Button-GameTable_Unload", switcher, -5000), menu, "ShowMenu", glcGo, "OnPopupMenuShowed");

		// Tutorials: the first-level hint and the tool hints of levels 6-9.
		GameObject teachRoot = Scene.Obj("Panel-Teach", ui);
		// Teach gets the goal bar's level and score labels, its own collider, its hand sprite and
		// a tip label, which starts inactive.
		Teach teach = Scene.Obj("Teach", teachRoot, 10000).AddComponent<Teach>();
		teach.current_level = level;
		teach.current_score = score;
		teach.Collider_obj = Scene.Obj("Teach_Collider", teachRoot, 1000, 0, 900);
		teach.Collider_obj.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		teach.handmove = Scene.Sprite("Teach_Hand", Scene.Obj("Teach_HandPlace", teachRoot, 240, 200), "hand", 10000).gameObject;
		teach.TishiShow = Scene.Label("Teach_Tip", teachRoot, "Tap two or more touching buns of one colour", 240, 640).gameObject;
		teach.TishiShow.SetActive(false);
		// BottonShowTeach shares the score label and gets a collider, a backdrop, a tips object
		// with an Animation and a panel, and one hand and one collider per tool; the backdrop,
		// hands and colliders start inactive.
		BottonShowTeach toolTeach = teachRoot.AddComponent<BottonShowTeach>();
		toolTeach.score = score;
		toolTeach.BlackCollider_OBj = Scene.Obj("ToolTeach_Collider", teachRoot, -111110, 0, 950);
		toolTeach.BlackCollider_OBj.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		toolTeach.Black_Obj = Scene.Obj("ToolTeach_Black", teachRoot, -11114, 0, 900);
		toolTeach.Black_Obj.AddComponent<MeshRenderer>().material = new Material();
		toolTeach.Black_Obj.SetActive(false);
		toolTeach.Tips_Obj = Scene.Obj("ToolTeach_Tips", teachRoot, 0, 2500, 831);
		toolTeach.Tips_Obj.AddComponent<Animation>();
		toolTeach.TipsPanel_Obj = Scene.Obj("ToolTeach_TipsPanel", toolTeach.Tips_Obj);
		toolTeach.TipsPanel_Obj.AddComponent<MeshRenderer>().material = new Material();
		GameObject[] hands = new GameObject[4], walls = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Hands go on the tool bar panel at local (140 + 90 i, 1000), which is (50 + 90 i,
			// 100): 60 above tool i at (50 + 90 i, 40).
			hands[i] = Scene.Sprite("ToolTeach_Hand" + (i + 1), bottom, "hand", 140 + 90 * i, 1000).gameObject;
			hands[i].SetActive(false);
			walls[i] = Scene.Obj("ToolTeach_Collider" + (i + 1), teachRoot, 240, 400, 950);
			walls[i].AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
			walls[i].SetActive(false);
		}
		toolTeach.HandMoveObj1 = hands[0]; toolTeach.HandMoveObj2 = hands[1]; toolTeach.HandMoveObj3 = hands[2]; toolTeach.HandMoveObj4 = hands[3];
		toolTeach.Colliders1 = walls[0]; toolTeach.Colliders2 = walls[1]; toolTeach.Colliders3 = walls[2]; toolTeach.Colliders4 = walls[3];
		toolTeach.texture1 = Scene.Tex("teach_bomb", 480, 800); toolTeach.texture2 = Scene.Tex("teach_cross", 480, 800);
		toolTeach.texture3 = Scene.Tex("teach_color", 480, 800); toolTeach.texture4 = Scene.Tex("teach_push", 480, 800);
		// Each tip texture carries its sentence as its name; Show prints that name as the tool
		// hint by reading the tips panel's texture.
		toolTeach.tipsTexture1 = Scene.Tex("Drag the bomb onto the board", 300, 100);
		toolTeach.tipsTexture2 = Scene.Tex("Drag the cross onto the board", 300, 100);
		toolTeach.tipsTexture3 = Scene.Tex("Drag the colour ball onto the board", 300, 100);
		toolTeach.tipsTexture4 = Scene.Tex("Drag the push onto the board", 300, 100);

		// Input over every camera, with the draggable tools as its click items.
		ObjectOnMouseDownByTouchs touch = gameCam.gameObject.AddComponent<ObjectOnMouseDownByTouchs>();
		// Touch input lives on the game camera and gets the five tool sprites in the order bomb,
		// cross, color, push, brid.
		touch.clickItem1 = drag[0]; touch.clickItem2 = drag[1]; touch.clickItem3 = drag[2]; touch.clickItem4 = drag[3]; touch.clickItem5 = drag[4];

		// Every field set below points at an object created above; firstBtn to thirdBtn are the
		// UIButton components of the stage clear buttons.
		GameLevelController glc = glcGo.AddComponent<GameLevelController>();
		glc.normalBoardBottomPos = 0;
		glc.gameCamera2D = gameCam;
		glc.stepAni = stepAni;
		glc.panelStageClear = clear;
		glc.panelGameMenu = menu;
		glc.panelGameOver = over;
		glc.panelStepTip = stepTip;
		glc.panelBuyCoins = buyCoins;
		glc.panelBuyItem = buyItem;
		glc.panelBuyBomb = buyBomb;
		glc.PauseButton = pause;
		glc.shadeBackGround = shade;
		glc.firstStar = grades[0]; glc.secondStar = grades[1]; glc.thirdStar = grades[2];
		glc.firstBtn = quitBtn.GetComponent<UIButton>(); glc.secondBtn = retryBtn.GetComponent<UIButton>(); glc.thirdBtn = nextBtn.GetComponent<UIButton>();
		glc.starLabel = sdl.starLabel; glc.starText = sdl.starText; glc.coinLabel = sdl.coinLabel; glc.coinText = sdl.coinText;
		// Woken after the dialogs, whose OnEnable pays coins only once UserDataController exists; then the dialogs hide.
		GameObject data = new GameObject("UserDataController");
		data.AddComponent<UserDataController>();
		data.AddComponent<PreLoadSetting>();
	}

	// The board as the game camera shows it: each visible cell's sprite with the screen x of each column and y
	// of each row (to aim `tap X Y`), after a line with the play state, moves and goals.
	public static string Show()
	{
		// Returns an empty string unless both the board and the level controller exist.
		BunTableController table = BunTableController.Instance;
		GameLevelController glc = GameLevelController.Instance;
		if (table == null || glc == null)
			return "";
		StringBuilder sb = new StringBuilder();
		Target goal = LoadingController.gameTarget;
		// currentLevel counts from 0, so 0 prints as level 1. Each goal follows as its effect,
		// then its bun type unless that is BunType.Other, then rest/total.
		sb.Append("play: " + LoadingController.gameStatus.playStatus + ", level " + (LoadingController.gameStatus.currentLevel + 1)
			+ ", score " + LoadingController.gameStatus.totalScore + ", moves left " + goal.Rest + ", goals");
		if (goal.List != null)
			foreach (TargetValue tv in goal.List)
				sb.Append(" " + tv.Effect + (tv.Type == BunType.Other ? "" : " " + tv.Type) + " " + tv.Rest + "/" + tv.Total);
		sb.AppendLine();
		// rows[0] is a header whose column titles are filled in from the buns. Rows run from the
		// top down and each overwrites the title, so a column's x comes from the lowest row that
		// has a bun there.
		int cols = BunTableController.normalGridColumnCount;
		string[] head = new string[cols + 1];
		head[0] = "board:";
		List<string[]> rows = new List<string[]> { head };
		// width starts at 6 and grows to the longest cell text plus one, so all columns get the
		// same padding; above counts the rows whose buns lie above the top of the screen.
		int width = 6, above = 0;
		for (int y = BunTableController.normalGridRowCount - 1; y >= 0; y--)
		{
			string[] row = new string[cols + 1];
			float rowY = -1;
			for (int x = 0; x < cols; x++)
			{
				GridCell cell = table.GetGridCellByXY(x, y);
				// Cells without a bun stay null and print as blanks.
				if (cell == null || cell.Bun == null)
					continue;
				Vector3 p = glc.GameCamera.WorldToScreenPoint(cell.Bun.transform.position);
				head[x + 1] = "x=" + Mathf.RoundToInt(p.x);
				// rowY stays -1 when a row has no bun, and such a row is neither printed nor
				// counted as above.
				rowY = p.y;
				row[0] = "y=" + Mathf.RoundToInt(p.y);
				row[x + 1] = Cell(cell);
				width = Mathf.Max(width, row[x + 1].Length + 1);
			}
			// Screen y grows upwards, so a row above the top edge has y over Screen.height. Rows
			// under the bottom edge are dropped here; the rows still below the screen are reported
			// from LoadingController.curRowIndex.
			if (rowY >= 0 && rowY <= Screen.height)
				rows.Add(row);
			else if (rowY > Screen.height)
				above++;
		}
		// The table is printed only when at least one row besides the header is visible.
		if (rows.Count > 1)
			foreach (string[] row in rows)
			{
				StringBuilder line = new StringBuilder();
				foreach (string c in row)
					line.Append((c ?? "").PadRight(width));
				sb.AppendLine(line.ToString().TrimEnd());
			}
		if (above > 0)
			sb.AppendLine(above + " rows above the screen");
		if (LoadingController.curRowIndex > 0)
			sb.AppendLine(LoadingController.curRowIndex + " rows below the screen");
		// The tool sprites are on the UI layer, so their points go through the UI camera; the hint
		// ring below goes through the game camera.
		Camera ui = GameObject.Find("Camera-UIRoot").GetComponent<Camera>();
		sb.Append("tool bar, drag from:");
		foreach (string t in new[] { "bomb", "cross", "color", "push", "brid" })
			sb.Append((t == "bomb" ? " " : ", ") + t + " " + ScreenAt(ui, GameObject.Find("Sprit_" + t)));
		GameObject rocket = GameObject.Find("Rocket");
		// When Find returns no Rocket object, only the line break is added.
		sb.AppendLine(rocket == null ? "" : "; rocket ready: tap " + ScreenAt(ui, rocket));
		// Every active clone of the ring_green effect prints one hint line with its screen point.
		foreach (GameObject ring in Engine.Objects)
			if (ring.name == "ring_green(Clone)" && ring.activeInHierarchy)
				sb.AppendLine("hint: tap the power tile at " + ScreenAt(glc.GameCamera, ring));
		GameObject black = GameObject.Find("ToolTeach_Black");
		if (black != null)
			sb.AppendLine("tool hint: " + GameObject.Find("ToolTeach_TipsPanel").renderer.material.mainTexture.name);
		return sb.ToString();
	}

	// A cell: its sprite, "+overlay" (counter, second/step/score), "*" hint mark, "!" wrong-tap mark, "#" in a
	// dragged tool's area, and its status while not at rest.
	static string Cell(GridCell cell)
	{
		// Builds the text in order: sprite name, overlay, marks, frame mark, then status. A bun
		// named N with a hint mark and a status S other than Yes gives N*(s).
		SpriteBun bun = cell.Bun;
		string s = bun.GetComponent<tk2dSprite>().CurrentSpriteName;
		if (bun.CornerSprite != null && bun.CornerSprite.CurrentSpriteName != "bun_empty" && bun.CornerSprite.CurrentSpriteName != "")
			s += "+" + bun.CornerSprite.CurrentSpriteName;
		// GetComponentsInChildren also returns the bun's own tk2dSprite, so its name is among the
		// marks as well.
		string[] marks = System.Array.ConvertAll(bun.GetComponentsInChildren<tk2dSprite>(), m => m.CurrentSpriteName);
		if (System.Array.IndexOf(marks, "tips_bun_2") >= 0)
			s += "*";
		if (System.Array.IndexOf(marks, "wrong_hit") >= 0)
			s += "!";
		// "#" is read from the cell's frame rather than from the bun.
		if (cell.Frame != null && cell.Frame.GetComponent<tk2dSprite>().CurrentSpriteName == "tips_bun_2")
			s += "#";
		if (bun.Status != BunStatus.Yes)
			s += "(" + bun.Status.ToString().ToLower() + ")";
		return s;
	}

	static string ScreenAt(Camera cam, GameObject go)
	{
		// Rounded screen x and y through the given camera, separated by a space, in the form that
		// `tap X Y` takes.
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}

	static Camera Cam(string name, int layer)
	{
		Camera cam = Scene.Camera(name, layer, 0, 0, 0);
		// Every camera of the play scene gets a far clip plane of 2000.
		cam.farClipPlane = 2000;
		return cam;
	}

	static GameObject Layered(GameObject go, int layer)
	{
		go.layer = layer;
		return go;
	}

	// A prefab for a pool: out of the scene, with a sprite of the board's sprite collection when art is given.
	static GameObject Prefab(string name, int layer, tk2dSpriteCollectionData art)
	{
		// Made with no parent and put on its layer; the tk2dSprite and the shared collection are
		// added only when art is given.
		GameObject go = Layered(new GameObject(name), layer);
		if (art != null)
			go.AddComponent<tk2dSprite>().collection = art;
		return Scene.Prefab(name, go);
	}

	static GameObject ToolSprite(string name, GameObject parent, float x, int tool, string sprite, Camera uiCam)
	{
		// x + 90 and y 940 under the bottom panel, as worked through in Build, with z raised by
		// 700; the 50 by 50 collider gives taps something to hit.
		GameObject go = Scene.Sliced(name, parent, sprite, x + 90, 940).gameObject;
		go.transform.localPosition += new Vector3(0, 0, 700);
		go.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
		GuiDrag drag = go.AddComponent<GuiDrag>();
		drag.parentCamera = uiCam;
		drag.ToolName = tool;
		return go;
	}

	static GameObject Dialog(string name, GameObject parent, string text)
	{
		GameObject go = Scene.Dialog(name, parent, 831);
		// Substring(6) drops the six characters of "Panel-", so Panel-StepTip gets Label_StepTip;
		// every name passed here must start with those six characters.
		Scene.Label("Label_" + name.Substring(6), go, text, 0, 100);
		return go;
	}
}
