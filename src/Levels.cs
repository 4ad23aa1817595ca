/*
 * Drives the level-select screen. On start it reads stars and scores for 120 levels from
 * LevelsStore into two static lists, shows the star total and coin count, and opens on the page
 * holding the last starred level. Six pages of twenty buttons are drawn by setProgressBar and
 * setLevelStar, which must run after curPage changes and after the static lists are filled. Update
 * turns swipes or arrow keys into page changes and turns Escape into a return to the main scene.
 * Tapping an open button loads the game scene with the chosen zero-based level, and the tool
 * buttons move tool icons into and out of three slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Levels : MonoBehaviour {
	public int clickedLevel;
	public int unlockLevel, maxSubLevel;
	public float pageSize = 20;
	/// <summary>
	/// GetPackageResult uses this field. Start declares its own local CoinDbo with the same name,
	/// so coin reads there do not go through this field.
	/// </summary>
	private CoinDbo dbo = new CoinDbo();
	/// <summary>
	/// X positions of the first touch at its Began and Ended phases. Update compares the two to
	/// detect a swipe.
	/// </summary>
	public float touchBeginX, touchEndX;
	/// <summary>
	/// The page shown, kept between 1 and 6; each page holds 20 levels.
	/// </summary>
	public int curPage;
	/// <summary>
	/// Must be assigned in the inspector. GetPackageResult reads its UILabel to show the new coin
	/// total.
	/// </summary>
	public GameObject TotalCoinBar;
	
	void Start () {
		if (Application.platform == RuntimePlatform.Android) showSytatraPackage ();
		
		// The stored flag decides whether the background audio plays; 0 is used when the key was
		// never saved.
		int isMutedBg = PlayerPrefs.GetInt("isMutedBg", 0);
		if (isMutedBg == 1) {
			audio.Play ();
		} else {
			audio.Pause ();
		}
		// Unlock new levels

		starNumbers.Clear();
		// Both static lists are emptied first, so a second visit to this scene does not append
		// another 120 entries. setLevelStar indexes them as 0 to 119.
		scoreNumbers.Clear();
		LevelsStore ls = new LevelsStore ();
		int starTotal = 0;
		unlockLevel = 0;
		// unlockLevel counts the levels that have at least one star. It is not the highest level
		// reached. starTotal adds up the stars, so at most 3 per level.
		for (int i = 0; i < 120; i++) {
			LevelsStore.dataItem item = ls.GetLevelDataItem(i);
			if(item.star > 0) {
				unlockLevel ++;
				starTotal += item.star;
			}

			starNumbers.Add(item.star);
			scoreNumbers.Add(item.score);
		}

		// 360/360
		UILabel labelStar = GameObject.Find ("label_star").GetComponent<UILabel> ();
		// 360 is 120 levels times at most 3 stars.
		labelStar.text = starTotal.ToString () + "/360";

		// 显示茧子
		CoinDbo dbo = new CoinDbo ();
		int CoinNum = dbo.CoinNum ();// 查询茧子数量
		UILabel labelCoinNumber = GameObject.Find ("label_coin_number").GetComponent<UILabel> ();
		labelCoinNumber.text = CoinNum.ToString ();

		// pageSize is a float, so the division is not truncated. 21 starred levels gives 21 / 20 =
		// 1.05, rounded up to page 2; exactly 20 gives page 1.
		curPage = Mathf.CeilToInt(unlockLevel / pageSize);
		// With no starred level the ceiling is 0, so the first page is forced.
		curPage = curPage == 0 ? 1 : curPage;
		// Both draw calls read curPage, so it is set before them.
		setProgressBar ();
		setLevelStar ();
		// save currentLevelPager
		LoadingController.currentLevelPager = curPage;

		// 第1次玩家登陆赠送100颗茧子
		int isFirstCoin = PlayerPrefs.GetInt(Const.FILE_LEVEL_FIRST_COIN, 0);
		// Runs once per device, because the flag is set after the 100 coins are added. The coin
		// label was already written above, so on that first visit it shows the count without the
		// gift.
		if(isFirstCoin == 0){
			dbo.AddCoin(100);
			PlayerPrefs.SetInt(Const.FILE_LEVEL_FIRST_COIN, 1);
		}
	}

	/// <summary>
	/// Star count and best score per level, where index = level number minus 1. Start refills both
	/// lists on each visit.
	/// </summary>
	public static List<int> starNumbers = new List<int>();
	public static List<ulong> scoreNumbers = new List<ulong> ();

	// 分页进度条
	public void setProgressBar(){
		UISprite level_page;
		// Six indicator sprites named level_page1 to level_page6. Only the one matching curPage
		// gets the selected sprite.
		for (int i=1; i<=6; i++)
		{
			string pageName = "level_page"+i.ToString ();
			level_page = GameObject.Find (pageName).GetComponent<UISprite> ();
			if(i == curPage)
				level_page.spriteName = "gate_page_yes";
			else
				level_page.spriteName = "gate_page_no";
		}
	}
	
	// 设置一页的关卡星级
	public void setLevelStar(){
		UIButton level_btn;
		UILabel curLevel;
		UISprite level_bg, star1, star2, star3;
		bool isLock = true;
		int index = 0;
		for (int i=1; i<=20; i++) {
			string btnName = "level_btn_" + i.ToString ();
			// Zero-based level index for button i on this page. On page 2, button 1 gives
			// (2-1)*20+1-1 = 20, which is shown as level 21.
			index = (curPage-1)*20+i-1;
			level_btn = GameObject.Find (btnName).GetComponent<UIButton> ();
			isLock = true;
			if(starNumbers[index] > 0 || scoreNumbers[index] > 0){
				isLock = false;
			}
			// unlockLevel counts starred levels, so with 5 starred levels, index 5 (the button
			// labelled 6) is also opened even though it has no stars or score.
			if(unlockLevel == index){
				isLock = false;
			}
			curLevel = level_btn.GetComponentInChildren<UILabel>();
			level_bg = level_btn.transform.Find("image_level_bg").GetComponent<UISprite>();
			star1 = level_btn.transform.Find("image_star_left").GetComponent<UISprite>();
			star2 = level_btn.transform.Find("image_star_center").GetComponent<UISprite>();
			star3 = level_btn.transform.Find("image_star_right").GetComponent<UISprite>();
			// The gate_level_bg_0 background marks a locked button. MsgGotoPlayGame checks this
			// sprite name to refuse to start a locked level.
			if(isLock){
				level_bg.spriteName = "gate_level_bg_0";
				curLevel.enabled = false;
				star1.enabled = false;
				star2.enabled = false;
				star3.enabled = false;
			}else{
				level_bg.spriteName = "gate_level_bg_3";
				curLevel.enabled = true;
				star1.enabled = true;
				star2.enabled = true;
				star3.enabled = true;
				curLevel.text = ((curPage-1)*20+i).ToString();

				// A star value outside 0 to 3 matches no branch and leaves the star sprites as
				// they were.
				if(starNumbers[index] == 3){	// 三星
					star1.spriteName = "gate_level_star1_yes";
					star2.spriteName = "gate_level_star2_yes";
					star3.spriteName = "gate_level_star3_yes";
				}
				if(starNumbers[index] == 2){	// 二星
					star1.spriteName = "gate_level_star1_yes";
					star2.spriteName = "gate_level_star2_yes";
					star3.spriteName = "gate_level_star3_no";
				}
				if(starNumbers[index] == 1){	// 一星
					star1.spriteName = "gate_level_star1_yes";
					star2.spriteName = "gate_level_star2_no";
					star3.spriteName = "gate_level_star3_no";
				}
				if(starNumbers[index] == 0){	// 零星
					star1.spriteName = "gate_level_star1_no";
					star2.spriteName = "gate_level_star2_no";
					star3.spriteName = "gate_level_star3_no";
				}
			}
		}
	}

	/// <summary>
	/// Moves tool icons in both directions. A tool button named btn_coin... maps to its icon
	/// image_.... If that tool's slot is empty (x2/x3 use slot 1, bomb/cross slot 2, color/push
	/// slot 3), the icon is hidden and copied into the slot. A slot button set_coin... maps to
	/// image_set_...; a filled slot is emptied and its tool icon shown again. A filled slot blocks
	/// the other tool of its pair.
	/// </summary>
	public void MsgGotoToolBuy(GameObject btn) {
		string toolName = string.Empty;
		UISprite sprite = null;
		UISprite image_x2 = GameObject.Find("image_x2").GetComponent<UISprite>();
		UISprite image_x3 = GameObject.Find("image_x3").GetComponent<UISprite>();
		UISprite image_bomb = GameObject.Find("image_bomb").GetComponent<UISprite>();
		UISprite image_cross = GameObject.Find("image_cross").GetComponent<UISprite>();
		UISprite image_color = GameObject.Find("image_color").GetComponent<UISprite>();
		UISprite image_push = GameObject.Find("image_push").GetComponent<UISprite>();
		UISprite image_set_1 = GameObject.Find("image_set_1").GetComponent<UISprite>();
		UISprite image_set_2 = GameObject.Find("image_set_2").GetComponent<UISprite>();
		UISprite image_set_3 = GameObject.Find("image_set_3").GetComponent<UISprite>();
		if (btn.name.StartsWith ("btn")) {
			toolName = btn.name.Replace ("btn_coin", "image");
			sprite = GameObject.Find (toolName).GetComponent<UISprite>();
			string toolSpriteName = sprite.spriteName;
			if(toolName == "image_x2" || toolName == "image_x3"){
				if(!image_set_1.enabled){	// 如果第1个槽位为空
					sprite.enabled = false;
					image_set_1.enabled = true;
					image_set_1.spriteName = toolSpriteName;
				}
			}
			if(toolName == "image_bomb" || toolName == "image_cross"){
				if(!image_set_2.enabled){	// 如果第2个槽位为空
					sprite.enabled = false;
					image_set_2.enabled = true;
					image_set_2.spriteName = toolSpriteName;
				}
			}
			if(toolName == "image_color" || toolName == "image_push"){
				if(!image_set_3.enabled){	// 如果第3个槽位为空
					sprite.enabled = false;
					image_set_3.enabled = true;
					image_set_3.spriteName = toolSpriteName;
				}
			}
		}
		if (btn.name.StartsWith ("set")) {	// btn名称包含"set"
			toolName = btn.name.Replace ("set_coin", "image_set");
			sprite = GameObject.Find (toolName).GetComponent<UISprite>();
			if(sprite.enabled){ // 如果有图标
				if(toolName == "image_set_1"){
					// The slot is recognised by the sprite name it copied from the tool icon.
					// These names must match the icons' sprite names, or the slot cannot be
					// cleared.
					if(sprite.spriteName == "score_2"){
						image_x2.enabled = true;
						sprite.enabled = false;
					}
					if(sprite.spriteName == "step_3"){
						image_x3.enabled = true;
						sprite.enabled = false;
					}
				}
				if(toolName == "image_set_2"){
					if(sprite.spriteName == "bomb_move"){
						image_bomb.enabled = true;
						sprite.enabled = false;
					}
					if(sprite.spriteName == "cross_move"){
						image_cross.enabled = true;
						sprite.enabled = false;
					}
				}
				if(toolName == "image_set_3"){
					if(sprite.spriteName == "colour_red"){
						image_color.enabled = true;
						sprite.enabled = false;
					}
					if(sprite.spriteName == "push_move"){
						image_push.enabled = true;
						sprite.enabled = false;
					}
				}
			}
		}
	}
	
	public void MsgGotoShop( GameObject btn) {
		Debug.Log("btnName:" + btn.transform.name);
	}


	/// <summary>
	/// The button whose name, level_btn_N, selects the level. It must be assigned before
	/// MsgGotoPlayGame runs.
	/// </summary>
	public GameObject goBtn;
	public void MsgGotoPlayGame() {
		Debug.Log ("curLevel:" + goBtn.name);
		string strLevel = goBtn.name.Replace ("level_btn_",string.Empty);
		// Button names are 1-based, so level_btn_1 gives index 0.
		int curLevel = NgConvert.ToInt(strLevel, 0) - 1;
		Debug.Log ("curLevel:" + curLevel);
		UISprite levelBg = goBtn.transform.Find ("image_level_bg").GetComponent<UISprite> ();
		// Only buttons that setLevelStar drew as unlocked start the game.
		if (levelBg.spriteName != "gate_level_bg_0") {
			StartCoroutine (GotoPlayGame (curLevel));
		}
	}
	public IEnumerator GotoPlayGame(int index) {
		// Waits 0.1 seconds before switching scenes.
		yield return new WaitForSeconds(0.1F);

		// paramInt receives clickedLevel, not index. The chosen index travels through
		// gameStatus.currentLevel.
		LoadingController.paramInt = this.clickedLevel;
		LoadingController.gameStatus.currentLevel = index;
		Application.LoadLevel ("EasyClixClassic");
	}

	public void MsgGotoMain() {
		StartCoroutine (GotoMain ());
	}
	public IEnumerator GotoMain() {
		yield return new WaitForSeconds (0.1F);
		
		// goto level
		Application.LoadLevel ("LevelMain");
	}
	
	void OnGUI() {
	}
	
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			StartCoroutine (GotoMain ());
		}
		
		// check swipe
		int direction = 0;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {	// if mobile
			if (Input.touchCount > 0) {
				// Only the first touch is tracked. Its begin position stays in the field until the
				// touch ends in a later frame.
				if (Input.touches [0].phase == TouchPhase.Began) {
					touchBeginX = Input.touches [0].position.x;
				}
				if (Input.touches [0].phase == TouchPhase.Ended) {
					touchEndX = Input.touches [0].position.x;
					// A movement of 30 pixels or less counts as a tap, not a swipe. Moving left
					// (begin greater than end) advances one page, and moving right goes back one.
					if (Mathf.Abs (touchBeginX - touchEndX) > 30) {
						if (touchBeginX > touchEndX) {
							direction = 1;
						} else {
							direction = -1;
						}
					}
				}
			}
		} else {	// if PC
			if (Input.GetKeyDown (KeyCode.RightArrow)) {	// 右
				direction = 1;
			}
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {	// 左
				direction = -1;
			}
		}
		
		if (direction != 0) {
			curPage += direction;
			// Clamped to pages 1 to 6, which keeps setLevelStar within the 120 list entries: page
			// 6 reaches index 119.
			if (curPage <= 0){
				curPage = 1;
			}
			if (curPage > 6) {
				curPage = 6;
			}
			// save currentLevelPager
			LoadingController.currentLevelPager = curPage;
			setProgressBar ();
			setLevelStar ();
		}
	}

	/// <summary>
	/// Calls the showSytatraPackage method on the current Android activity, passing the string
	/// LevelsScript. Start calls this only on Android.
	/// </summary>
	public void showSytatraPackage(){
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		activity.Call("showSytatraPackage", "LevelsScript");  
	}
	// call back methor
	public void GetPackageResult(string tools){
		Debug.Log (tools);
		// Expects at least five comma-separated integers: fields 0 to 3 are the bomb, thunder,
		// balloon and bulldozer counts, and field 4 is coins. Coins are added and shown first, so
		// a non-numeric or missing tool field throws after the coins are already added.
		string[] strTools = tools.Split(',');
		UILabel coinUILabel = TotalCoinBar.GetComponent<UILabel> ();
		dbo.AddCoin(int.Parse(strTools[4]));
		coinUILabel.text = dbo.CoinNum ().ToString ();
		dbo.AddTool (CoinDbo.KEY_TOOL_BOMB, int.Parse (strTools [0]));
		dbo.AddTool (CoinDbo.KEY_TOOL_THUNDER, int.Parse (strTools [1]));
		dbo.AddTool (CoinDbo.KEY_TOOL_BALLOON, int.Parse (strTools [2]));
		dbo.AddTool (CoinDbo.KEY_TOOL_BULLDOZER, int.Parse (strTools [3]));
	}
}
