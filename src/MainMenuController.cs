/*
 * Drives the main menu scene. On start it fits the cameras to the screen's aspect ratio, restores
 * the music and sound checkboxes from PlayerPrefs and grants a one-time coin bonus. Other methods
 * show or hide the two button groups around the exit, leaderboard and continue panels. Game modes
 * start by setting static fields on LoadingController and LevelManager before a scene or level is
 * loaded. Requests to the Android side go through calls on UnityPlayer.currentActivity, and
 * messgae and GetPackageResult parse the strings they receive into a counter and into coins and
 * tools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuController : MonoBehaviour {

    public GameObject mainButtonGroup;
    public GameObject miniButtonGropu;

    private static MainMenuController instance = null;
    private SyvolinLocalLeaderboard leaderClassic;
    private SyvolinLocalLeaderboard leaderTimeAttack;
    private SyvolinLocalLeaderboard leaderNightmare;
    public static MainMenuController Instance
    {
        get { return instance; }
    }

    int recomcount;

    private UIWidget mainTitle;
    private UIWidget easyButton;
    private UIWidget normalButton;
    private UIWidget hardButton;
    private UIWidget easyButtonDim;
    private UIWidget normalButtonDim;
    private UIWidget hardButtonDim;

    // Use this for initialization
    void Awake () {
		Application.targetFrameRate = 60;

        Vector3 buttonPlayPosition = this.mainButtonGroup.transform.FindChild("ButtonPlay").gameObject.transform.position;
    }

    void Start()
    {
        // Only this call is gated on Android; it passes the string MainMenuControllerRoot as the
        // single argument of the activity's showDodingPackage method.
        if (Application.platform == RuntimePlatform.Android) showDodingPackage();
        StartCoroutine(FixNGuiDisplayProblem());
        CoinDailyTipDialog();

        // Defaults of 60 degrees and no shift stay for 3:2, 4:3, 5:4 and unknown ratios. For
        // example, a 1280x720 screen falls in the 16:9 case, giving 68.8 degrees and a z shift of
        // -84.
        float fieldOfView = 60f;
        float zOffset = 0f;
        ScreenAspectRatio aspectRatio = SyvolinHelper.GetScreenAspectRatio();
        switch (aspectRatio)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                fieldOfView = 63.25f;
                zOffset = -30.6f;
                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                fieldOfView = 66.5f;
                zOffset = -62f;
                break;
		case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
			fieldOfView = 68.8f;
			zOffset = -84f;
			break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                fieldOfView = 65.4f;
                zOffset = -52f;
                break;
            case ScreenAspectRatio.AR_Unknown:
            	break;
            default:
                break;
        }

        // The camera named Camera-NGUI3D only gets the field of view, and every other camera only
        // gets the z shift. On 4:3 the NGUI camera is still set to 60 degrees and the rest stay
        // where they are.
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name.Equals("Camera-NGUI3D"))
            {
                cam.fieldOfView = fieldOfView;
            }
            else
            {
                Vector3 position = cam.transform.position;
                cam.transform.position = new Vector3(position.x, position.y, position.z + zOffset);
            }
        }

        // The install call is skipped whenever the native side reports a banner already present.
        if (!XCodeFunctionCaller.SyvolinMe_IsAdInstalled())
        {
            XCodeFunctionCaller.SyvolinMe_InstallAdBanner();
        }

        GameObject music = GameObject.Find("Checkbox-Music");
        if (null != music)
        {
            UICheckbox checkboxComp = music.GetComponent<UICheckbox>();
            if (null != checkboxComp)
            {
                // isMuted holds 1 when music is muted and defaults to 0, so the checkbox is
                // checked exactly when music is muted.
                int musicMutedPref = PlayerPrefs.GetInt("isMuted", 0);
                if (musicMutedPref == 0)
                {
                    checkboxComp.isChecked = false;
                }
                else
                {
                    checkboxComp.isChecked = true;
                }
            }
        }
        GameObject sound = GameObject.Find("Checkbox-Sound");
        if (null != sound)
        {
            UICheckbox checkboxComp = sound.GetComponent<UICheckbox>();
            if (null != checkboxComp)
            {
                // isMutedBg has the opposite sense: 1, the default, means sound on. The checkbox
                // is therefore checked only for a stored 0, which is what OnMuteActivateSound
                // writes when muting.
                int soundOnPref = PlayerPrefs.GetInt("isMutedBg", 1);
                if (soundOnPref == 0)
                {
                    checkboxComp.isChecked = true;
                }
                else
                {
                    checkboxComp.isChecked = false;
                }
            }
        }

        showBanner();

		// The flag is a string defaulting to "true". The first Start adds 100 coins and writes
		// "false", so later starts skip the bonus.
		string install = PlayerPrefs.GetString("install", "true");
		if(install.Equals("true")){
			CoinDbo coinDbo = new CoinDbo();
			coinDbo.AddCoin(100);

			PlayerPrefs.SetString("install", "false");
		}
    }

    /// <summary>
    /// Pauses or resumes this object's AudioSource at once and stores 0 for muted or 1 for playing,
    /// the values Start reads back.
    /// </summary>
    void OnMuteActivateSound(bool isMuted)
    {
        if (isMuted)
        {
            audio.Pause();
            PlayerPrefs.SetInt("isMutedBg", 0);
        }
        else
        {
            audio.Play();
            PlayerPrefs.SetInt("isMutedBg", 1);
        }

    }
    private bool musicMuted;
    void OnMuteActivateMusic(bool isMuted)
    {
        // setMusic reads this latest state after its delay. Repeated mutes start several
        // coroutines, and all of them write the same value.
        musicMuted = isMuted;
        if (isMuted)
        {
            StartCoroutine(setMusic());
        }
        else
        {
            PlayerPrefs.SetInt("isMuted", 0);
        }
    }

    IEnumerator setMusic()
    {
        // Muting music reaches the stored preference only after five seconds, unless it was
        // unmuted meanwhile; unmuting is written at once.
        yield return new WaitForSeconds(5);
        if (musicMuted) PlayerPrefs.SetInt("isMuted", 1);
    }

    IEnumerator FixNGuiDisplayProblem()
    {
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// int.Parse throws on empty or non-numeric input, leaving recomcount unchanged.
    /// </summary>
    void messgae(String count) {
        recomcount = int.Parse(count);
    }

    void Update() {
        // Escape, which is also the Android back key, asks the activity to show its exit ad rather
        // than quitting here.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            showExitAD();
        }
    }
    void OnDestroy()
    {
    }

    void ShowExitGamePanel()
    {
        // The panels share one pattern: opening hides both button groups and closing reactivates
        // both.
        mainButtonGroup.SetActive(false);
        miniButtonGropu.SetActive(false);
    }
    void ExitGamePanelMsgCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
    }
    void ExitGamePanelMsgGotoYes()
    {
        MsgExitApp();
    }
    void ExitGamePanelMsgGotoNo()
    {
        ExitGamePanelMsgCloseX();
    }

    void ShowLeaderboardPanel()
    {
        mainButtonGroup.SetActive(false);
        miniButtonGropu.SetActive(false);
        // The banner is removed while the leaderboard is open and reinstalled by
        // LeaderboardPanelMsgCloseX, so the two calls pair up.
        XCodeFunctionCaller.SyvolinMe_UninstallAdBanner();
    }
    void LeaderboardPanelMsgCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
        XCodeFunctionCaller.SyvolinMe_InstallAdBanner();
    }
    public void showBanner()
    {
    }

    /// <summary>
    /// Yes and No both load the Loading scene with EasyClixClassic as its target; only the close
    /// button returns to the menu.
    /// </summary>
    void ContinuePanelMsgGotoYes()
    {
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
    }
    void ContinuePanelMsgGotoNO()
    {
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
    }
    void ContinuePanelMsgGotoCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
    }

    void MsgGotoPlayClassic()
    {
        StartCoroutine(GotoPlayClassic());
    }
    /// <summary>
    /// Application.LoadLevel switches scenes at the end of the frame, so playStatus, set after the
    /// call, is already in place when Levels starts.
    /// </summary>
    IEnumerator GotoPlayClassic()
    {
        yield return new WaitForSeconds(0.0f);
        LoadingController.paramInt = 1;
        Application.LoadLevel("Levels");
        LoadingController.gameStatus.playStatus = PlayStatus.Start;
    }
    void MsgGotoPlayTimeAttack()
    {
        StartCoroutine(GotoPlayTimeAttack());
    }
    /// <summary>
    /// Time attack and Nightmare differ only in delay (0.5 s vs 0.6 s) and in writing 1 or 2 to
    /// paramInt and clickedLevel. Both then run LevelStart.Start directly instead of loading a
    /// scene here.
    /// </summary>
    IEnumerator GotoPlayTimeAttack()
    {
        yield return new WaitForSeconds(0.5f);

        LoadingController.paramInt = 1;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 1;
        LevelStart lvStart = new LevelStart();
        lvStart.Start();
    }
    void MsgGotoPlayNightmare()
    {
        StartCoroutine(GotoPlayNightmare());
    }
    IEnumerator GotoPlayNightmare()
    {
        yield return new WaitForSeconds(0.6f);

        LoadingController.paramInt = 2;
        LevelManager.currentChoose = ChooseLevel.SubLevel;
        LevelManager.clickedLevel = 2;
        LevelStart lvStart = new LevelStart();
        lvStart.Start();
    }

    void MsgGotoFeedback()
    {
        // Each Android call gets UnityPlayer.currentActivity and invokes a named Java method with
        // one string argument, here empty.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("GetFeedBack", string.Empty);
    }

    void MsgGotoLeaderboard()
    {
        ShowLeaderboardPanel();
    }
    void MsgGotoMoreGame()
    {
        SyvolinHelper.GotoAllGameBySyvolinMe();
    }

    void MsgGotoHelp()
    {
    }

    void MsgExitApp()
    {
        Application.Quit();
    }

    /// <summary>
    /// A notification is scheduled each time the app is paused; resuming does nothing.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause){
            SyvolinHelper.SetOneLocalNotificationBy24hours();
        }
    }

    void OnOpenGPlus()
    {
        // Any exception from the Java call is caught and dropped, so a failure leaves the menu
        // unchanged and unreported.
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(Const.ANDROID_CALL_GOOGLE_PLUS_SIGN_IN, string.Empty);
        }
        catch (System.Exception)
        {
        }
    }
    void OnOpenGPlusRank()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(Const.ANDROID_CALL_GOOGLE_PLUS_RANK, string.Empty);
        }
        catch (System.Exception)
        {
        }
    }
    void OnOpenRate()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(Const.ANDROID_CALL_RATE, string.Empty);
        }
        catch (System.Exception)
        {
        }
    }
    public void showExitAD()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showExitAD", string.Empty);
    }
	public IEnumerator getGoogleState()
	{
		yield return new WaitForSeconds(0.5f);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("getGoogleState", string.Empty);
	}
	public void showDodingPackage()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("showDodingPackage", "MainMenuControllerRoot");
	}
	public void CoinDailyTipDialog(){
		// GameObject.Find returns null when no active object has this name, and then nothing
		// happens.
		GameObject go = GameObject.Find ("Panel-CoinDailyTip");
		if (go != null) {
			go.SetActive (true);
		}
	}

	public void gameExit(){
		Application.Quit ();
	}

	CoinDbo dbo = new CoinDbo();
	/// <summary>
	/// Expects at least five comma-separated integers: indexes 0 to 3 are bomb, thunder, balloon
	/// and bulldozer counts, and index 4 is coins. For example, "1,2,0,3,50" adds 50 coins, 1 bomb,
	/// 2 thunder, 0 balloons and 3 bulldozers. Missing fields or a non-number throw partway, after
	/// any earlier adds have run.
	/// </summary>
	public void GetPackageResult(string tools){
		Debug.Log (tools);
		string[] counts = tools.Split(',');
		dbo.AddCoin(int.Parse(counts[4]));
		dbo.AddTool(CoinDbo.KEY_TOOL_BOMB, int.Parse(counts[0]));
		dbo.AddTool(CoinDbo.KEY_TOOL_THUNDER, int.Parse(counts[1]));
		dbo.AddTool(CoinDbo.KEY_TOOL_BALLOON, int.Parse(counts[2]));
		dbo.AddTool(CoinDbo.KEY_TOOL_BULLDOZER, int.Parse(counts[3]));
	}
	
}
