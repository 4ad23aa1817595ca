/*
 * Scene-wide bar that pops floating score labels from a pool, plays a two-stage combo banner
 * between two bun positions, and pushes counts into child icons named "BunIcon_" plus an index.
 * Screen positions are converted into world points through the UI camera of the parent's UIAnchor,
 * fetched on first use. Each score label punches, fades and rises, and is removed after its tweens
 * end, at which point UserDataController refreshes the score info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BunLabelBarController : MonoBehaviour 
{
	/// <summary>
	/// Null until the first instance runs Awake.
	/// </summary>
	public static BunLabelBarController Instance
	{
		get
		{
			return instance;
		}
	}
 
	public GameObject labelFontWithScore;
	public GameObject guidTipPrefab;
	public GameObject fingerPrefab;
	public GameObject comboTip;
	
	protected GameObjectPool poolLabelScore = null;
	
	public int iconWidth = 66;
	public float iconScale = 0.24f;
	public float bottomPos = 340.0f;
	public int iconCount = 6;
	private Transform 	barFrame = null;
	private UIAnchor myAnchor;


	
	private static BunLabelBarController instance = null;
	// Use this for initialization
	void Awake()
	{
		// A second instance removes only this component, not its GameObject, and returns before
		// building a pool.
		if (instance != null && instance != this)
		{
			Destroy (this);
			return;
		}
		instance = this;
		
		poolLabelScore = new GameObjectPool(labelFontWithScore, 32u, null, true);
	}
	
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public int GetIconNumberByIndex(int idx)
	{
		return 0;

	}

	public GameObject GetIconLabelGameObjectWithIndex(int idx)
	{
		return this.gameObject.transform.Find("BunIcon_" + idx).gameObject;
	}

	/// <summary>
	/// pos is read as a screen point: it is turned into a UI-camera world point at depth 831 and
	/// offset by 89 and 46 before use as the local position.
	/// </summary>
	public void AddScoreLabel(Vector3 pos, int score, int comboCount, bool isDoubled)
	{
		GameObject go = poolLabelScore.Spawn(pos, Quaternion.identity);
		
		// A null spawn drops the label without any display.
		if(null == go)
			return;
		if(null==myAnchor)
		{
			myAnchor=this.gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		Vector3 UI_pos=myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(pos.x,pos.y,831f));
		go.transform.parent = this.gameObject.transform;
		go.transform.localPosition = new Vector3( UI_pos.x + 89f, 
		                                         UI_pos.y + 46f,
		                                         this.gameObject.transform.position.z);
		go.transform.localRotation = Quaternion.identity;
		go.gameObject.transform.localScale = new Vector3(25f, 25f, 1);
		UILabel label = go.GetComponent<UILabel>();

		// Halving uses integer division, so a doubled score of 41 shows "+20X2".
		if(isDoubled)
		{
			// In the doubled case a score of 40 shows "+20X2".
			label.text = "+" + (score/2) + "X2";
		}
		else
		{
			label.text = "+" + score;;
		}

		Vector3 orgPos = go.transform.localPosition;
		
		iTweenExtensions.Init(go);
		iTween.Stop(go.gameObject);
		
		// Punch and fade both wait 0.5 s and the fade runs 0.6 s, so removal at 1.3 s (0.5 + 0.6 +
		// 0.2) comes after the label is invisible.
		float delay = 0.5f;
		float duration = 0.6f;

		iTweenExtensions.PunchScale(go, new Vector3(32,32,1), delay, 0f);

		NGUIFadeTween fadeTween = go.GetComponent<NGUIFadeTween>();
  		fadeTween.FadeToTween(0.0f, duration, delay);
		// Removal destroys the object outright instead of returning it to the pool, then refreshes
		// score info.
		StartCoroutine(DestroyLabel(go.gameObject, delay + duration + 0.2f));

		iTweenExtensions.MoveTo(go, new Vector3(go.transform.position.x, go.transform.position.y+0.1f, go.transform.position.z), duration, delay, EaseType.easeInOutSine);
	}

	IEnumerator MoveToLocalPositionDelay(GameObject go, Vector3 v, float delay)
	{
		yield return new WaitForSeconds(delay);
		go.transform.localPosition = v;
	}

	/// <summary>
	/// Both bun points go from world to screen through the game camera, then to UI world at depth
	/// 830; the banner sits at their midpoint, with x taken relative to the grandparent's position.
	/// </summary>
	public void ShowComboTip(Vector3 bunTop, Vector3 bunBottom, string comboNum)
	{
		Vector3 topV, bottomV;
		topV = bunTop;
		bottomV = bunBottom;
		if(null==myAnchor)
		{
			myAnchor=this.gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		bottomV = GameLevelController.Instance.GameCamera.WorldToScreenPoint(bottomV);
		topV = GameLevelController.Instance.GameCamera.WorldToScreenPoint(topV);
		Vector3 topU_V= myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(topV.x,topV.y,830f));
		Vector3 BottomU_V = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(bottomV.x,bottomV.y,830f));
		Vector3 middle_V = (topU_V + BottomU_V)/ 2;

		// comboTip is reparented to the grandparent on each call, so its local position is in that
		// space.
		comboTip.transform.parent = this.gameObject.transform.parent.parent;
		comboTip.transform.localPosition = new Vector3(middle_V.x-this.gameObject.transform.parent.parent.position.x, 
		                                              middle_V.y,
		                                               830f);
		comboTip.transform.localRotation = Quaternion.identity;
		comboTip.gameObject.transform.localScale = new Vector3(38f, 38f, 1);
		comboTip.GetComponent<UILabel>().text = comboNum;
		comboTip.SetActive(true);

		// Shrinking first and then growing in the completion callback chain into HideComboLabel,
		// which hides the banner for the next combo.
		iTween.ScaleTo(comboTip.gameObject,iTween.Hash("scale", new Vector3(13f, 15.5f, 1), 
		                                               "time", 0.333f, 
		                                               "oncomplete", "ShowComboLabelCompleted",
		                                               "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Second stage: grows to 41.6 by 49.6 over 0.555 s before HideComboLabel.
	/// </summary>
	void ShowComboLabelCompleted()
	{
		iTween.ScaleTo(comboTip.gameObject,iTween.Hash("scale", new Vector3(41.6f, 49.6f, 1), 
		                                               "time", 0.555f, 
		                                               "oncomplete", "HideComboLabel",
		                                               "oncompletetarget", this.gameObject));
	}
	
	void HideComboLabel()
	{
		// comboTip is the same object each time, so it is only hidden, not destroyed.
		comboTip.gameObject.SetActive(false);
	}
	
	IEnumerator DestroyLabel(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		DestroyImmediate(go);
		
		UserDataController.Instance.UpdateScoreInfo();
	}
	
/// <summary>
/// Pool-returning counterpart of DestroyLabel: waits, hands the label back to poolLabelScore, then
/// refreshes score info.
/// </summary>
IEnumerator HideOneLabel(GameObject go, float delay)
{
	yield return new WaitForSeconds(delay);
	
	poolLabelScore.Destroy(go);
	
	UserDataController.Instance.UpdateScoreInfo();
}

	public void UpdateAllLableNumber()
	{
		for(int i=0; i<iconCount; i++)
		{
		}
	}

	/// <summary>
	/// Assigning NumberCount runs the icon's blink rules, so setting 1 here starts that icon's
	/// frame blinking.
	/// </summary>
	public void SetLableNumber(int n, int idx)
	{
		GameObject go = this.gameObject.transform.Find("BunIcon_" + idx).gameObject;
		if(go != null)
		{
			BunIconController icon = go.GetComponent<BunIconController>();
			if(icon != null)
			{
				icon.NumberCount = n;
			}
		}
	}
}
