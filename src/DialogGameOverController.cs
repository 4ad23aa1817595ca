using UnityEngine;

public class DialogGameOverController : MonoBehaviour 
{
	private static DialogGameOverController instance = null;
	
	public static DialogGameOverController Instance
	{
		get{ return instance; }
	}
	
	CoinDbo dbo = new CoinDbo();
	
	public AudioClip audioClip;
	
	public float volume = 1.0f;
	public float pitch = 1.0f;
	
	private Transform transGameOver;
	
	public void PlayGameOverSound()
	{
		NGUITools.PlaySound( audioClip, volume, pitch );
	}
	
	void Awake()
	{
		// Keeps a single instance; a duplicate removes only this script, not its GameObject.
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		
		instance = this;
		transGameOver = gameObject.transform.FindChild( "Group-NormalGameOver" );
	}
	
	void Start()
	{
		// Any nonzero "isMuted" value silences this dialog's sounds.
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
		if ( null != transGameOver )
		{
			// Moves the group off-screen on hide and back to the origin on show.
			transGameOver.localPosition = new Vector3( -5000, 0, 0 );
		}
	}
	
	void OnEnable()
	{
		if(UserDataController.Instance == null)
		{
			return;
		}
		// Each time the dialog is shown, 5 coins are added and the sound plays; Start reads its volume
		// here too, since the first showing comes before Start runs.
		dbo.AddCoin(5);
		Start();
		PlayGameOverSound();

		transGameOver.localPosition = Vector3.zero;
	}
}
