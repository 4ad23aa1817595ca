/*
 * Opens a shop dialog for a tapped level button, lets the player toggle paid tools against a local
 * coin balance, then records the chosen tools and loads the level. MsgGotoShop must run first: it
 * loads currentCoin from the coin store and works out currentLevel. Each OnBuy method uses its
 * sprite's enabled flag as the "selected" mark, so toggles only change currentCoin and the label.
 * MsgGotoPlayGame later reads those flags, calls BuyTool once per selected tool, and starts the
 * scene change through GotoPlayGame.
 */
using UnityEngine;
using System.Collections;

public class DialogShop : MonoBehaviour {
		
	CoinDbo dbo = new CoinDbo();
    public UISlicedSprite spScore;
	public UISlicedSprite spStep;
	public UISlicedSprite spCross;
	public UISlicedSprite spColor;
	public UISlicedSprite spPush;
	public GameObject panelShop;
	public GameObject panelBuyCoins;
	public GameObject panelBuyBomb;
    public UILabel TotalCoin;
    public int clickedLevel = 0;
    public UISprite shadeBackGround;
    private int currentCoin;
	private GameObject goBtn;
	int currentLevel = 1;
	
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		spScore.enabled = false;
		spStep.enabled = false;
		spCross.enabled = false;
		spColor.enabled = false;
		spPush.enabled = false;
	}

    // Update is called once per frame
    void Update()
    {
        Debug.Log(4444444444444L);
	}
	
	// 购买积分
	public void OnBuyScore()
	{
		// A second tap on a selected tool refunds its price. With 100 coins and a price of 30, the
		// first tap leaves 70 and the second restores 100.
		if(spScore.enabled)
		{
			spScore.enabled = false;
			currentCoin =currentCoin+CoinDbo.PRICE_TOOL_DOUBLE_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}
		else if(currentCoin>=CoinDbo.PRICE_TOOL_DOUBLE_TEMP)
		{
			spScore.enabled = true;
			currentCoin = currentCoin-CoinDbo.PRICE_TOOL_DOUBLE_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}else{	
			// The balance is too low, so the shop panel is moved and the "ShowDialogBuycoins"
			// animation plays on panelBuyBomb's Animation.
			panelShop.transform.localPosition = new Vector3(0,2500,831);
			Animation ani = panelBuyBomb.GetComponent<Animation>();
			ani.Play("ShowDialogBuycoins");
		}
	}
	
	//购买+3步
	public void OnBuyStep()
	{
		if(spStep.enabled)
		{
			spStep.enabled = false;
			currentCoin =currentCoin+CoinDbo.PRICE_TOOL_STEP_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}
		else if(currentCoin>=CoinDbo.PRICE_TOOL_STEP_TEMP)
		{
			spStep.enabled = true;
			currentCoin = currentCoin-CoinDbo.PRICE_TOOL_STEP_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}else{
			panelShop.transform.localPosition = new Vector3(0,2500,831);
			Animation ani = panelBuyBomb.GetComponent<Animation>();
			ani.Play("ShowDialogBuycoins");
		}
	}
	//大爆炸
	public void OnBuyBomb()
	{
		
	}
	
	//颜色炸弹
	public void OnBuyColor()
	{
		if(spColor.enabled)
		{
			spColor.enabled = false;
			currentCoin =currentCoin+CoinDbo.PRICE_TOOL_BALLOON_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}
		else if(currentCoin>=CoinDbo.PRICE_TOOL_BALLOON_TEMP)
		{
			spColor.enabled = true;
			currentCoin = currentCoin-CoinDbo.PRICE_TOOL_BALLOON_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}else{

		}
	}
	
	//十字
	public void OnBuyCross()
	{
		if(spCross.enabled)
		{
			spCross.enabled = false;
			currentCoin =currentCoin+CoinDbo.PRICE_TOOL_THUNDER_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}
		else if(currentCoin>=CoinDbo.PRICE_TOOL_THUNDER_TEMP)
		{
			spCross.enabled = true;
			currentCoin = currentCoin-CoinDbo.PRICE_TOOL_THUNDER_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}else{

		}		
	}
	//向上推
	public void OnBuyPush()
	{
		if(spPush.enabled)
		{
			spPush.enabled = false;
			currentCoin =currentCoin+CoinDbo.PRICE_TOOL_BULLDOZER_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}
		else if(currentCoin>=CoinDbo.PRICE_TOOL_BULLDOZER_TEMP)
		{
			spPush.enabled = true;
			currentCoin = currentCoin-CoinDbo.PRICE_TOOL_BULLDOZER_TEMP;
			TotalCoin.text = currentCoin.ToString();
		}else{

		}
	}
	
	//点击关卡弹出模态窗口
	public void MsgGotoShop(GameObject btn)
	{
        // The shade is enabled before the check below, so it also turns on when the method returns
        // early.
        shadeBackGround.enabled = true;
		UISprite level_lock =btn.transform.FindChild("image_level_bg").GetComponent<UISprite>();
		// A button whose background sprite is "gate_level_bg_0" opens nothing.
		if(level_lock.spriteName=="gate_level_bg_0")
		{
			return;
		}
		Animation ani = panelShop.GetComponent<Animation>();
		ani.Play("ShowDialogs");
		goBtn = btn;
		// The working balance is reloaded from the store on every opening, and purchases only
		// change this copy.
		currentCoin = dbo.CoinNum();
		TotalCoin.text = dbo.CoinNum().ToString();
        // Index example: "level_btn_5" on pager 2 gives 5 - 1 = 4, then 4 + (2 - 1) * 20 = 24, a
        // zero-based index over pages of 20 levels.
        string strLevel = goBtn.name.Replace("level_btn_", string.Empty);
        currentLevel = NgConvert.ToInt(strLevel, 0) - 1;
        currentLevel = currentLevel + (LoadingController.currentLevelPager - 1) * 20;
	}
	
	/// <summary>
	/// Each selected tool is recorded with one BuyTool call of count 1 before the scene change
	/// starts.
	/// </summary>
	public void MsgGotoPlayGame()
	{
		//使用了金币购买的道具
		if(spScore.enabled)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_DOUBLE_TEMP, 1);
		}
		if(spStep.enabled)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_STEP_TEMP, 1);
		}
		if(spColor.enabled)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_BALLOON_TEMP, 1);
		}
		if(spCross.enabled)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_THUNDER_TEMP, 1);
		}
		if(spPush.enabled)
		{
			dbo.BuyTool(CoinDbo.KEY_TOOL_BULLDOZER_TEMP, 1);
		}
		
		StartCoroutine(GotoPlayGame(currentLevel));
	}
	
	public IEnumerator GotoPlayGame( int index )
    {
		yield return new WaitForSeconds(0.1f);
        // paramInt gets clickedLevel, which this class never assigns, while the index computed in
        // MsgGotoShop goes to gameStatus.currentLevel. The "Loading" scene is loaded with
        // targetSceneName already set.
        LoadingController.paramInt = this.clickedLevel;
        LoadingController.gameStatus.currentLevel = index;
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
	}
}
