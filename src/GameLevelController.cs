/*
 * Runs one level of a board game in a Unity scene. Start sets every camera's field of view and
 * depth for the screen's aspect ratio, then loads the level's JSON board, sizes the grid and
 * passes it to BunTableController. Every frame, Update reads the static state in LoadingController
 * (playStatus, runningBunCount, gameTarget) to decide between a cleared stage, an offer to buy
 * moves and game over, and it also refreshes the four tool counters from CoinDbo and fades in the
 * shade overlay. The remaining methods are UI callbacks that move playStatus between Play, Pause,
 * Buying, Die and Failed, and that call into the Android activity for scores and purchases. The
 * gameOver flag lets each end-of-level dialog fire only once per level or per bought extension.
 */
using System;
using System.Collections;
using UnityEngine;
using LitJson;
public class GameLevelController : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake to the first controller that wakes; any later copy removes itself.
	/// </summary>
	private static GameLevelController instance = null;
	
	/// <summary>
	/// Copied from gameStatus.currentLevel in EnterGameNextLevel; the board file loaded is numbered
	/// one higher.
	/// </summary>
	public int nowGridIndex = 1;
	
	//base on ScreenWidth = 640
	public int normalBoardWidth = 5;//边框宽
	public int normalScreenWidth = 640;//256x256,设计的时候按照640的宽做的
	/// <summary>
	/// Tile width on the 640-wide design scale; bunScale is gridWidth divided by this, so a 78.75
	/// grid cell gives about 0.96.
	/// </summary>
	public int normalBunWidth = 82;

	
	public int normalBoardBottomPos; 	//帆布底部距离摄像机坐标系的距离，用来控制动画
	public Camera gameCamera2D;			//目前这个摄像机是用来截屏拼图的.
	public Animation stepAni;			//剩余移动数游动
	public GameObject panelStageClear;	//游戏关卡通关对话框
	public GameObject panelGameMenu;	//游戏菜单
	public GameObject panelGameOver;	//游戏结束对话框
	public GameObject panelStepTip;		//购买移动提示框
	public GameObject panelBuyCoins;	//商店
	public GameObject panelBuyItem;		//购买道具框
	public GameObject panelBuyBomb;		//购买炸弹道具对话框
	public GameObject PauseButton;      //暂停按钮
	
	public UISprite shadeBackGround;
	/// <summary>
	/// Driven only by Update: it rises 0.02 per frame while the shade is shown and goes back to 0
	/// once the shade is hidden.
	/// </summary>
	public float shadeAlpha;
	
	/// <summary>
	/// Found lazily by SetEnableMenuButton; Update forwards the Menu key only after this has been
	/// found.
	/// </summary>
	private GameObject goBtnMenu;
	
	private bool isBuyStep;

	public UIWidget firstStar;
	public UIWidget secondStar;
	public UIWidget thirdStar;

	public UIButton firstBtn;
	public UIButton secondBtn;
	public UIButton thirdBtn;

	public GameObject starLabel;
	public GameObject starText;
	public GameObject coinLabel;
	public GameObject coinText;

	public int rocketReady;
	public int bridReady;

	/// <summary>
	/// True means the end-of-level check in Update may still fire. Update sets it false after it
	/// opens one dialog; EnterGameNextLevel and OnBuyStep set it true again.
	/// </summary>
	private bool gameOver=true;
	
	private CoinDbo dbo=new CoinDbo();

	/// <summary>
	/// These strings are the names of methods on the Android activity, which getIntegral calls by
	/// name.
	/// </summary>
	private string INTEGRAL1 = "payModeGame1";

	private string INTEGRAL2 = "payModeGame2";

	private string INTEGRAL3 = "payModeGame3";
	public GameLevelController ()
	{
	}
	
	//预设的方块个数与生成的Prefab/tex大小的对比，精通人员自定
	public static GameSizeItem[] gsItems = new GameSizeItem[]
	{
		new GameSizeItem(8,9,100f,0.390625f,7),
		new GameSizeItem(8,9,100f,0.390625f,7),
		new GameSizeItem(8,16,100f,0.390625f,7),

		new GameSizeItem(5,5,85.71429f,0.334821425f,5),
		new GameSizeItem(7,7,85.71429f,0.334821425f,7),
		new GameSizeItem(5,5,85.71429f,0.334821425f,6),
		new GameSizeItem(6,6,85.71429f,0.334821425f,7),
	};

	public static GameLevelController Instance
	{
		get{return instance;}
	}

	public Camera GameCamera
	{
		get{return gameCamera2D;}
	}
	
	public int NowGridLevel
	{
		get{return nowGridIndex;}
	}

	void Awake()
	{
		
		// A second controller destroys only this component, not its GameObject, and returns before
		// the shared gsItems table is touched.
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		else
		{
			instance = this;
		}
		// The 7 matches the length of gsItems. gridWidth and bunScale are recomputed from the
		// column count, replacing what those fields held; for 8 columns, (640-10)/8 = 78.75 and
		// 78.75/82 ≈ 0.96. gsItems is static, so repeating this gives the same values.
		for (int i =0; i<7; i++)
		{
			gsItems[i].gridWidth = (normalScreenWidth - normalBoardWidth*2)/(float)gsItems[i].columns;//基于640得的
			gsItems[i].bunScale = gsItems[i].gridWidth/normalBunWidth;
		}
		// The shade fade steps once per frame, so at 60 fps it takes 40 steps, about two thirds of
		// a second.
		Application.targetFrameRate = 60;
	}
	void Start()
	{
		shadeBackGround.enabled = false;
		//第一步先预处理摄像机，确保fov, pos正确---------------
		GameObject goTestNumC = GameObject.Find("TestNumberC");
		UILabel labelTestC = null;
		// TestNumberC is optional; each case below writes the detected ratio and size into it only
		// when it exists.
		if(null != goTestNumC)
		{
			labelTestC = goTestNumC.GetComponent<UILabel>();
		}
		
		// Clickable at start; from then on Update enables it only while playStatus is Play.
		BoxCollider menuBoxCollider = PauseButton.GetComponent<BoxCollider>();
  		menuBoxCollider.enabled = true;
		// These defaults stay in effect for the 3:2, 4:3, 5:4 and unknown ratios, whose cases
		// change neither value.
		float fovValue = 60f;
		float camZ = 0.0f;

		ScreenAspectRatio aspectRatio = SyvolinHelper.GetScreenAspectRatio();
		switch(aspectRatio)
		{
		case ScreenAspectRatio.AR_16_10_1920x1200://MPad:4,HTC
			string labelTextC = "Android 16:10 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextC;
			}
			fovValue = 63.25f;
			camZ = -30.6f;
			break;
		case ScreenAspectRatio.AR_16_9_1024x600:
			string labelTextB = "Android 1024x600 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextB;
			}
			fovValue =  66.5f;
			camZ = -62;
			break;
		case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576://Samsung,IPHONE4
			string labelTextA = "Android 16:9 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextA;
			}
			 fovValue = 68.8f;
			 camZ = -84;
			break;
		case ScreenAspectRatio.AR_3_2_480x320_960x640://Htccharm
			string labelTextD = "Android 3:2 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextD;
			}
			break;
		case ScreenAspectRatio.AR_4_3_640x480_1024x768://AstroHD,MEtab01
			string labelTextE = "Android 4:3 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextE;
			}
			break;
		case ScreenAspectRatio.AR_5_4_1280x1024://MI2
			string labelTextF = "Android 5:4 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextF;
			}
			break;
		case ScreenAspectRatio.AR_5_3_800x480://Studio10.1
			string labelTextH = "Android 5:3 W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextH;
			}
			fovValue = 65.4f;
			camZ = -52;
			break;
		case ScreenAspectRatio.AR_Unknown:
		default:
			string labelTextU = "Android Unknown" + " W=" + Screen.width + " H=" + Screen.height;
			if(null != labelTestC)
			{
				labelTestC.text = labelTextU;
			}
			break;
			
		}
		
		// The camera named Camera-Game-3D only has its z set to camZ, keeping x and y, and its
		// field of view is left as it is; every other camera gets fovValue. For ratios that keep
		// the default, that camera ends up at z 0.
		Camera[] cameras = Camera.allCameras;
		foreach(Camera cam in cameras)
		{
			if(cam.name.Equals("Camera-Game-3D"))
			{
				Vector3 pos = cam.transform.position;
				cam.transform.position = new Vector3(pos.x,pos.y, camZ );
				continue;
			}
			cam.fieldOfView = fovValue;
		}
		//---------------------------------------------------

		EnterGameNextLevel();

		// The argument is ignored; the call always invokes initPurchase2 on the Android activity,
		// after the level has been built.
		getPurchase(string.Empty);

	}
		
	void Update()
	{		
		// Menu goes through the button's click animation, so it needs goBtnMenu to have been
		// found; Escape opens the menu directly. Both work only during Play.
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			if(null != goBtnMenu
		   		&& LoadingController.gameStatus.playStatus == PlayStatus.Play)//滴答的时候不能进菜单
			{
				SyvolinHelper.CallAnimationOnClickWithUIButton("Button_ShowMenu");
			}
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(LoadingController.gameStatus.playStatus == PlayStatus.Play)//滴答的时候不能进菜单
			{
				OnButtonClick_ShowMenu();
			}
		}
		
		// Waits until no buns are still moving. Failed is set right after OnGameOver, which
		// overwrites the Pause that OnGameOver sets, so the dialog opens only once.
		if(LoadingController.gameStatus.playStatus == PlayStatus.Die 
			&& LoadingController.runningBunCount == 0)//一轮计算结束后，这个已经死掉了，可能会飘下去，等到完成了以后，再出提示
		{
			OnGameOver();
			LoadingController.gameStatus.playStatus = PlayStatus.Failed;
		}

		
		// A target counts as met when Total - Rest <= 0; for example Total 20 and Rest 15 gives 5,
		// so that goal is not met. An empty target list counts as all met.
		if(LoadingController.gameStatus.playStatus == PlayStatus.Play && LoadingController.runningBunCount == 0)
		{
			bool allGoalsMet = true;
			foreach(TargetValue tv in LoadingController.gameTarget.List)
			{
				if(tv.Total - tv.Rest > 0)
				{
					allGoalsMet = false;
				}
			}
			// When gameTarget.Rest reaches 0, all goals met means a cleared stage and anything
			// else means the move-buying offer. While Rest is above 0, the stage clears as soon as
			// all goals are met.
			if(LoadingController.gameTarget.Rest <= 0)
			{
				if(allGoalsMet && gameOver)//游戏成功，目标达到，步数少于目标
				{
					//游戏已经返回进入结算对话框
					LoadingController.gameStatus.playStatus = PlayStatus.Pause;
					OnGameStageClear();
					gameOver = false;
				}
				else if(gameOver)//游戏失败,步数已经耗尽，提购买移动提示可不可以继续
				{
					LoadingController.gameStatus.playStatus = PlayStatus.Pause;
					OnShowPayForStepDialog();
					gameOver = false;
				}	
			}
			else if(allGoalsMet && gameOver)//游戏成功，目标达到
			{
				LoadingController.gameStatus.playStatus = PlayStatus.Pause;
				OnGameStageClear();
			    gameOver = false;
			}
		}

		// Runs every frame with four GameObject.Find lookups per tool, so every label and sprite
		// named here must exist in the scene.
		int bombC = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB);
		UILabel bombNum = GameObject.Find("Label_bomb_cnt").GetComponent<UILabel>();
		UISprite bombItem = GameObject.Find("bomb_image_set").GetComponent<UISprite>();

		// A count of 0 shows the add sprite and leaves the label empty; OnBuyTools treats an empty
		// label as the only case in which a purchase may start.
		if(bombC > 0)
		{
			bombItem.spriteName = "shop_bar_tool_count";
			bombNum.text = bombC.ToString();
		}
		else
		{
			bombItem.spriteName = "shop_bar_tool_add";
			bombNum.text = string.Empty;
		}

		int colorC = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON);
		UILabel colorNum = GameObject.Find("Label_color_cnt").GetComponent<UILabel>();
		UISprite colorItem = GameObject.Find("color_image_set").GetComponent<UISprite>();
		
		if(colorC > 0)
		{
			colorItem.spriteName = "shop_bar_tool_count";
			colorNum.text = colorC.ToString();
		}
		else
		{
			colorItem.spriteName = "shop_bar_tool_add";
			colorNum.text = string.Empty;
		}

		int thunderC = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER);
		UILabel thunderNum = GameObject.Find("Label_cross_cnt").GetComponent<UILabel>();
		UISprite thunderItem = GameObject.Find("cross_image_set").GetComponent<UISprite>();
		
		if(thunderC > 0)
		{
			thunderItem.spriteName = "shop_bar_tool_count";
			thunderNum.text = thunderC.ToString();
		}
		else
		{
			thunderItem.spriteName = "shop_bar_tool_add";
			thunderNum.text = string.Empty;
		}

		int bulldozerC = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER);
		UILabel bulldozerNum = GameObject.Find("Label_push_cnt").GetComponent<UILabel>();
		UISprite bulldozerItem = GameObject.Find("push_image_set").GetComponent<UISprite>();
		
		if(bulldozerC > 0)
		{
			bulldozerItem.spriteName = "shop_bar_tool_count";
			bulldozerNum.text = bulldozerC.ToString();
		}
		else
		{
			bulldozerItem.spriteName = "shop_bar_tool_add";
			bulldozerNum.text = string.Empty;
		}

		// The alpha stops just above 0.78431: the last step taken is 0.78 to 0.80.
		if(shadeBackGround.enabled && shadeAlpha <= 0.78431f)
		{
			shadeAlpha += 0.02f;
			shadeBackGround.alpha = shadeAlpha;
		}
		else if(!shadeBackGround.enabled)
		{
			shadeAlpha = 0f;	// a hidden shade fades in again when it next shows
		}

		if(LoadingController.gameStatus.playStatus == PlayStatus.Play)
		{
			PauseButton.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{       
			PauseButton.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Looks the camera up by name on every call and does nothing when the object or its Camera is
	/// missing.
	/// </summary>
	public void SetEnableFrontCamera(bool isEnabled)
	{
		GameObject goUIRootC3DF = GameObject.Find("Camera-UIRoot3D-Front");
		if(null != goUIRootC3DF)//相当于关闭菜单
		{
			Camera cUIRootC3DF = goUIRootC3DF.GetComponent<Camera>();
			if(null != cUIRootC3DF)
			{
				cUIRootC3DF.enabled = isEnabled;
			}
		}
	}
	
	/// <summary>
	/// Returns false when the object or its Camera is missing, so a missing camera reads as
	/// disabled.
	/// </summary>
	public bool GetFrontCameraEnable()
	{
		GameObject goUIRootC3DF = GameObject.Find("Camera-UIRoot3D-Front");
		if(null != goUIRootC3DF)//相当于关闭菜单
		{
			Camera cUIRootC3DF = goUIRootC3DF.GetComponent<Camera>();
			if(null != cUIRootC3DF)
			{
				return cUIRootC3DF.enabled;
			}
		}

		return false;
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so the first call must happen while the group
	/// is active; after that the cached reference lets the group be switched back on.
	/// </summary>
	public void SetEnableMenuButton(bool isEnable)
	{
		if(null == goBtnMenu)
		{
			goBtnMenu = GameObject.Find("Group-GameButtonSuspend");
		}
		if(null != goBtnMenu)
		{
			goBtnMenu.SetActive(isEnable);
		}
	}
	
	/// <summary>
	/// Stars come from the share of gameTarget left: with Total 20, Rest 10 or more gives 3, Rest 4
	/// to 9 gives 2 and anything less gives 1. With Total 0, any Rest that is not negative gives 3.
	/// </summary>
	public void SetGameStars()
	{
		int rest = LoadingController.gameTarget.Rest;
		int total = LoadingController.gameTarget.Total;
		
		if(rest >= total * 0.5)
		{
			LoadingController.gameStatus.stars = 3 ;
		}
		else if(rest >= total * 0.2)
		{
			LoadingController.gameStatus.stars = 2 ;
		}
		else
		{
			LoadingController.gameStatus.stars = 1 ;
		}
	}
	//---钩子函数
	public void OnGameStageClear()
	{
		// Stars are set here, before StarEffect reads them.
		shadeBackGround.enabled = true;
		SetGameStars();
		// The show animation plays only if the panel is not already active, so a repeat call does
		// not replay it.
		if(!panelStageClear.activeSelf)
		{
			SetEnableFrontCamera(true);
			SetEnableMenuButton(true);
			SyvolinHelper.CallAnimationOnClickWithUIButton("Button-StageClear_Show");//直接让菜单出来
		}

		// Every third cleared stage calls showTableScreen. The counter is static in
		// LoadingController and separate from the game-over and menu counters, which follow the
		// same rule.
		LoadingController.currentGameStageClearCount++;
		if(LoadingController.currentGameStageClearCount % 3 == 0)
		{
			showTableScreen();
		}

		StartCoroutine(StarEffect());


		LoadingController.gameStatus.playStatus = PlayStatus.Pause;

        //统计游戏得分
        ulong iCurScore = LoadingController.gameStatus.totalScore;//当前分

		// Scores are kept as strings because PlayerPrefs has no ulong type; a missing key reads as
		// "0".
		ulong iTopScore = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOP_SCORE,"0"));
		ulong iTotalScore = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOTAL_SCORE,"0"));
		// The total grows with every cleared stage. The stored top score and the total top score
		// are replaced only when the current score is higher.
		iTotalScore += iCurScore;
		
		PlayerPrefs.SetString(Const.KEY_TOTAL_SCORE,iTotalScore + string.Empty);
		if(iCurScore > iTopScore)
		{
			PlayerPrefs.SetString(Const.KEY_TOP_SCORE, string.Empty + iCurScore);
			ulong iTotalTopScore = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOTAL_TOP_SCORE,"0"));
			iTotalTopScore = iCurScore;

			PlayerPrefs.SetString(Const.KEY_TOTAL_TOP_SCORE,iTotalTopScore+string.Empty);
		}


		// Both values go to the Android activity after every clear, even when the top score did
		// not change.
		UploadTotalTopScore(PlayerPrefs.GetString(Const.KEY_TOTAL_TOP_SCORE,"0"));
		UploadTotalScore(PlayerPrefs.GetString(Const.KEY_TOTAL_SCORE,"0"));
	}

	/// <summary>
	/// For each star earned, waits, then spawns the "ring 19" and "Explosion 15" prefabs at that
	/// star. Adding 1.029066 - z to the star's position puts every effect at world z 1.029066,
	/// whatever the star's own z is, with x offsets of +0.06, 0 and -0.06 for the three stars. Any
	/// other star count spawns nothing.
	/// </summary>
	IEnumerator StarEffect()
	{
		if(LoadingController.gameStatus.stars == 1)
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab = Resources.Load("ring 19") as GameObject;
			GameObject efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);

			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);
		}
		else if(LoadingController.gameStatus.stars == 2)
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab = Resources.Load("ring 19") as GameObject;
			GameObject efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);

			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);

			yield return new WaitForSeconds(0.55f);

			prefab = Resources.Load("ring 19") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = secondStar.transform.position;
			efA.transform.position += new Vector3(0.0f, -0.05f, 1.029066f - secondStar.transform.position.z);
			efA.SetActive(true);
			
			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = secondStar.transform.position;
			efA.transform.position += new Vector3(0.0f, -0.05f, 1.029066f - secondStar.transform.position.z);
			efA.SetActive(true);
		}
		else if(LoadingController.gameStatus.stars == 3)
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab = Resources.Load("ring 19") as GameObject;
			GameObject efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);
			
			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = firstStar.transform.position;
			efA.transform.position += new Vector3(0.06f, -0.05f, 1.029066f - firstStar.transform.position.z);
			efA.SetActive(true);

			yield return new WaitForSeconds(0.6f);

			prefab = Resources.Load("ring 19") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = secondStar.transform.position;
			efA.transform.position += new Vector3(-0.00f, -0.05f, 1.029066f - secondStar.transform.position.z);
			efA.SetActive(true);
			
			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = secondStar.transform.position;
			efA.transform.position += new Vector3(-0.00f, -0.05f, 1.029066f - secondStar.transform.position.z);
			efA.SetActive(true);

			yield return new WaitForSeconds(0.85f);

			prefab = Resources.Load("ring 19") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = thirdStar.transform.position;
			efA.transform.position += new Vector3(-0.06f, -0.05f, 1.029066f - thirdStar.transform.position.z);
			efA.SetActive(true);
			
			prefab = Resources.Load("Explosion 15") as GameObject;
			efA = (GameObject)Instantiate(prefab);
			efA.transform.position = thirdStar.transform.position;
			efA.transform.position += new Vector3(-0.06f, -0.05f, 1.029066f - thirdStar.transform.position.z);
			efA.SetActive(true);

		}
		// Chained after the effects: with three stars the stats appear 1.55 + 0.6 + 0.85 + 1.2 =
		// 4.2 s after the coroutine starts.
		StartCoroutine(showGameStageClear());
	}

	IEnumerator showGameStageClear()
	{
		yield return new WaitForSeconds(1.2f);

		// Dividing by 0.0001 multiplies the current scale by 10,000, so a scale of 0.0001 becomes
		// 1. This is relative to the current scale, while the buttons below are set to exactly 1.
		starLabel.gameObject.transform.localScale = starLabel.gameObject.transform.localScale / 0.0001f;
		starText.gameObject.transform.localScale = starText.gameObject.transform.localScale / 0.0001f;
		coinLabel.gameObject.transform.localScale = coinLabel.gameObject.transform.localScale / 0.0001f;
		coinText.gameObject.transform.localScale = coinText.gameObject.transform.localScale / 0.0001f;

		firstBtn.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		secondBtn.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		thirdBtn.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	
	/// <summary>
	/// Hides the front UI camera at once and turns the menu button back on after 2 seconds.
	/// </summary>
	public void OnGameTableLoaded()
	{
		SetEnableFrontCamera(false);
		StartCoroutine(SetEnableMainButtonByDelay(true,2f));

	}
	IEnumerator SetEnableMainButtonByDelay(bool enabled, float delay)
	{
		yield return new WaitForSeconds(delay);
		this.SetEnableMenuButton(enabled);
	}
	public void OnGameTableUnloaded()
	{
	}
	
	/// <summary>
	/// Stops every running iTween animation before handing control to DialogStageClearController.
	/// </summary>
	public void OnStageClearShowed()
	{
		LoadingController.gameStatus.playStatus = PlayStatus.Clear;

        iTween.Stop();
		DialogStageClearController.Instance.OnDialogAnimationStop();
	}

	public void ToolsBarSetting()
	{
	}

	/// <summary>
	/// Dialogs are closed by moving them to y 2500; the shade turns off 0.2 s later and play
	/// resumes.
	/// </summary>
	public void OnBuyItemClose()
	{
		StartCoroutine(setShadeBackGround());
		panelBuyItem.transform.localPosition = new Vector3(0f,2500f,831);
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}

	/// <summary>
	/// Closing the bomb dialog opens the coin shop, so the status stays Pause.
	/// </summary>
	public void OnBuyBombClose()
	{
		panelBuyBomb.transform.localPosition = new Vector3(0f,2500f,831);
		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
		Animation ani = panelBuyCoins.GetComponent<Animation>(); 
		ani.Play("ShowDialogs"); 
	}
	/// <summary>
	/// The tool is chosen by the sprite name that OnBuyTools set on the panel, and the coin check
	/// is repeated here. The panel closes whether or not anything was bought.
	/// </summary>
	public void BuyTools()
	{
		UISprite itemSprite = panelBuyItem.transform.Find("image_set").GetComponent<UISprite>();
		int coinCount = dbo.CoinNum();

		if(itemSprite.spriteName == "bomb_move" && coinCount >= CoinDbo.PRICE_TOOL_BOMB)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_BOMB, 1);
			UILabel bombNum = GameObject.Find("Label_bomb_cnt").GetComponent<UILabel>();
			bombNum.text = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB).ToString();
		}
	
		if(itemSprite.spriteName == "colour_red" && coinCount >= CoinDbo.PRICE_TOOL_BALLOON)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_BALLOON, 1);
			UILabel colorNum = GameObject.Find("Label_color_cnt").GetComponent<UILabel>();
			colorNum.text = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON).ToString();
		}

		if(itemSprite.spriteName == "cross_move" && coinCount >= CoinDbo.PRICE_TOOL_THUNDER)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_THUNDER, 1);
			UILabel thunderNum = GameObject.Find("Label_cross_cnt").GetComponent<UILabel>();
			thunderNum.text = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER).ToString();
		}


		if(itemSprite.spriteName == "push_move" && coinCount >= CoinDbo.PRICE_TOOL_BULLDOZER)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_BULLDOZER, 1);
			UILabel bulldozerNum = GameObject.Find("Label_push_cnt").GetComponent<UILabel>();
			bulldozerNum.text = dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER).ToString();
		}

		OnBuyItemClose();
	}

	/// <summary>
	/// The button's name selects the tool. If its counter label is not empty the player still owns
	/// some, and the method returns without showing anything; with too few coins nothing is shown
	/// either. The coin total label is updated before these checks.
	/// </summary>
	public void OnBuyTools(GameObject go)
	{
		UILabel priceLabel = panelBuyItem.transform.Find("item_number").GetComponent<UILabel>();
		UILabel coinTotalLabel = panelBuyItem.transform.Find("total_number").GetComponent<UILabel>();
		
		UISprite itemSprite = panelBuyItem.transform.Find("image_set").GetComponent<UISprite>();

		
		bool ShowBuyItemPanel = false;
		int coinCount = dbo.CoinNum();

		//炸弹
		coinTotalLabel.text = coinCount.ToString();
		if(go.name == "btn_shop_bomb")
		{
			UILabel bombNum = GameObject.Find("Label_bomb_cnt").GetComponent<UILabel>();

			if(bombNum.text != string.Empty)
			{
				return;
			}
			if(coinCount >= CoinDbo.PRICE_TOOL_BOMB)
			{
				itemSprite.spriteName = "bomb_move";
				priceLabel.text = CoinDbo.PRICE_TOOL_BOMB.ToString();

				ShowBuyItemPanel = true;
			}
		}
		

		//球
		if(go.name == "btn_shop_color")
		{
			UILabel colorNum = GameObject.Find("Label_color_cnt").GetComponent<UILabel>();
			
			if(colorNum.text != string.Empty)
			{
				return;
			}

			if(coinCount >= CoinDbo.PRICE_TOOL_BALLOON)
			{
				itemSprite.spriteName = "colour_red";
				priceLabel.text = CoinDbo.PRICE_TOOL_BALLOON.ToString();
				
				ShowBuyItemPanel = true;
			}
		}

		//闪电
		if(go.name == "btn_shop_cross")
		{
			UILabel thunderNum = GameObject.Find("Label_cross_cnt").GetComponent<UILabel>();
			
			if(thunderNum.text != string.Empty)
			{
				return;
			}

			if(coinCount >= CoinDbo.PRICE_TOOL_THUNDER)
			{
				itemSprite.spriteName = "cross_move";
				priceLabel.text = CoinDbo.PRICE_TOOL_THUNDER.ToString();
				
				ShowBuyItemPanel = true;
			}
		}

		//钻头
		if(go.name == "btn_shop_push")
		{
			UILabel bulldozerNum = GameObject.Find("Label_push_cnt").GetComponent<UILabel>();
			
			if(bulldozerNum.text != string.Empty)
			{
				return;
			}

			if(coinCount >= CoinDbo.PRICE_TOOL_BULLDOZER)
			{
				itemSprite.spriteName = "push_move";
				priceLabel.text = CoinDbo.PRICE_TOOL_BULLDOZER.ToString();
				
				ShowBuyItemPanel = true;
			}
		}


		if(ShowBuyItemPanel)
		{
			shadeBackGround.enabled = true;

			Animation ani = panelBuyItem.GetComponent<Animation>(); 
			ani.Play("ShowDialogs"); 
			LoadingController.gameStatus.playStatus = PlayStatus.Pause;
		}
		else
		{

		}

	}

	/// <summary>
	/// An offer needs at least 100 coins and stepBuyCount above 0, and each offer uses one.
	/// EnterGameNextLevel resets the count to Const.BUY_STEP_COUNT for every level. Without an
	/// offer the status becomes Die, and Update then opens game over.
	/// </summary>
	public void OnShowPayForStepDialog()
	{
		isBuyStep = true;
		if(dbo.CoinNum() >= 100 && LoadingController.stepBuyCount > 0)
		{
			shadeBackGround.enabled = true;
			
			Animation ani = panelStepTip.GetComponent<Animation>();
			ani.Play("ShowDialogs");
			
			LoadingController.stepBuyCount--;
			LoadingController.gameStatus.playStatus = PlayStatus.Buying;
		}
		else
		{
			LoadingController.gameStatus.playStatus = PlayStatus.Die;
		}
	}

	/// <summary>
	/// A purchase adds 3 to both Total and Rest, so Total 20 with Rest 0 becomes 23 and 3, and
	/// gameOver is set true so the end-of-level check can run again. Too few coins opens the coin
	/// shop instead.
	/// </summary>
	public void OnBuyStep()
	{
		if(dbo.ConsumeCoin(100))
		{
			StartCoroutine(setShadeBackGround());
			panelStepTip.transform.localPosition = new Vector3(0f,2500f,831);
			
			LoadingController.gameTarget.Total += 3;
			LoadingController.gameTarget.Rest += 3;
			gameOver=true;
			
			LoadingController.gameStatus.playStatus = PlayStatus.Play;
		}
		else
		{
			StartCoroutine(BuyCoinsTipDelay());
		}
	}

	/// <summary>
	/// Hides the move offer, then opens the coin shop 0.2 s later.
	/// </summary>
	public IEnumerator BuyCoinsTipDelay(){
		panelStepTip.transform.localPosition = new Vector3(0f,2500,831);
		yield return new WaitForSeconds(0.2f);
		isBuyStep = true;
		
		Animation ani = panelBuyCoins.GetComponent<Animation>();
		ani.Play("ShowDialogs");
		
		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
	}

	/// <summary>
	/// Each pack button passes its activity method name to getIntegral.
	/// </summary>
	public void OnBuyCoins1()
	{
		getIntegral(INTEGRAL1);
	}
	
	public void OnBuyCoins2()
	{
		getIntegral(INTEGRAL2);
	}
	
	public void OnBuyCoins3()
	{
		getIntegral(INTEGRAL3);
	}
	
	/// <summary>
	/// Play resumes at once, while the shade is hidden 0.2 s later.
	/// </summary>
	public void OnPopupMenuHided()
	{
		StartCoroutine(setShadeBackGround());
		
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
		SetEnableFrontCamera(true);
	}
	
	/// <summary>
	/// Declining the move offer ends the level: after 0.2 s PayStepTipDelay sets Die, and Update
	/// then opens game over. This panel is moved by world position to x -4000, not by
	/// localPosition.
	/// </summary>
	public void OnPayForStepTipClosed()
	{
		SetEnableFrontCamera(false);
		
		StartCoroutine(setShadeBackGround());
		panelStepTip.transform.position = new Vector3(-4000,0f,831);

		StartCoroutine(PayStepTipDelay());
	}

	public void OnBuyForCoinsTipClosed()
	{
		SetEnableFrontCamera(false);
		StartCoroutine(setShadeBackGround());
		panelBuyCoins.transform.position = new Vector3(-4000,0f,831);
		
		StartCoroutine(PayStepTipDelay());
	}

	public IEnumerator PayStepTipDelay()
	{
		yield return new WaitForSeconds(0.2f);
		LoadingController.gameStatus.playStatus = PlayStatus.Die;
	}

	/// <summary>
	/// The Pause set at the end is overwritten by Failed in Update right after this call.
	/// </summary>
	public void OnGameOver()
	{
		shadeBackGround.enabled = true;
		if(!panelGameOver.activeSelf)
		{
			UILabel totalScoreL = panelGameOver.transform.Find("TotalStarNumber").GetComponent<UILabel>();
			totalScoreL.text = LoadingController.gameStatus.totalScore.ToString();//总分
			
			SetEnableFrontCamera(true);
			SetEnableMenuButton(true);
			SyvolinHelper.CallAnimationOnClickWithUIButton("Button-GameOver_Show");//流程播放
		}
		LoadingController.currentGameOverCount++;
		if(LoadingController.currentGameOverCount % 3 == 0)
		{
			showTableScreen();
		}

		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
	}

	public void OnGameOverShowed()
	{

	}

	public void OnGameOverHided()
	{	
	}

	public void OnPopupMenuShowed()
	{
	}
	
	public void OnButtonClick_GetOneTip()
	{
	}
	/// <summary>
	/// The unload animation and the switch to Pause happen only during Play. The stop counter grows
	/// on every call, so every third call reaches showTableScreen.
	/// </summary>
	public void OnButtonClick_ShowMenu()
	{
		//显示阻挡层
		shadeBackGround.enabled = true;

		//显示菜单背景
		GameObject goPanelPopupMenu = GameObject.Find("Panel-PopupMenu");
		if(null != goPanelPopupMenu)
		{
			goPanelPopupMenu.SetActive(true);
		}

		if(!panelGameMenu.activeSelf && LoadingController.gameStatus.playStatus == PlayStatus.Play)//这里效果太菜，一定要放在动画播报之前，不然字体快了一级不加
		{
			SyvolinHelper.CallAnimationOnClickWithUIButton("Button-GameTable_Unload");
			LoadingController.gameStatus.playStatus = PlayStatus.Pause;//别忘了播报动画之后里面会还原状态
		}
		LoadingController.currentGameStopCount++;
		if(LoadingController.currentGameStopCount % 3 == 0)
		{
			showTableScreen();
		}
	}

	/// <summary>
	/// Pauses even when no Panel-Shop object is found.
	/// </summary>
	public void OnButtonClick_ShowShop()
	{
		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
		GameObject goPanelShop = GameObject.Find("Panel-Shop");
		if(null != goPanelShop)
		{
			goPanelShop.SetActive(true);
		}
	}

	public void OnButtonClick_HiddenShop()
	{
		GameObject goPanelShop = GameObject.Find("Panel-Shop");
		if(null != goPanelShop)
		{
			goPanelShop.SetActive(false);
		}

		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}

	public void OnGameTimeOut()
	{
	}
		
	void OnSliderChange(float val)
	{
	}

	/// <summary>
	/// Status Next moves to the following level, and levels above 180 wrap to 1. Level n loads
	/// board/board.(n+1), which must be a TextAsset holding integer "row" and "col" fields. For 7
	/// columns, gridWidth is 630/7 = 90 and bunScale is 90/82 ≈ 1.098.
	/// </summary>
	public void EnterGameNextLevel()
	{
		if(LoadingController.gameStatus.playStatus == PlayStatus.Next)
		{
			LoadingController.gameStatus.currentLevel++;
		}
		if(LoadingController.gameStatus.currentLevel > 180)
		{
			LoadingController.gameStatus.currentLevel = 1;
		}

		// Loading is set before the board is built, so the win and lose checks in Update, which
		// need Play, stay idle.
		LoadingController.gameStatus.playStatus = PlayStatus.Loading;//下一级前没重新设置状态，造成OTU
		nowGridIndex = LoadingController.gameStatus.currentLevel;

		string levelFile = "board/board." + (nowGridIndex + 1).ToString();
		
		TextAsset tx = (TextAsset)Resources.Load(levelFile);
		JsonData json = JsonMapper.ToObject(tx.text);
		
		int rows = (int)json["row"];
		int columns = (int)json["col"];
		
		float gridWidth = (normalScreenWidth - normalBoardWidth*2)/(float)columns;
		float bunScale = gridWidth/(normalBunWidth);

		GameSizeItem levelSize  = new GameSizeItem(columns,rows,gridWidth,bunScale,5);

		LoadingController.gameSize = levelSize;

		// The size must be set before BeginNewGame and before the table is shown and started.
		BunTableController.Instance.SetGameTableSize(levelSize);	//生成棋盘
		UserDataController.Instance.BeginNewGame();
		
		BunTableController.Instance.ShowGameTable();
		BunTableController.Instance.StartGameTable();

		// Per-level counters are reset here because they live in static fields that outlast scene
		// reloads.
		LoadingController.stepBuyCount = Const.BUY_STEP_COUNT;
		LoadingController.runningBunCount = 0;
		LoadingController.curRowIndex = 0;
		gameOver=true;

		// Boards taller than Const.SCREEN_ROWS_COUNT start scrolled. bunHeight is the y distance
		// between the buns at (0,0) and (0,1), and the table moves by that distance times the
		// extra rows; seven extra rows means seven row heights. The status becomes Moving while it
		// scrolls.
		if(levelSize.rows > Const.SCREEN_ROWS_COUNT)
		{
			GameObject go = GameObject.Find("BunTable");
			Vector3 goPos = go.transform.position;

            GridCell firstCell = BunTableController.Instance.GetGridCellByXY(0, 0);
			GridCell secondCell = BunTableController.Instance.GetGridCellByXY(0, 1);
			LoadingController.bunHeight = secondCell.Bun.transform.position.y - firstCell.Bun.transform.position.y;
			float off = LoadingController.bunHeight * (levelSize.rows - Const.SCREEN_ROWS_COUNT);
			
			Vector3 tarPos = new Vector3(goPos.x,goPos.y - off,goPos.z ); //未来目标位置
			
			LoadingController.gameStatus.playStatus = PlayStatus.Moving;
			LoadingController.curRowIndex = levelSize.rows - Const.SCREEN_ROWS_COUNT;
			//一帧移动一个，全部移动需要行数*一帧的时间
			BunTableController.Instance.MoveToPosition(go, tarPos, Const.SCREEN_ROWS_COUNT * Const.TimeByMoveToScreenPerRow, 3f );
		}

		// Called after the board is started and any scroll has begun.
		BunTableController.Instance.SetTempTools();

		SetEnableMenuButton(true);
	}

	//结束游戏
	private void SaveAndQuitGameWithPlaying()
	{
		// Saves stars and goes to LevelMain without clearing the temporary tools.
		LevelsStore levelsStore = new LevelsStore();
		levelsStore.SaveGameStar();
		
		iTween.Stop();

		Application.LoadLevel("LevelMain");
	}

	/// <summary>
	/// Stops tweens before the scene changes, then saves stars, clears temporary tools and loads
	/// Levels.
	/// </summary>
	private void SaveAndQuitGame()
	{
		iTween.Stop();

		LevelsStore levelsStore = new LevelsStore();
		levelsStore.SaveGameStar();
		dbo.ClearTempTools();
		
		Application.LoadLevel("Levels");
	}
	
	//直接进入下一级
	public void OnStageClearHided()
	{
		// Sets Next before reloading this scene, so that the EnterGameNextLevel called from Start
		// moves on one level.
		StartCoroutine(setShadeBackGround());

		LevelsStore levelsStore = new LevelsStore();
		levelsStore.SaveGameStar();
		dbo.ClearTempTools();

		LoadingController.gameStatus.playStatus = PlayStatus.Next;
		Application.LoadLevel("EasyClixClassic");
	}
	
	/// <summary>
	/// Sets the game_tips preference to "false" after leaving the stage.
	/// </summary>
	private void SaveAndQuitGameStageClear()
	{
		SaveAndQuitGame();
		StartCoroutine(setShadeBackGround());
		PlayerPrefs.SetString("game_tips","false");
	}
	
	private void QuitGame()
	{
		StartCoroutine(setShadeBackGround());
		LevelsStore levelsStore = new LevelsStore();
		levelsStore.SaveGameStar();

		// Retry is not Next, so after the reload EnterGameNextLevel loads the same level again.
		LoadingController.gameStatus.playStatus = PlayStatus.Retry;
		dbo.ClearTempTools();
		iTween.Stop();
		Application.LoadLevel("EasyClixClassic");

		StartCoroutine(setShadeBackGround());
		PlayerPrefs.SetString("game_tips","false");
	}
	
	/// <summary>
	/// Hides the shade after 0.2 s; Update then resets shadeAlpha so the next show fades in again.
	/// </summary>
	public IEnumerator setShadeBackGround()
	{
		yield return new WaitForSeconds(0.2f);
		shadeBackGround.enabled = false;
	}
	
	void OnApplicationPause(bool pause)
	{
	}
	
	public void ButtonQuitApp()
	{
	}

	/// <summary>
	/// Reaches the running Android activity through UnityPlayer.currentActivity and calls its
	/// method by name, so it works only in an Android player. Every bridge method below does the
	/// same.
	/// </summary>
	public void showTableScreen()
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject CurrentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		CurrentActivity.Call("showTableScreen",string.Empty);

	}
	
	public void UploadTotalScore(string score)
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject CurrentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		// The method name comes from Const; the score is passed as the stored string.
		CurrentActivity.Call(Const.ANDROID_CALL_GOOGLE_PLUS_TotalScore,score);
	}
	
	public void UploadTotalTopScore(string score)
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject CurrentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		CurrentActivity.Call(Const.ANDROID_CALL_GOOGLE_PLUS_TotalHighScore,score);
	}
	
	public void getPurchase(string name)
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject CurrentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		CurrentActivity.Call("initPurchase2",string.Empty);
	}
	
	/// <summary>
	/// The name argument is the activity method to call, such as payModeGame1.
	/// </summary>
	public void getIntegral(string name)
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject CurrentActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		CurrentActivity.Call(name,string.Empty);
	}
	
	/// <summary>
	/// Differs from getIntegral only in the case of its name. The argument must parse as an int,
	/// and it is added to the coin total stored in PlayerPrefs. Both purchase panels are moved away
	/// at z 830, and the status becomes Buying.
	/// </summary>
	public void GetIntegral(string integral)
	{
		StartCoroutine(setShadeBackGround());
		PlayerPrefs.SetInt(CoinDbo.KEY_TOTAL_COIN, PlayerPrefs.GetInt(CoinDbo.KEY_TOTAL_COIN,0) + int.Parse(integral));
		Animation ani = panelBuyCoins.GetComponent<Animation>(); 
		panelBuyCoins.transform.localPosition = new Vector3(0f,2500f,830);
		isBuyStep = true;
		panelStepTip.transform.localPosition = new Vector3(0f,2500f,830);
		LoadingController.gameStatus.playStatus = PlayStatus.Buying;
	}

}
