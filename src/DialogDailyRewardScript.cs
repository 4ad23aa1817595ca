using UnityEngine;

public class DialogDailyRewardScript : MonoBehaviour
{
	CoinDbo dbo = new CoinDbo();

	void Awake()
	{

	}

	// Use this for initialization
	void Start () 
	{
		//积分够所以执行动画展示界面
		int DailyRewardCoin = dbo.DailyCoinReward();
		// The dialog shows only when there is a positive reward to display.
		if (DailyRewardCoin>0)
		{
			gameObject.GetComponent<Animation>().Play("ShowDialogs");
			gameObject.transform.Find("CoinNumber").GetComponent<UILabel>().text = ""+DailyRewardCoin;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
