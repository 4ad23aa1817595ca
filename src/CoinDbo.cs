/*
 * Keeps the player's coins, tool counts and daily login state in PlayerPrefs, so every instance
 * reads and writes the same stored values and nothing is cached in fields. Each tool has a
 * permanent key and a temp key, each with its own price. EffectSet and EffectSetTemp tie those
 * keys to BunEffect values and drive the listing and clearing of tools. Buying goes through
 * BuyTool, which charges with ConsumeCoin and then credits with AddTool. DailyCoinReward and
 * ComboDays both read and rewrite the same last-day and combo-day keys, so whichever runs first on
 * a new day decides what the other sees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 金币读写
/// </summary>
public class CoinDbo  {

	public static string KEY_TOTAL_COIN = "total_coin_key_s";
    private string KEY_LAST_USE_DAY = "last_day";
    private string KEY_COMBO_DAYS = "combo_day";
    public static string KEY_TOOL_DOUBLE = "num_double_buy";
    public static string KEY_TOOL_STEP = "num_step_buy";
    public static string KEY_TOOL_BOMB = "num_bomb_buy";
    public static string KEY_TOOL_THUNDER = "num_thunder_buy";
    public static string KEY_TOOL_BALLOON = "num_balloon_buy";
    public static string KEY_TOOL_BULLDOZER = "num_bulldozer_buy";

    public static string KEY_TOOL_DOUBLE_TEMP = "num_double_temp";
    public static string KEY_TOOL_STEP_TEMP = "num_step_temp";
    public static string KEY_TOOL_BOMB_TEMP = "num_bomb_temp";
    public static string KEY_TOOL_THUNDER_TEMP = "num_thunder_temp";
    public static string KEY_TOOL_BALLOON_TEMP = "num_balloon_temp";
    public static string KEY_TOOL_BULLDOZER_TEMP = "num_bulldozer_temp";
    /// <summary>
    /// Prices charged by BuyTool when a _TEMP key is bought; each equals the price of the matching
    /// permanent tool below.
    /// </summary>
    public static int PRICE_TOOL_DOUBLE_TEMP = 100;
    public static int PRICE_TOOL_STEP_TEMP = 200;
    public static int PRICE_TOOL_BOMB_TEMP = 100;
    public static int PRICE_TOOL_THUNDER_TEMP = 200;
    public static int PRICE_TOOL_BALLOON_TEMP = 300;
    public static int PRICE_TOOL_BULLDOZER_TEMP = 400;
    public static int PRICE_TOOL_DOUBLE = 100;
    public static int PRICE_TOOL_STEP = 200;
    public static int PRICE_TOOL_BOMB = 100;
    public static int PRICE_TOOL_THUNDER = 200;
    public static int PRICE_TOOL_BALLOON = 300;
    public static int PRICE_TOOL_BULLDOZER = 400;
    public static string PRICE_BOMB_NUM = "bomb_number";
    public static string PRICE_CROSS_NUM = "cross_number";
    public static string PRICE_COLOUR_NUM = "colour_number";
    public static string PRICE_BULLDOZER_NUM  = "bulldozer_number";
    
    /// <summary>
    /// Maps each permanent tool key to the effect it grants; GetTool walks it to build the list of
    /// held tools.
    /// </summary>
    public static Dictionary<string, BunEffect> EffectSet = new Dictionary<string, BunEffect>(){ 
	  		{ KEY_TOOL_DOUBLE, BunEffect.Score },
	       	{ KEY_TOOL_STEP, BunEffect.Step },
	        { KEY_TOOL_BOMB, BunEffect.Bomb },
    	    { KEY_TOOL_THUNDER, BunEffect.Cross },
		    { KEY_TOOL_BALLOON, BunEffect.Colour },
	    	{ KEY_TOOL_BULLDOZER, BunEffect.Push }
	    };
    /// <summary>
    /// Same mapping for the temp keys, walked by GetTempTool and ClearTempTools.
    /// </summary>
    public static Dictionary<string, BunEffect> EffectSetTemp = new Dictionary<string, BunEffect>(){ 
	  		{ KEY_TOOL_DOUBLE_TEMP, BunEffect.Score },
	       	{ KEY_TOOL_STEP_TEMP, BunEffect.Step },
	        { KEY_TOOL_BOMB_TEMP, BunEffect.Bomb },
    	    { KEY_TOOL_THUNDER_TEMP, BunEffect.Cross },
		    { KEY_TOOL_BALLOON_TEMP, BunEffect.Colour },
	    	{ KEY_TOOL_BULLDOZER_TEMP, BunEffect.Push }
	    };

    //得到道具数量
	public int GetToolNumByName(string toolName) {
		// Missing keys read as 0, so a tool never bought or added counts as none.
		return PlayerPrefs.GetInt(toolName, 0);
	}
	/// <summary>
	/// Sets every temp key to 0 and leaves permanent counts and coins untouched.
	/// </summary>
	public void ClearTempTools() {
		foreach(var item in EffectSetTemp) {
			PlayerPrefs.SetInt(item.Key, 0);
		}
	}
	/// <summary>
	/// 得到临时道具
	/// </summary>
	/// <returns></returns>
    public ArrayList GetTempTool() {
		ArrayList list = new ArrayList();
		foreach(var item in EffectSetTemp) {
			int toolNum = PlayerPrefs.GetInt(item.Key, 0);
			// Only keys with a positive count yield an EffectTool, which carries the key and
			// effect but not the count.
			if(toolNum > 0) {
				EffectTool et = new EffectTool();
				et.toolName = item.Key;
				et.Effect = item.Value;
				list.Add(et);
			}
		}
		return list;
    }
    /// <summary>
    /// 得到启用道具列表
    /// </summary>
    /// <returns></returns>
    public ArrayList GetTool()
    {
        // Same walk as GetTempTool over EffectSet; an empty list means no permanent tool is held.
        ArrayList list = new ArrayList();
        foreach (var item in EffectSet)
        {
            int toolNum = PlayerPrefs.GetInt(item.Key, 0);
            if (toolNum > 0)
            {
                EffectTool et = new EffectTool();
                et.toolName = item.Key;
                et.Effect = item.Value;
                list.Add(et);
            }
        }
        return list;
    }

    /// <summary>
    /// 增加金币数量
    /// </summary>
    /// <param name="coins"></param>
    public void AddCoin(int coins)
    {
        int sumCoin = PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
        // The new total is written only when this check passes; otherwise the call returns
        // silently and the stored total stays as it was.
        if (sumCoin + coins < int.MaxValue)
        {
            PlayerPrefs.SetInt(KEY_TOTAL_COIN, sumCoin  + coins);
        } 
    }
    /// <summary>
    /// 消耗金币
    /// </summary>
    /// <param name="coins"></param>
    /// <returns></returns>
    public bool ConsumeCoin(int coins) {
        int sumCoin = PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
        // Nothing is stored when the balance is short; e.g. 150 coins and a cost of 100 leave 50
        // and return true, while a cost of 200 returns false and keeps 150.
        if(sumCoin >= coins) {
            sumCoin = sumCoin - coins;
            PlayerPrefs.SetInt(KEY_TOTAL_COIN, sumCoin);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 得到金币总额
    /// </summary>
    /// <returns></returns>
    public int CoinNum() {
        return PlayerPrefs.GetInt(KEY_TOTAL_COIN,0);
    }
    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="toolName"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool BuyTool(string toolName, int num) {
		// Each branch tests the name first, so && keeps ConsumeCoin from charging for any other
		// key. The price is charged once per call whatever num is: BuyTool(KEY_TOOL_BOMB, 3) with
		// 250 coins leaves 150 coins and adds 3 bombs.
		if(toolName.Equals(KEY_TOOL_DOUBLE) && ConsumeCoin(PRICE_TOOL_DOUBLE) ) {
				AddTool(toolName, num);
				return true;
		}
        if (toolName.Equals(KEY_TOOL_STEP) && ConsumeCoin(PRICE_TOOL_STEP))
        {
				AddTool(toolName, num);
				return true;
        }
		if(toolName.Equals(KEY_TOOL_BOMB) && ConsumeCoin(PRICE_TOOL_BOMB)) {
				AddTool(toolName, num);
				return true;
		}
        if (toolName.Equals(KEY_TOOL_THUNDER) && ConsumeCoin(PRICE_TOOL_THUNDER))
        {
				AddTool(toolName, num);
				return true;
        }	
        if (toolName.Equals(KEY_TOOL_BALLOON) && ConsumeCoin(PRICE_TOOL_BALLOON))
        {
				AddTool(toolName, num);
				return true;
        }	
         
        if (toolName.Equals(KEY_TOOL_BULLDOZER) && ConsumeCoin(PRICE_TOOL_BULLDOZER))
        {
				AddTool(toolName, num);
				return true;
        }
		//购买临时道具
		if(toolName.Equals(KEY_TOOL_DOUBLE_TEMP) && ConsumeCoin(PRICE_TOOL_DOUBLE_TEMP) ) {
				AddTool(toolName, num);
				return true;
		}
        if (toolName.Equals(KEY_TOOL_STEP_TEMP) && ConsumeCoin(PRICE_TOOL_STEP_TEMP))
        {
				AddTool(toolName, num);
				return true;
        }
		if(toolName.Equals(KEY_TOOL_BOMB_TEMP) && ConsumeCoin(PRICE_TOOL_BOMB_TEMP)) {
				AddTool(toolName, num);
				return true;
		}
        if (toolName.Equals(KEY_TOOL_THUNDER_TEMP) && ConsumeCoin(PRICE_TOOL_THUNDER_TEMP))
        {
				AddTool(toolName, num);
				return true;
        }	
        if (toolName.Equals(KEY_TOOL_BALLOON_TEMP) && ConsumeCoin(PRICE_TOOL_BALLOON_TEMP))
        {
				AddTool(toolName, num);
				return true;
        }	
        if (toolName.Equals(KEY_TOOL_BULLDOZER_TEMP) && ConsumeCoin(PRICE_TOOL_BULLDOZER_TEMP))
        {
				AddTool(toolName, num);
				return true;
        }
        // Reached for an unknown name or when ConsumeCoin refused; no coins or tools change in
        // either case.
        return false;
    }
    /// <summary>
    /// 消费一个道具
    /// </summary>
    /// <param name="toolName"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool ConsumeTool(string toolName, int num) {
		// Missing keys read as 0, so any positive num fails for a tool never held; e.g. 2 held and
		// num 1 leaves 1 and returns true.
		int toolNum = PlayerPrefs.GetInt(toolName,0);
		if(toolNum >= num) {
			toolNum = toolNum - num;
			PlayerPrefs.SetInt(toolName, toolNum);
			return true;
		}
		return false;
    }
    /// <summary>
    /// 每日奖励
    /// </summary>
    /// <returns></returns>
    public int DailyCoinReward() {
        // The last day is stored as DateTime.Now's default string and read back with
        // DateTime.Parse. Only calendar dates are compared, so 23:59 and 00:01 the next morning
        // count as one day apart.
        string lastUseDay = PlayerPrefs.GetString(KEY_LAST_USE_DAY, string.Empty);
        if (!lastUseDay.Equals(string.Empty))
        {
            DateTime olddate = DateTime.Parse(lastUseDay);
            DateTime nowdate = DateTime.Now;
            TimeSpan diff = nowdate.Date.Subtract(olddate.Date);
            int diffNum = diff.Days;
            if (diffNum == 0){
                return -1; //今天已经领取该奖励
            }
            else if (diffNum == 1){
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
                int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
                int oldCoin = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
                int addCoinNum = 0;
                // Rounds comboDays / 5 up: 3 gives 3/5+1 = 1, so 10 coins; 5 gives 1, so 10 coins;
                // 6 gives 2, so 20 coins; 0 gives 0, so no coins.
                if (comboDays % 5 == 0)
                {
                    addCoinNum = comboDays / 5;
                }
                else {
                    addCoinNum = comboDays / 5 + 1;
                }
                if (oldCoin + addCoinNum * 10 < int.MaxValue)
                {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, oldCoin + addCoinNum * 10);
                    AddCoin(addCoinNum * 10);
                }
                // This write replaces the one above, so the combo key ends as comboDays + 1
                // whenever both checks pass.
                if (comboDays + 1 < int.MaxValue)
                {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, comboDays + 1);
                }

                return addCoinNum * 10;
            }
            else if (diffNum > 1) {
                // A gap of two or more days restarts the streak at 1 and pays a flat 10 coins.
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
                PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
                AddCoin(10);
                return 10; //隔天应该重新计算连续的天数，还有当天的奖励，
            }
        }
        else {
            // First run with no stored date: records today, starts the streak at 1 and adds 10
            // coins, but returns -1, the same value as an already-claimed day.
            PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
            PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
            AddCoin(10);
            return -1; // 游戏安装后的第一次领取10金币
        }
        // Reached only when the stored date lies after today, e.g. after the clock was set back;
        // nothing is changed.
        return -1;
    }
    /// <summary>
    /// Shares both keys with DailyCoinReward and also rewrites the last day on a new day, so
    /// calling either one after the other on the same day sees a gap of 0.
    /// </summary>
    public int ComboDays() {
        string lastUseDay = PlayerPrefs.GetString(KEY_LAST_USE_DAY, string.Empty);
        if (!lastUseDay.Equals(string.Empty))
        {
            Debug.Log(lastUseDay);
            DateTime olddate = DateTime.Parse(lastUseDay);
            DateTime nowdate = DateTime.Now;
            TimeSpan diff = nowdate.Date.Subtract(olddate.Date);
            int diffNum = diff.Days;
            Debug.Log("DiFF:" + diffNum);
            if (diffNum == 0){
                return 0;
            }
            else if (diffNum == 1){
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
                int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS,0);
                // E.g. a stored 4 resets the count to 0 and returns 5, so the next consecutive day
                // returns 1; a stored 2 is saved and returned as 3.
                if (comboDays + 1 >= 5)
                {
                    //放最后一次宝箱领取后
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, 0);
                    //把总天数置为0
                    return 5;
                }
                else {
                    PlayerPrefs.SetInt(KEY_COMBO_DAYS, comboDays + 1);
                }

                return comboDays + 1;
            }
            else if (diffNum > 1) {
                PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
                // A gap of two or more days restarts the streak at 1 and returns 1.
                PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
                return 1; //隔天应该重新计算连续的天数，还有当天的奖励，
            }
        }
        else {
            PlayerPrefs.SetString(KEY_LAST_USE_DAY, string.Empty + DateTime.Now);
            PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
            return 1; // 游戏安装后的第一次登录
        }
        // Reached only when the stored date is after today; nothing changes and 1 is returned.
        return 1;
    }



    public void AddTool(string toolName, int num) {
        int oldNum = PlayerPrefs.GetInt(toolName,0);
        // Same guard as AddCoin: the count is written only when this check passes; otherwise the
        // call does nothing.
        if (oldNum + num < int.MaxValue)
        {
            PlayerPrefs.SetInt(toolName, oldNum + num);
        }
    }
}
