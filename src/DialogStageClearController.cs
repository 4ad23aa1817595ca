/*
 * Drives a stage-clear dialog that exists once through a static instance. Awake caches the score
 * label, three star sprites and the button group. Each time the object is enabled, it shows the
 * total score, adds 5 coins, sets the star sprites from gameStatus.stars, plays three timed coin
 * sounds and hides the buttons. OnDialogAnimationStop then plays both effect sounds and brings the
 * buttons back after a delay. OnDisable hides them again. Buttons are shown or hidden by moving
 * the group's local position, not by deactivating it.
 */
using UnityEngine;
using System.Collections;

public class DialogStageClearController : MonoBehaviour
{
    private static DialogStageClearController instance = null;
	
	public static DialogStageClearController Instance
	{
		get{ return instance; }
	}
	
	CoinDbo dbo = new CoinDbo();
	
	private UILabel labScore;
	private UILabel labCoins;
	private UISprite firstStar;
	private UISprite secondStar;
	private UISprite thirdStar;
	private GameObject goButtons;
	
	public AudioClip audioClipStageClear;
	public AudioClip audioClipGotScore;
	
	private int intTimeRate;
	
	public float volume = 1.0f;
	public float pitch = 1.0f;
	
	/// <summary>
	/// this.audio is the AudioSource on this GameObject, so one must be attached. PlayOneShot lets
	/// the two effect clips overlap, and volume comes from Start.
	/// </summary>
	public void PlayEffectByGotScore()
	{
        this.audio.PlayOneShot(audioClipGotScore, this.volume);
    }
	public void PlayEffectByStageClear()
	{
        this.audio.PlayOneShot( audioClipStageClear, this.volume );
    }
	
	void Awake()
	{
		// A second instance destroys only this component, not its GameObject, and the first
		// instance stays registered.
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		
		instance = this;
		
		// GameObject.Find searches the whole scene and returns only active objects, so the star
		// sprites and button group must exist and be active when Awake runs. A missing star object
		// fails here, while a missing button group just leaves goButtons null.
		labScore = gameObject.transform.FindChild("StageClear").transform.FindChild("TotalStarNumber").GetComponent<UILabel>();
		firstStar = GameObject.Find("Grade-Left").GetComponent<UISprite>();
		secondStar = GameObject.Find("Grade-Center").GetComponent<UISprite>();
		thirdStar = GameObject.Find("Grade-Right").GetComponent<UISprite>();
		goButtons = GameObject.Find( "Group-StageClear-Buttons" );
	}
	
	void Start()
	{
		// GetInt returns 0 for an absent key, so sound is on unless "isMuted" was saved as
		// nonzero.
		if (PlayerPrefs.GetInt("isMuted") == 0)
		{
			volume = 1.0f;
		}
		else
		{
			volume = 0.0f;
		}
	}
	
	void Update()
	{
	}
	
	void OnDisable()
	{
		SetButtonEnable( false );
	}
	
	void OnEnable()
	{
		// Without a UserDataController instance nothing is set, so no coins are added and the
		// stars keep their old sprites.
		if(UserDataController.Instance == null)
		{
			return;
		}
		labScore.text = LoadingController.gameStatus.totalScore.ToString();
		dbo.AddCoin(5);
		SetGameStar();
		SetButtonEnable( false );
	}
	
	public void SetGameStar()
	{
		// Star counts 0 to 3 light that many sprites from left to right. Any other value leaves
		// the sprites unchanged, but the coin sounds still start.
		switch (LoadingController.gameStatus.stars)
		{
		case 0:
			firstStar.spriteName = "dialog_star_left_no";
			secondStar.spriteName = "dialog_star_center_no";
			thirdStar.spriteName = "dialog_star_right_no";
			break;
		case 1:
			firstStar.spriteName = "dialog_star_left_yes";
			secondStar.spriteName = "dialog_star_center_no";
			thirdStar.spriteName = "dialog_star_right_no";
			break;
		case 2:
			firstStar.spriteName = "dialog_star_left_yes";
			secondStar.spriteName = "dialog_star_center_yes";
			thirdStar.spriteName = "dialog_star_right_no";
			break;
		case 3:
			firstStar.spriteName = "dialog_star_left_yes";
			secondStar.spriteName = "dialog_star_center_yes";
			thirdStar.spriteName = "dialog_star_right_yes";
			break;
		}
		
		StartCoroutine( soundStar() );
	}
	
	private IEnumerator soundStar()
	{
		// The waits are 0.6, 0.7 and 0.8 seconds, so coins sound at 0.6, 1.3 and 2.1 seconds
		// whatever the star count.
		for(int i=1;i<=3;++i)
		{
			yield return new WaitForSeconds(0.5f + (0.1f)*i);
            BunTableController.Instance.PlayCoins();
        }
	}
	
	//播放粒子效果
	private IEnumerator StarEffect()
	{
		if ( LoadingController.gameStatus.stars == 1 )
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab1 = Resources.Load("Star2") as GameObject;
			GameObject efA1 = (GameObject)GameObject.Instantiate(prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive(true);
			
			GameObject prefab2 = Resources.Load("Star") as GameObject;
			GameObject efA2 = (GameObject)GameObject.Instantiate(prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive(true);
		}
		else if ( LoadingController.gameStatus.stars == 2 )
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab1 = Resources.Load("Star2") as GameObject;
			GameObject efA1 = (GameObject)GameObject.Instantiate(prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive(true);
			
			GameObject prefab2 = Resources.Load("Star") as GameObject;
			GameObject efA2 = (GameObject)GameObject.Instantiate(prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive(true);
			
			yield return new WaitForSeconds(0.55f);
			GameObject prefab3 = Resources.Load("Star2") as GameObject;
			GameObject efA3 = (GameObject)GameObject.Instantiate(prefab3);
			efA3.transform.position = secondStar.transform.position;
			efA3.SetActive(true);
			
			GameObject prefab4 = Resources.Load("Star") as GameObject;
			GameObject efA4 = (GameObject)GameObject.Instantiate(prefab4);
			efA4.transform.position = secondStar.transform.position;
			efA4.SetActive(true);
		}
		else if ( LoadingController.gameStatus.stars == 3 )
		{
			yield return new WaitForSeconds(1.55f);
			GameObject prefab1 = Resources.Load("Star2") as GameObject;
			GameObject efA1 = (GameObject)GameObject.Instantiate(prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive(true);
			
			GameObject prefab2 = Resources.Load("Star") as GameObject;
			GameObject efA2 = (GameObject)GameObject.Instantiate(prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive(true);
			
			yield return new WaitForSeconds(0.6f);
			GameObject prefab3 = Resources.Load("Star2") as GameObject;
			GameObject efA3 = (GameObject)GameObject.Instantiate(prefab3);
			efA3.transform.position = secondStar.transform.position;
			efA3.SetActive(true);
			
			GameObject prefab4 = Resources.Load("Star") as GameObject;
			GameObject efA4 = (GameObject)GameObject.Instantiate(prefab4);
			efA4.transform.position = secondStar.transform.position;
			efA4.SetActive(true);
			
			yield return new WaitForSeconds(0.85f);
			GameObject prefab5 = Resources.Load("Star2") as GameObject;
			GameObject efA5 = (GameObject)GameObject.Instantiate(prefab5);
			efA5.transform.position = thirdStar.transform.position;
			efA5.SetActive(true);
			
			GameObject prefab6 = Resources.Load("Star") as GameObject;
			GameObject efA6 = (GameObject)GameObject.Instantiate(prefab6);
			efA6.transform.position = thirdStar.transform.position;
			efA6.SetActive(true);
		}
	}
	
	/// <summary>
	/// With no argument the buttons are shown at local zero. A false argument moves them along z
	/// instead. If goButtons is null, nothing happens.
	/// </summary>
	private void SetButtonEnable( bool isEnabled = true )
	{
		if ( null != goButtons )
		{
			if ( isEnabled == false )
			{
				goButtons.transform.localPosition = new Vector3( 0.0f, 0.0f, -8310 );
			}
			else
			{
				goButtons.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	public void OnDialogAnimationStop()
	{
		StartCoroutine( PreLoadButtonsToShow() );
	}
	
	/// <summary>
	/// Both effect clips start in the same frame, and the buttons appear about 1.23 seconds later.
	/// </summary>
	private IEnumerator PreLoadButtonsToShow()
	{
		float timeWait = 0.4567f;
		float timeAni = 0.2345f;
		PlayEffectByGotScore();
		PlayEffectByStageClear();
        yield return new WaitForSeconds(1.2345f);
		SetButtonEnable();
    }
}
