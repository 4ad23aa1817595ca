/*
 * Dialog for buying one of four board tools with coins. OnBuyItemOpen remembers which Button_Add
 * button opened it and shows that tool's price and sprite. BuyItem later uses the same remembered
 * button to pick the matching ShopItemAdd method, so OnBuyItemOpen must run first. Each
 * ShopItemAdd buys one unit through CoinDbo, and Update copies the stored coin total into the
 * label every frame.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BuyItemDialog : MonoBehaviour {
    public UILabel TotalCoin;
    public UILabel Price;
    public UISlicedSprite Item;
    /// <summary>
    /// Set only by OnBuyItemOpen; while it is null, BuyItem does nothing.
    /// </summary>
    private GameObject caller;
    private int currentLevel;
    CoinDbo dbo = new CoinDbo();
    private string ItemName1 = "bomb_move";
    // Use this for initialization
    void Start () {
        currentLevel = LoadingController.gameStatus.currentLevel + 1;
	}
	
	// Update is called once per frame
	void Update () {
        TotalCoin.text = string.Empty + dbo.CoinNum();
    }
    public void OnBuyItemOpen(GameObject go)
    {
        // go must not be null, since its name is logged before the null check below.
        Debug.Log(go.name);
        caller = go;
        // Names other than Button_Add1 to Button_Add4 leave the previous price and sprite showing.
        if(caller!=null)
        {
            if(caller.name.Equals("Button_Add1"))
            {
                Price.text = string.Empty + CoinDbo.PRICE_TOOL_BOMB;
                Item.spriteName = "bomb_move";
            }
            if (caller.name.Equals("Button_Add2"))
            {
                Price.text = string.Empty + CoinDbo.PRICE_TOOL_THUNDER;
                Item.spriteName = "cross_move";
            }
            if (caller.name.Equals("Button_Add3"))
            {
                Price.text = string.Empty + CoinDbo.PRICE_TOOL_BALLOON;
                Item.spriteName = "colour_red";
            }
            if (caller.name.Equals("Button_Add4"))
            {
                Price.text = string.Empty + CoinDbo.PRICE_TOOL_BULLDOZER;
                Item.spriteName = "push_move";
            }

        }
    }
    public void BuyItem()
    {
        // The button names here must match those in OnBuyItemOpen, or the tool bought would differ
        // from the price shown.
        if (caller != null)
        {
            if (caller.name.Equals("Button_Add1"))
            {
                ShopItemAdd1();
            }
            if (caller.name.Equals("Button_Add2"))
            {
               ShopItemAdd2();
            }
            if (caller.name.Equals("Button_Add3"))
            {
                ShopItemAdd3();
            }
            if (caller.name.Equals("Button_Add4"))
            {
               ShopItemAdd4();
            }

        }
    }
    public void ShopItemAdd1()
    {
        // This check mirrors BuyTool, which charges PRICE_TOOL_BOMB itself and changes nothing
        // when coins run short; its result is not used here.
        if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BOMB)
        {
            dbo.BuyTool(CoinDbo.KEY_TOOL_BOMB, 1);

        }
    }
    public void ShopItemAdd2()
    {
        if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_THUNDER)
        {
            dbo.BuyTool(CoinDbo.KEY_TOOL_THUNDER, 1);
        }
    }
    public void ShopItemAdd3()
    {
        if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BALLOON)
        {
            dbo.BuyTool(CoinDbo.KEY_TOOL_BALLOON, 1);
        }
    }
    public void ShopItemAdd4()
    {
        if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BULLDOZER)
        {
            dbo.BuyTool(CoinDbo.KEY_TOOL_BULLDOZER, 1);
        }
    }
    public void MsgGotoShop(GameObject go)
    {
        Debug.Log(">>" + go.name);
    }
}
