/*
 * In-game variant of the coin shop dialog, with the same buy, add-coin and pause flow but its own
 * three pay method names. Every pay request or close also starts a coroutine that turns off the
 * level's shade background 0.2 seconds later. Coins are read and written through a CoinDbo
 * instance, and the BuyCoins methods resume play before the Android call is made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class BuyCoinDialogGame : MonoBehaviour {

    public GameObject panelBuyCoin;
    public GameObject panelBuyItem;
    public GameObject panelBuyBomb;
    public UILabel TotalCoin;
    public UILabel TotalCoinBar;
    public UILabel SopBuyTotalCoin;
    private String INTEGRAL1 = "payModeGame1";
    private String INTEGRAL2 = "payModeGame2";
    private String INTEGRAL3 = "payModeGame3";
    CoinDbo dbo = new CoinDbo();
    // Use this for initialization
    void Start () {
        SopBuyTotalCoin.text = dbo.CoinNum () + "";
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public  void BuyCoins1()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0f, 2500f, 831f);

        getIntegral(INTEGRAL1);
    }
    public void BuyCoins2()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0f, 2500f, 831f);

        getIntegral(INTEGRAL2);
    }
    public void BuyCoins3()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0f, 2500f, 831f);
        panelBuyBomb.transform.localPosition = new Vector3(0f, 2500f, 831f);

        getIntegral(INTEGRAL3);
    }
    public void getIntegral(String name)
    {
        // The coroutine is started before the Android call, so the shade is switched off 0.2 s
        // later whatever that call does.
        StartCoroutine(setShadeBackGround());
        // Requires an Android player; the method named by name runs on the current activity with
        // one empty string argument.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(name,string.Empty);
    }
    /// <summary>
    /// Parses integral with int.Parse, which throws on non-numeric text before any coins are added;
    /// e.g. "500" adds 500 and both labels show the new total.
    /// </summary>
    public void GetIntegral(String integral) {
        //增加金币
        dbo.AddCoin(int.Parse(integral));
        TotalCoin.text = dbo.CoinNum () + "";
        TotalCoinBar.text = dbo.CoinNum () + "";
    }
  
    public void BuyCoinClose()
    {
        StartCoroutine(setShadeBackGround());

        panelBuyCoin.transform.localPosition = new Vector3(0f, 2500f, 831f);
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }
    /// <summary>
    /// Waits 0.2 seconds of scaled time, then disables
    /// GameLevelController.Instance.shadeBackGround, so that instance must exist when the wait
    /// ends.
    /// </summary>
    public IEnumerator setShadeBackGround()
    {
        yield return new WaitForSeconds(0.2f);
        GameLevelController.Instance.shadeBackGround.enabled = false;
    }
    public void OnBuyCoin()
    {
        Animation ani = panelBuyCoin.GetComponent<Animation>();
        LoadingController.gameStatus.playStatus = PlayStatus.Pause;
    }
}
