/*
 * Runs the visible board of a tile-matching game as a Unity singleton. It works out world
 * positions for a grid of cells, spawns bun, frame and corner sprites from pools into the
 * GameLogic grid, and turns player hits and power-up triggers into Die statuses plus a count the
 * caller uses as a score. The expected call order is SetGameTableSize, then ShowGameTable, then
 * StartGameTable, which switches to Play after a delay. While in Play with no buns running, Update
 * runs fall, left-shift, scroll, refill and hint checks each frame. State is shared through
 * LoadingController statics and this class's static grid sizes, and iTween completion callbacks
 * restore Play or destroy finished effect objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BunTableController : MonoBehaviour
{
#region  Define Variables need in editor view 
    /// <summary>
    /// Editor-assigned prefabs. The first three back the bun, frame and corner pools built in
    /// Awake.
    /// </summary>
    public GameObject bunPrefab;
    public GameObject bunFramePrefab;
    public GameObject bunCorner;
    public GameObject effectTypeA;
    public GameObject effectType;
    public GameObject effectStageClear;
    public GameObject effectFlame;
    public GameObject effectExplode;

    public Color setColor; 
#endregion

    /// <summary>
    /// Screen-pixel centre of cell (0,0), computed in SetGameTableSize. Every other cell centre is
    /// offset from it by whole grid widths.
    /// </summary>
    private float posLeft;
    private float posBottom;

    /// <summary>
    /// Pools created once in Awake. Spawned sprites are parented under this table or under a bun.
    /// </summary>
    protected GameObjectPool poolSpriteBun;
    protected GameObjectPool poolSpriteFrame;
    protected GameObjectPool poolSpriteCorner;
    protected GameObjectPool poolEffectTypeA;
    protected GameObjectPool poolEffectTypeB;
    /// <summary>
    /// Looked up by name and cached on first use in FindOneBunWithPosition.
    /// </summary>
    private Camera myFrontCamera;
	public GameObject Sparks;
	public GameObject Rocket;
	public UISprite Brid;
	public GameObject BridSparks;
	public GameObject BridLightn;
    /// <summary>
    /// Owns GameGrid and CellPos and holds the board rules. Most board queries in this class
    /// forward to it.
    /// </summary>
    GameLogic gameLogic = new GameLogic();
    /// <summary>
    /// The cells currently highlighted as the reach of a power-up, plus the bun they centre on.
    /// updateEffectGroup and endEffectGroup maintain it.
    /// </summary>
    CellGroupItem preEffectGroup = new CellGroupItem();

    /// <summary>
    /// Ratio of screen height to the 800-pixel design height. For example, a 1600-pixel-high screen
    /// gives 2, which doubles grid spacing in pixels.
    /// </summary>
    private float normalScale = 1;
    /// <summary>
    /// Sized for the largest board. Only the first columns × rows entries of the current size are
    /// filled by SetGameTableSize.
    /// </summary>
    private Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];

    /// <summary>
    /// Design-time defaults that SetGameTableSize overwrites. Because they are static, every reader
    /// sees the most recently set table size, and GetGridCellByXY uses them as board bounds.
    /// </summary>
    public static float normalScreenWidth = 480f;
    public static float normalScreenHeight = 800f;
    public static float normalGridWidth = 60f;
	public static int normalGridColumnCount = 8;
	public static int normalGridRowCount = 9;
	public static int normalBunTypeCount = 5;
	public static Vector3 normalScaleVector3 = new Vector3(0.25f, 0.25f, 0.25f);	

    /// <summary>
    /// Set by the first instance to run Awake; later instances remove themselves.
    /// </summary>
    private static BunTableController instance = null;
    public static BunTableController Instance
    {
        get { return BunTableController.instance; }
    }
	
	public bool PlayYes = false;
	
	/// <summary>
	/// Every Play method follows the same pattern: apply maxDistance to the shared AudioSource,
	/// then fire the clip once at the volume Start chose (0 or 1), so muted effects still play
	/// silently.
	/// </summary>
	public void PlayGameStart()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipGameStart, volume);			
	}	
	public AudioClip audioClipGameStart;
	
	public void PlayBrid()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBrid, volume);			
	}
	public AudioClip audioClipBrid;
	
	public void PlayCoins()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipCoins, volume);			
	}	
	public AudioClip audioClipCoins;
	
	public void PlayButton()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipButton, volume);			
	}
	public AudioClip audioClipButton;
	
	public void PlayBombexplosion()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBombexplosion, volume);			
	}
	public AudioClip audioClipBombexplosion;
	
	public void PlayBlockturn()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBlockturn, volume);			
	}
	public AudioClip audioClipBlockturn;
	
	public void PlayScoreadded()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipScoreadded, volume);			
	}
	public AudioClip audioClipScoreadded;
	
	public void PlayTimeadded()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipTimeadded, volume);			
	}
	public AudioClip audioClipTimeadded;
	
	public void PlayElectricity()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipElectricity, volume);			
	}
	public AudioClip audioClipElectricity;
	
	public void PlayDiggerRolling()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipDiggerRolling, volume);			
	}
	public AudioClip audioClipDiggerRolling;

	public void PlayTargetboard()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipTargetboard, volume);			
	}
	public AudioClip audioClipTargetboard;

	public void PlayRollingAward()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipRollingAward, volume);			
	}
	public AudioClip audioClipRollingAward;	
	
	public void PlayBlockshint()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBlockshint, volume);			
	}
	public AudioClip audioClipBlockshint;
	
	public void PlayBlocksmatched()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBlocksmatched, volume);			
	}
	public AudioClip audioClipBlocksmatched;
	
	public void PlayBoosterfire()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBoosterfire, volume);			
	}
	public AudioClip audioClipBoosterfire;
	
	public void PlayBoostergain()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipBoostergain, volume);			
	}
	public AudioClip audioClipBoostergain;
	
	public void PlayUnlock()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipUnlock, volume);			
	}
	public AudioClip audioClipUnlock;
	
	public void PlayDrill1()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipDrill1, volume);			
	}
	public AudioClip audioClipDrill1;
	
	public void PlayDrill2()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipDrill2, volume);			
	}
	public AudioClip audioClipDrill2;	
	
	public void PlayRocketStart()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipRocketStart, volume);			
	}
	public AudioClip audioClipRocketStart;
	
	public void PlayRocketFly()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipRocketFly, volume);			
	}
	public AudioClip audioClipRocketFly;
	
	public void PlayRocketbomb()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipRocketbomb, volume);			
	}
	public AudioClip audioClipRocketbomb;	
	
	public void PlayGrowing()
	{
		audio.maxDistance = this.maxDistance;
		audio.PlayOneShot(this.audioClipGrowing, volume);			
	}
	public AudioClip audioClipGrowing;
	
	/// <summary>
	/// Keeps a single controller. A second instance destroys only this component, not its
	/// GameObject, and returns before building pools, so the pools exist only on the first
	/// instance.
	/// </summary>
	void Awake()
	{		
		if(null != BunTableController.instance)
		{
			if(!System.Object.ReferenceEquals(BunTableController.instance, this))
			{
				GameObject.Destroy(this);
				return;
			}
		}
		BunTableController.instance = this;
		
        // Bun pool starts at twice the maximum cell count. Frame and corner pools start at one per
        // cell, and effect pools at 64.
        poolSpriteBun = new GameObjectPool(this.bunPrefab, (uint)Const.MAX_COLS_COUNT * (uint)Const.MAX_ROWS_COUNT * 2, null, true);
        poolSpriteFrame = new GameObjectPool(this.bunFramePrefab, (uint)Const.MAX_COLS_COUNT * (uint)Const.MAX_ROWS_COUNT, null, true);
        poolSpriteCorner = new GameObjectPool(this.bunCorner, (uint)Const.MAX_COLS_COUNT * (uint)Const.MAX_ROWS_COUNT, null, true);
        poolEffectTypeA = new GameObjectPool(this.effectTypeA, 64, null, true);
        poolEffectTypeB = new GameObjectPool(this.effectTypeA, 64, null, true);
		
	}
	public float maxDistance = 500f;
	/// <summary>
	/// Resets per-game bonus scores and hides the effect objects before applying the saved sound
	/// settings.
	/// </summary>
	void Start()
	{
	    LoadingController.rocketScore = 0; 
		LoadingController.bridScore = 0;	
		Sparks.SetActive(false);
		Rocket.SetActive(false);
		BridSparks.SetActive(false);
		BridLightn.SetActive(false);

        //play or pause game background music.
		if(1 == PlayerPrefs.GetInt("isMutedBg")){
			audio.Play();
		}else{
			audio.Pause();
		}
        //set effect music's volume.
		if(0 == PlayerPrefs.GetInt("isMuted")){ 
			volume = 1;		
		}else{
			volume = 0;
		}
		PlayGameStart();
	}
	/// <summary>
	/// Either 1 or 0, chosen in Start from the "isMuted" preference.
	/// </summary>
	private float volume = 1f;
	/// <summary>
	/// Board maintenance runs only in Play. runningBunCount is re-read before each step, so if a
	/// step leaves buns running, the later steps wait for a later frame.
	/// </summary>
	void Update()
	{
		if (LoadingController.gameStatus.playStatus != PlayStatus.Play)
			return;

		// Idle timer since the last move. SetTipsShow compares it with the tip delays and resets
		// it.
		LoadingController.lastMoveTime +=  Time.deltaTime;

		//Fall
		if (LoadingController.runningBunCount == 0)
			CheckTableBunFall();
		//Left
		if (LoadingController.runningBunCount == 0)
			CheckTableBunLeft();
		//Move Screen
		if (LoadingController.runningBunCount == 0 && LoadingController.gameSize.rows > Const.SCREEN_ROWS_COUNT)
			ScrollTableScreen();		
		//Awake Bottom
		if (LoadingController.runningBunCount == 0 && LoadingController.gameSize.rows == Const.SCREEN_ROWS_COUNT)
			CheckTableBunEmpty();
		//Tips
		if (LoadingController.runningBunCount == 0 && LoadingController.lastMoveTime >= Const.TimeShowTipsOfDie)
			SetTipsShow();		
		
	}

    /// <summary>
    /// Moves to Waiting, stores the new size in GameLogic and the statics, and rebuilds GridPos. It
    /// must run before ShowGameTable and StartGameTable, because both spawn at GridPos.
    /// </summary>
    public void SetGameTableSize(GameSizeItem curSize)
    {
		LoadingController.gameStatus.playStatus = PlayStatus.Waiting;
        this.gameLogic.GameSize = curSize;

        BunTableController.normalGridWidth = curSize.gridWidth;
        BunTableController.normalGridColumnCount = curSize.columns;
        BunTableController.normalGridRowCount = curSize.rows;
        BunTableController.normalBunTypeCount = curSize.bunTypeCount;
        this.normalScale = (float)Screen.height / BunTableController.normalScreenHeight;
        // Centres the board horizontally and adds half a cell to reach the first cell's centre.
        // Example: width 480, grid 60, 8 columns, scale 1 gives (480−480)/2+30 = 30 px.
        this.posLeft = ((float)Screen.width - BunTableController.normalGridWidth * BunTableController.normalGridColumnCount * this.normalScale) / 2 + BunTableController.normalGridWidth * this.normalScale / 2;
        // The bottom row sits one cell plus the board's bottom offset above the screen edge, both
        // scaled by normalScale.
        this.posBottom = BunTableController.normalGridWidth * this.normalScale 
                                    + GameLevelController.Instance.normalBoardBottomPos * this.normalScale;	
        BunTableController.normalScaleVector3 = new Vector3(curSize.bunScale, curSize.bunScale, curSize.bunScale);

        // Converts each cell centre from screen pixels to world space through the game camera,
        // using this table's z as the depth.
        for (int i = 0; i < BunTableController.normalGridColumnCount; i++)
        {
            for (int j = 0; j < BunTableController.normalGridRowCount; j++)
            {
                float x = posLeft + i * BunTableController.normalGridWidth * this.normalScale;
                float y = posBottom + j * BunTableController.normalGridWidth * this.normalScale;

                this.GridPos[i, j] = GameLevelController.Instance.GameCamera.ScreenToWorldPoint(new Vector3(x, y, this.gameObject.transform.position.z));
            }
        }
    }
    /// <summary>
    /// Clears the previous board before frames are laid down. Buns are marked Born, frame links are
    /// dropped, and every pooled bun, frame and corner is reset and deactivated so Spawn can reuse
    /// them.
    /// </summary>
    public void ShowGameTable()
    {	
        for (int i = 0; i < BunTableController.normalGridColumnCount; i++)
        {
            for (int j = 0; j < BunTableController.normalGridRowCount; j++)
            {
                if (null != this.gameLogic.GameGrid[i, j].Bun)
				{
                    this.gameLogic.GameGrid[i, j].Bun.Status = BunStatus.Born;
				}
                if (null != this.gameLogic.GameGrid[i, j].Frame)
				{
                    this.gameLogic.GameGrid[i, j].Frame = null;
				}
            }
        }
        this.poolSpriteBun.ForEach(this.DisableGameObject, false);
        this.poolSpriteFrame.ForEach(this.DisableGameObject, false);
        this.poolSpriteCorner.ForEach(this.DisableGameObject, false);
        // Cell types are regenerated only after the old sprites are released, so StartGameTable
        // later reads fresh types.
        this.gameLogic.InitTableBunTypes();

        for (int i = 0; i < BunTableController.normalGridColumnCount; i++)
        {
            for (int j = 0; j < BunTableController.normalGridRowCount; j++)
            {
                GameObject frame = this.CreateNewFrameWithGridXY(i, j);
                // Frames are drawn 5% larger than buns, so a thin border shows around each bun.
                frame.transform.localScale = new Vector3(BunTableController.normalScaleVector3.x * 1.05f, BunTableController.normalScaleVector3.y * 1.05f, BunTableController.normalScaleVector3.z * 1.05f);
            }
        }
    }

    /// <summary>
    /// Spawns one bun per cell using the type GameLogic chose. It records the bun's grid
    /// coordinates and links it into GameGrid, so hits on the sprite can be mapped back to its
    /// cell.
    /// </summary>
    public void StartGameTable()
    {
        for (int i = 0; i < BunTableController.normalGridColumnCount; i++)
        {
            for (int j = 0; j < BunTableController.normalGridRowCount; j++)
            {
                GameObject go = this.CreateNewBunWithGridXY(i, j);
                SpriteBun curBun = go.GetComponent<SpriteBun>();

                curBun.Type = this.gameLogic.GameGrid[i, j].Type;
                curBun.Status = BunStatus.Born;
                curBun.X = i;
                curBun.Y = j;

                this.gameLogic.GameGrid[i, j].Bun = curBun;
                this.gameLogic.GameGrid[i, j].Bun.transform.localScale = BunTableController.normalScaleVector3;
                //Add bun background image
                GameObject bg = this.CreateNewCornerWithGridXY(i, j);
                // Setting the parent keeps the world scale and position. The corner keeps the size
                // set here and then moves with its bun.
                bg.transform.localScale = BunTableController.normalScaleVector3 * 2;
                bg.transform.parent = curBun.transform;
                this.gameLogic.GameGrid[i, j].Bun.CornerSprite = bg.GetComponent<tk2dSprite>();
            }
        }

        // Play is enabled only after a delay that grows with the row count; see
        // LoadTableToFullScreenWithDelay.
        StartCoroutine(this.LoadTableToFullScreenWithDelay());
    }

    /// <summary>
    /// Slides the whole table up when the highest occupied row drops, revealing rows above. The
    /// move amount is the drop in rows times bunHeight.
    /// </summary>
    public void ScrollTableScreen()
    {
        int rIndex = this.gameLogic.CheckTableMaxRow();
        // Nothing to scroll while both the old and new highest rows fit inside one screen.
        if (LoadingController.maxRowIndex < Const.SCREEN_ROWS_COUNT && rIndex < Const.SCREEN_ROWS_COUNT)
        {
            return;
        }
        if (LoadingController.maxRowIndex == rIndex)
            return;

        GameObject go = GameObject.Find("BunTable");

        Vector3 curPos = go.transform.position;

        // Floors the new index at the screen height, so scrolling stops once the top screen of
        // rows is reached.
        if (rIndex < Const.SCREEN_ROWS_COUNT)
        {
            rIndex = Const.SCREEN_ROWS_COUNT;
        }
        // Example: maxRowIndex 15 and rIndex 12 give count 3. The table rises 3 × bunHeight over 3
        // × TimeByMoveToScreenPerRow.
        int count = LoadingController.maxRowIndex - rIndex;
        if (count < 0)
        {
            count = 0;
        }

        //Save Max Row Index
        LoadingController.maxRowIndex = rIndex;

        // Lowest row still on screen. GetGridCellByXY treats rows below it as off the board.
        int curRowIndex = rIndex - Const.SCREEN_ROWS_COUNT;
        if (curRowIndex < 0)
        {
            curRowIndex = 0;
        }
        //Save Cur Row Index
        LoadingController.curRowIndex = curRowIndex;

        // Indexes are saved even when no movement happens, so the next call compares against the
        // latest row.
        if (count <= 0)
        {
            return;
        }

        Vector3 newPos = Vector3.zero;
        float scrollHeight = LoadingController.bunHeight * count;
        newPos = new Vector3(curPos.x, curPos.y + scrollHeight, curPos.z);

		// Moving blocks Update's checks until MoveOnCompleted restores Play.
		LoadingController.gameStatus.playStatus = PlayStatus.Moving;
		this.MoveToPosition(go, newPos, count * Const.TimeByMoveToScreenPerRow, 0);
    }
	
    /// <summary>
    /// Runs when the push sweep reaches a column. A Push cell's bun first becomes a plain empty
    /// bun, then every cell except Wall and Pet is set to Die. Coordinates outside the visible
    /// board yield null and are skipped.
    /// </summary>
    IEnumerator PushBunDie(float delay, int x, int y)
    {
        yield return new WaitForSeconds(delay);
        GridCell cell = this.GetGridCellByXY(x, y);
		
		if(cell != null ){		
			if(cell.Type.Effect == BunEffect.Push){
				cell.Bun.Type = new TypeSet(BunEffect.Bun,BunType.Empty,BunAction.Move,1);
			}
						
			if(cell.Type.Effect != BunEffect.Wall && cell.Type.Effect != BunEffect.Pet){
	            cell.Bun.Status = BunStatus.Die;
			}
		}
    }
	
	/// <summary>
	/// Left-to-right sweep across row y. A pooled bun is reskinned as the push sprite and parented
	/// to go so it rides along. The eight column kills are timed to match the tween, and go is
	/// tweened to target and destroyed on arrival.
	/// </summary>
	public void DoPushEffectFromLeft(GameObject go, Vector3 target, int no, int y)
	{
		//增加Push动棒
		GameObject prefabLeft = Instance.CreateNewBunWithPos(go.transform.position);
		SpriteBun pushLeft = prefabLeft.GetComponent<SpriteBun>();
		pushLeft.Status = BunStatus.Moving;
		pushLeft.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Locked, 0);
		
		tk2dSprite sprLeft = pushLeft.GetComponent<tk2dSprite>();
		sprLeft.SwitchCollectionAndSprite(sprLeft.collection, sprLeft.GetSpriteIdByName("push_move_left"));
		
		// Offsets the push sprite 20 units right and up from the mover's origin.
		pushLeft.transform.position = new Vector3(go.transform.position.x + 20, go.transform.position.y + 20, go.transform.position.z);
		pushLeft.transform.localScale = BunTableController.normalScaleVector3;
		pushLeft.transform.parent = go.transform;
		    			
		// The effect prefab is loaded from Resources by name and instantiated as a child of the
		// push sprite. It is destroyed with go when the tween completes.
		GameObject prefabResLeft = Resources.Load("ball 11") as GameObject;
		GameObject goDigLeft = (GameObject)UnityEngine.Object.Instantiate(prefabResLeft);
		goDigLeft.transform.parent = pushLeft.transform;
		goDigLeft.transform.position = pushLeft.transform.position;
		goDigLeft.transform.position +=  new Vector3(-20f,  -10, 0 );
		goDigLeft.transform.localScale = new Vector3(10f, 10f, 10f);
		goDigLeft.SetActive(true);
		PlayDrill1();
		
		// Splits the sweep time evenly across columns 0–7. For example, a TimePushMove of 1.6 s
		// kills column 3 at 0.6 s.
		float delayTime = Const.TimePushMove / 8; 
		for (int i = 0; i < 8; i++)
		{
			float delay = i * delayTime;
        	StartCoroutine(this.PushBunDie(delay, i, y));
		}
		Vector3 posA = go.transform.position;
		Vector3 posB = target;
		 
        // The midpoint lies on the straight line, so the path is a straight linear move from the
        // current position to target.
        Vector3[] path = new Vector3[3];
        path[0] = posA; 
        path[1] = (posA + posB) / 2; 
        path[2] = posB;
		
		Hashtable pathHash_1 = new Hashtable();
		pathHash_1.Add("Time", Const.TimePushMove);
		pathHash_1.Add("LoopType", iTween.LoopType.none);
		pathHash_1.Add("EaseType", iTween.EaseType.linear);
		// The completion callback is sent to this controller with go as its argument, so
		// OnPushMoved can destroy the moving object.
		pathHash_1.Add("OnComplete", "OnPushMoved");
		pathHash_1.Add("OnCompleteTarget", this.gameObject);
		pathHash_1.Add("OnCompleteParams", go);
		
		pathHash_1.Add("Path", path);
		
		iTween.MoveTo(go, pathHash_1);
	}

	/// <summary>
	/// Right-to-left counterpart, run as a coroutine. It waits one full TimePushMove before
	/// starting. It then kills columns 7 down to 0, with delay (7−i) × step, so column 7 goes
	/// first.
	/// </summary>
	public IEnumerator DoPushEffectFromRight(GameObject go, Vector3 target, int no, int y)
	{	
		
		yield return new WaitForSeconds(Const.TimePushMove);
		//增加Push动棒
		GameObject prefab = Instance.CreateNewBunWithPos(go.transform.position);
		SpriteBun bulldozer = prefab.GetComponent<SpriteBun>();
		bulldozer.Status = BunStatus.Moving;
		bulldozer.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Locked, 0);
		
		tk2dSprite sprRight = bulldozer.GetComponent<tk2dSprite>();
		sprRight.SwitchCollectionAndSprite(sprRight.collection, sprRight.GetSpriteIdByName("push_move"));
		
		// Offsets the push sprite 20 units left and up, mirroring the left sweep.
		bulldozer.transform.position = new Vector3(go.transform.position.x - 20, go.transform.position.y + 20, go.transform.position.z);
		bulldozer.transform.localScale = BunTableController.normalScaleVector3;
		bulldozer.transform.parent = go.transform;
		    			
		GameObject prefabResRight = Resources.Load("ball 11") as GameObject;
		GameObject goDigRight = (GameObject)UnityEngine.Object.Instantiate(prefabResRight);
		goDigRight.transform.parent = bulldozer.transform;
		goDigRight.transform.position = bulldozer.transform.position;
		goDigRight.transform.position += new Vector3(20f, -10, 0);
		goDigRight.transform.localScale = new Vector3(10f, 10f, 10f);
		goDigRight.SetActive(true);
		PlayDrill2();
		
		float delayTime = Const.TimePushMove / 8; 
		for (int i = 7; i >= 0; i--)
		{
			float delay = (7-i) * delayTime;
        	StartCoroutine(this.PushBunDie(delay, i, y));
		}

		Vector3 posA = go.transform.position;
		Vector3 posB = target;
    
        Vector3[] path = new Vector3[3];
        path[0] = posA; 
        path[1] = (posA + posB) / 2; 
        path[2] = posB;
		
		Hashtable pathHash_1 = new Hashtable();
		pathHash_1.Add("Time", Const.TimePushMove);
		pathHash_1.Add("LoopType", iTween.LoopType.none);
		pathHash_1.Add("EaseType", iTween.EaseType.linear);
		pathHash_1.Add("OnComplete", "OnPushMoved");
		pathHash_1.Add("OnCompleteTarget", this.gameObject);
		pathHash_1.Add("OnCompleteParams", go);
		
		pathHash_1.Add("Path", path);
		
		iTween.MoveTo(go, pathHash_1);
	}
	/// <summary>
	/// Destroys the finished mover along with its child sprites and returns the game to Play.
	/// </summary>
	public void OnPushMoved(GameObject go)
	{
		UnityEngine.Object.DestroyImmediate(go);
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}
	
    /// <summary>
    /// Tweens go along a straight three-point path after delay seconds. MoveOnCompleted then resets
    /// cell positions and restores Play.
    /// </summary>
    public void MoveToPosition(GameObject go, Vector3 target, float moveTime, float delay)
    {
		Vector3 posA = go.transform.position;
		Vector3 posB = target;			
		 
        Vector3[] path = new Vector3[3];
        path[0] = posA; 
        path[1] = (posA + posB) / 2; 
        path[2] = posB;
		
		Hashtable pathHash_1 = new Hashtable();
		pathHash_1.Add("Time", moveTime);
		pathHash_1.Add("Delay", delay);
		pathHash_1.Add("LoopType", iTween.LoopType.none);
		pathHash_1.Add("EaseType", iTween.EaseType.linear);
		pathHash_1.Add("OnComplete", "MoveOnCompleted");
		pathHash_1.Add("OnCompleteTarget", this.gameObject);
		pathHash_1.Add("OnCompleteParams", go);
		
		pathHash_1.Add("path", path);
		
		iTween.MoveTo(go, pathHash_1);
		
		//增加下落音效
		StartCoroutine(PlayRollingAwardSound());
    }
	
	IEnumerator PlayRollingAwardSound()
	{
		yield return new WaitForSeconds(2.8f);
		PlayRollingAward();
		
	}

    /// <summary>
    /// Private, but reached by iTween's OnComplete message by name. CellPosReset runs after the
    /// table has moved, then Play resumes.
    /// </summary>
    private void MoveOnCompleted(GameObject go)
    {
        this.gameLogic.CellPosReset();
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }

    public void SetFrameType(int x, int y, TypeSet type)
    {
		//no frame Type
    }

    /// <summary>
    /// Requires the cell's Frame link set by CreateNewFrameWithGridXY in ShowGameTable.
    /// </summary>
    public void setFrameBackground(int x, int y, bool isSet)
    {
        this.gameLogic.GameGrid[x, y].Frame.SetBackground(isSet);
    }

    /// <summary>
    /// Idle handling. It either shows hints for available moves or, when none exist, highlights a
    /// fallback cell or ends the game.
    /// </summary>
    public void SetTipsShow()
    {
		// Total minus Rest. When Rest equals Total this is 0 and no hint or death check happens.
		int restTargetCount = LoadingController.gameTarget.Total - LoadingController.gameTarget.Rest;
		if (restTargetCount == 0)
			return;
		
        List <GridCell> tipsList = this.gameLogic.TipsShow();
        // No move is left on the board.
        if (tipsList.Count == 0)
        {

			// Death without a fallback happens only on a tall level scrolled to row 0 with Rest at
			// or below zero.
			if (LoadingController.gameSize.rows > Const.SCREEN_ROWS_COUNT && LoadingController.curRowIndex == 0 && LoadingController.gameTarget.Rest <= 0)
			{//Die
				LoadingController.gameStatus.playStatus = PlayStatus.Die;
			}
			else
			{	
				// Otherwise a fallback cell is asked for. If one exists, a ring is spawned 20
				// units nearer the camera on z and its bun image is refreshed; if none exists, the
				// game dies.
				GridCell screenKiller = this.gameLogic.ScreenTipsKiller();
				if(screenKiller != null){
					GameObject prefab = Resources.Load("ring_green") as GameObject;
					
					GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
					go.transform.position = screenKiller.Bun.transform.position;		
					go.transform.position += new Vector3(0,  0, -20);
					go.transform.localScale += new Vector3(1.0f, 1.0f, 1.0f);
					go.SetActive(true);
					
					screenKiller.Bun.SetBunImage();
				}else{
					//Die
					LoadingController.gameStatus.playStatus = PlayStatus.Die;
				}
			}
			
			// −1 rather than 0 delays the next idle check by one extra second beyond
			// TimeShowTipsOfDie.
			LoadingController.lastMoveTime = -1;
            return;
        }
        // Hints exist but appear only after TimeShowTips. Until then the method returns each frame
        // without touching the timer.
        if (LoadingController.lastMoveTime >= Const.TimeShowTips)
        {
            for (int i = 0; i < tipsList.Count; i++)
            {
                GridCell cell = tipsList[i];
                Vector3 pos = cell.Bun.transform.position;
                GameObject go = this.poolSpriteCorner.Spawn(pos, Quaternion.identity);
                go.transform.parent = cell.Bun.transform;
                go.transform.localRotation = new Quaternion(0, 0, 0, 0);
                // Pulled 1 unit toward the camera so the hint draws over the bun.
                go.transform.position = new Vector3(pos.x, pos.y, pos.z - 1);
                go.transform.localScale = BunTableController.normalScaleVector3 * 1.03f;
                //set tips sprite
                tk2dSprite sprite = go.GetComponent<tk2dSprite>();
                sprite.SwitchCollectionAndSprite(sprite.collection, sprite.GetSpriteIdByName("tips_bun_2"));
                sprite.color = new Color(255, 255, 255, 254);
				sprite.transform.localScale = BunTableController.normalScaleVector3 * 2.6f;

				go.renderer.material.SetColor("_Color", Color.white);

                // Fades the hint to transparent over 2 s, after which OnTipsHidden destroys it.
                Hashtable pathHash = new Hashtable();
                pathHash.Add("time", 2f);
                pathHash.Add("alpha", 0);
                pathHash.Add("OnComplete", "OnTipsHidden");
                pathHash.Add("OnCompleteTarget", this.gameObject);
                pathHash.Add("OnCompleteParams", go);

                iTween.FadeTo(go, pathHash);
            }
			PlayBlockshint();
            // Restarts the idle timer, so hints repeat every TimeShowTips while the player stays
            // idle.
            LoadingController.lastMoveTime = 0;
        }
    }

    /// <summary>
    /// Resolves a tap on a bun and returns its score count, or 0 when not in Play or the group is
    /// too small.
    /// </summary>
    public int OnBunHit(SpriteBun bun)
    {
        int resultInt = 0;
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {
            GridCell cell = this.GetGridCellByXY(bun.X, bun.Y);
            List<GridCell> list = this.gameLogic.GetHitCellGroup(cell);
            int realHitCount = 0;	
            // Cage and Wood cells join the group but do not count toward the two-cell minimum.
            foreach (GridCell sonCell in list)
            {
                switch (sonCell.Type.Effect)
                {
                    case BunEffect.Cage:
                    case BunEffect.Wood:
                        break;
                    default:
                        realHitCount++; 
                        break;
                }
            }

            if (realHitCount >= 2)
            {
                int scoreTileCount = 0;
                resultInt = list.Count;
                foreach (GridCell sonCell in list)
                {
                    // Once the group qualifies, every member dies, including Cage and Wood.
                    sonCell.Bun.Status = BunStatus.Die;
                    if (sonCell.Type.Effect == BunEffect.Counter)
                    {
                        // A Counter is reduced by the whole group size. For example, count 7 hit
                        // by a group of 5 becomes 2.
                        sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
                    }
                    if (sonCell.Type.Effect == BunEffect.Score)
                    {
                        scoreTileCount ++;
                    }
                }
                if (scoreTileCount > 0)
                {
                    // Score cells multiply the result. For example, a group of 5 with one Score
                    // cell returns 1 × 2 × 5 = 10, and with two returns 20.
                    resultInt = scoreTileCount * 2 * resultInt;
                }
                // Arms the post-hit check only if it is not already armed.
                if (LoadingController.checkBugAfterHit == 0)
                {
                    LoadingController.checkBugAfterHit = 1;
                    LoadingController.hitAfterHasBugDied = false;
                }
            }
            else
            {
                resultInt = 0;
            }
        }
        return resultInt;
    }
    /// <summary>
    /// Feedback for a tap that cleared nothing. A red "wrong_hit" sprite appears 32 units right of
    /// the bun's corner and fades out over TimeHidden. Buns without a corner sprite are skipped.
    /// </summary>
    public void HitWrongTips(SpriteBun bun)
    {
		if (bun.CornerSprite == null)
			return;		
		
		Vector3 pos = bun.CornerSprite.transform.localPosition;
		GameObject go = this.poolSpriteCorner.Spawn(pos, Quaternion.identity);
        go.transform.parent = bun.transform;
        go.transform.localRotation = new Quaternion(0, 0, 0, 0);
        go.transform.localPosition = new Vector3(pos.x + 32, pos.y , pos.z);
		
        go.transform.localScale = BunTableController.normalScaleVector3 * 2;
        //set tips sprite
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        sprite.SwitchCollectionAndSprite(sprite.collection, sprite.GetSpriteIdByName("wrong_hit"));
        sprite.color = new Color(255, 255, 255, 254);

		go.renderer.material.SetColor("_Color", Color.red);

        Hashtable pathHash = new Hashtable();
        pathHash.Add("time", Const.TimeHidden);
        pathHash.Add("alpha", 0);
        pathHash.Add("OnComplete", "OnTipsHidden");
        pathHash.Add("OnCompleteTarget", this.gameObject);
        pathHash.Add("OnCompleteParams", go);

        iTween.FadeTo(go, pathHash);
    }

    /// <summary>
    /// Shared completion callback for hint and wrong-hit fades. The object is destroyed outright
    /// rather than returned to its pool.
    /// </summary>
    public void OnTipsHidden(GameObject go)
    {
        UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>
    /// Applies a bomb at (x,y) and returns its score count. It starts from the number of affected
    /// cells and multiplies by each Score cell's Count as the list is walked.
    /// </summary>
    public int SetGridCellBomb(int x, int y)
    {        
        List<GridCell> resultList = this.gameLogic.GetBombCell(x, y);
        int resultInt = resultList.Count;
        foreach (GridCell sonCell in resultList)
        {
            if (sonCell.Type.Effect == BunEffect.Counter)
            {				
                // Counters subtract the running resultInt. If a Score cell came earlier in the
                // list, the amount subtracted is already multiplied; for example, 9 cells after a
                // Count-3 Score cell gives 27.
                sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
            }
            if (sonCell.Type.Effect == BunEffect.Bomb && sonCell.x == x && sonCell.y == y)
            {
                // The bomb itself is turned into a Move bun with count 1.
                sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, BunAction.Move, 1);
            }
            if (sonCell.Type.Effect == BunEffect.Score)
            {
                resultInt *= sonCell.Type.Count;
            }
            // Pet and Wall survive the blast, and so do empty cells.
            switch (sonCell.Type.Effect)
            {
                case BunEffect.Pet:
                case BunEffect.Wall:
                    break;
                default:
                	if (sonCell.Type.Set != BunType.Empty)
						sonCell.Bun.Status = BunStatus.Die;
                    break;
            }
        }

        return resultInt;
    }
    /// <summary>
    /// Same scoring and counter handling as SetGridCellBomb, but every cell in the reach dies,
    /// including Pet, Wall and empty cells.
    /// </summary>
    public int SetGridCellBrid(int x, int y)
	{
		List<GridCell> resultList = this.gameLogic.GetBridCell(x, y);
		   
		
		int resultInt = resultList.Count;
		foreach (GridCell sonCell in resultList)
		{
			
			if (sonCell.Type.Effect == BunEffect.Counter)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
			}
			if (sonCell.Type.Effect == BunEffect.Brid && sonCell.x == x && sonCell.y == y)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, BunAction.Move, 1);
			}
			if (sonCell.Type.Effect == BunEffect.Score)
			{
				resultInt *= sonCell.Type.Count;
			}
			
			sonCell.Bun.Status = BunStatus.Die;
		}
		
		return resultInt;
	}
    /// <summary>
    /// Same pattern as SetGridCellBrid, for the cells returned by GetCrossCell.
    /// </summary>
    public int SetGridCellCross(int x, int y)
    {
        List<GridCell> resultList = this.gameLogic.GetCrossCell(x, y);
        int resultInt = resultList.Count;
        foreach (GridCell sonCell in resultList)
        {
            if (sonCell.Type.Effect == BunEffect.Counter)
            {				
                sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
            }
            if (sonCell.Type.Effect == BunEffect.Cross && sonCell.x == x && sonCell.y == y)
            {
                sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, BunAction.Move, 1);
            }
            if (sonCell.Type.Effect == BunEffect.Score)
            {
                resultInt *= sonCell.Type.Count;
            }
            sonCell.Bun.Status = BunStatus.Die;
        }

        return resultInt;
    }
	/// <summary>
	/// Same pattern as SetGridCellBrid, for the cells returned by GetColourCell.
	/// </summary>
	public int SetGridCellColour(int x, int y)
	{		
		List<GridCell> resultList = this.gameLogic.GetColourCell(x, y);
		int resultInt = resultList.Count;
		foreach (GridCell sonCell in resultList)
		{
			
			if (sonCell.Type.Effect == BunEffect.Counter)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
			}
			if (sonCell.Type.Effect == BunEffect.Colour && sonCell.x == x && sonCell.y == y)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, BunAction.Move, 1);
			}
			if (sonCell.Type.Effect == BunEffect.Score)
			{
				resultInt *= sonCell.Type.Count;
			}
			sonCell.Bun.Status = BunStatus.Die;
		}
		
		return resultInt;
	}
	/// <summary>
	/// Same pattern as SetGridCellBrid, for the cells returned by GetPushCell.
	/// </summary>
	public int SetGridCellPush(int x, int y){
		List<GridCell> resultList = this.gameLogic.GetPushCell(x, y);
		int resultInt = resultList.Count;
		foreach (GridCell sonCell in resultList)
		{
			
			if (sonCell.Type.Effect == BunEffect.Counter)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, sonCell.Type.Action, sonCell.Type.Count - resultInt);
			}
			if (sonCell.Type.Effect == BunEffect.Push && sonCell.x == x && sonCell.y == y)
			{
				sonCell.Bun.Type = new TypeSet(sonCell.Type.Effect, sonCell.Type.Set, BunAction.Move, 1);
			}
			if (sonCell.Type.Effect == BunEffect.Score)
			{
				resultInt *= sonCell.Type.Count;
			}
			sonCell.Bun.Status = BunStatus.Die;
		}
		
		return resultInt;		
	}
	/// <summary>
	/// Wraps GameLogic's by-ref fill into a fresh list, so callers always get a new ArrayList.
	/// </summary>
	public System.Collections.ArrayList GetNextCells(int x, int y)
	{
		System.Collections.ArrayList resultList = new System.Collections.ArrayList();
		this.gameLogic.GetNextCells(x, y, ref resultList);
		return resultList;
	}
	/// <summary>
	/// These short methods forward directly to gameLogic, so other components can reach board rules
	/// through the singleton.
	/// </summary>
	public void SetTempTools()
	{
		this.gameLogic.setTempTools();
	}

	public GridCell GetBugSonCell(int x, int y)
	{
		return this.gameLogic.GetBugSonCell(x, y);
	}

	public int FindPositionToLeftX(GridCell cell)
	{
		return this.gameLogic.FindPositionToLeftX(cell);
	}

	public int FindPositionToFallY(GridCell cell)
	{
		return this.gameLogic.FindPositionToFallY(cell);
	}

	public void CheckTableBunEmpty()
	{
		this.gameLogic.CheckTableBunEmpty();
	}

	public void CheckTableBunFall()
	{
		this.gameLogic.CheckTableBunFall();
	}

	public void CheckTableBunLeft()
	{
		this.gameLogic.CheckTableBunLeft();
	}

	public void BunFallColumn(int x, int y)
	{
		this.gameLogic.BunFallColumn(x, y);
	}

	public void SetGridCellType(int x, int y, TypeSet type)
	{
		this.gameLogic.SetGridCellType(x, y, type);
	}

	/// <summary>
	/// Bounds-checks against the current table size. Rows scrolled below curRowIndex count as
	/// outside the board; for example, with curRowIndex 3, y = 2 returns null.
	/// </summary>
	public GridCell GetGridCellByXY(int x, int y)
	{
		if (x < 0 || y < LoadingController.curRowIndex || x >= BunTableController.normalGridColumnCount || y >= BunTableController.normalGridRowCount)
			return null;
		
		return this.gameLogic.GameGrid[x, y];
	}

	/// <summary>
	/// Adds val to the Rest of a matching target. Targets unlock in list order: scanning stops at
	/// the first entry whose predecessor still has Rest below Total. With A(Total 10, Rest 4)
	/// first, only A can be updated.
	/// </summary>
	public void SetGameTarget(BunEffect effect, BunType type, int val)
	{
		for (int i = 0; i < LoadingController.gameTarget.List.Count; i++)
		{
			TargetValue tValue = (TargetValue)LoadingController.gameTarget.List[i];
			if (i > 0)
			{
				TargetValue tValuePre = (TargetValue)LoadingController.gameTarget.List[i-1];
				if (tValuePre.Rest < tValuePre.Total)
				{
					break;
				}
			}
			if (tValue.Effect == effect && tValue.Type == type)
			{
				tValue.Rest += val;
                // Writes the changed value back into the list after casting it out.
                LoadingController.gameTarget.List[i] = tValue;
			}
		}
	}
	
    /// <summary>
    /// Waits 0.1 s per row before allowing play. For example, 9 rows gives 0.9 s.
    /// </summary>
    IEnumerator LoadTableToFullScreenWithDelay()
    {
        yield return new WaitForSeconds(0.1f * BunTableController.normalGridRowCount);
		LoadingController.gameStatus.playStatus = PlayStatus.Pause;
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }
    /// <summary>
    /// Places a pooled bun under the table at its grid position. It stores the resulting world
    /// position in CellPos, which is the per-cell position GameLogic reads.
    /// </summary>
    private GameObject CreateNewBunWithGridXY(int x, int y)
    {		
        Vector3 pos = GridPos[x, y];
		
        GameObject go = this.poolSpriteBun.Spawn(pos, Quaternion.identity);
        go.transform.parent = this.gameObject.transform;
        // The x and y of GridPos are applied as local coordinates under the table, with z forced
        // to 0.
        go.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        go.transform.localRotation = new Quaternion(0, 0, 0, 0);

        this.gameLogic.CellPos[x, y] = go.transform.position;
        return go;
    }
    /// <summary>
    /// Same placement as CreateNewBunWithGridXY, but with no cell record. It is used for transient
    /// sprites such as the push movers.
    /// </summary>
    public GameObject CreateNewBunWithPos(Vector3 pos)
    {
        GameObject go = this.poolSpriteBun.Spawn(pos, Quaternion.identity);
        go.transform.parent = this.gameObject.transform;
        go.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        go.transform.localRotation = new Quaternion(0, 0, 0, 0);
        return go;
    }

    private GameObject CreateNewCornerWithGridXY(int x, int y)
    {
        Vector3 pos = GridPos[x, y];

        GameObject go = this.poolSpriteCorner.Spawn(pos, Quaternion.identity);
        go.transform.parent = this.gameObject.transform;
        // The corner sits 8 left and 12 down from the cell centre, at z −8.
        go.transform.localPosition = new Vector3(pos.x - 8, pos.y - 12, -8);
		
        go.transform.localRotation = new Quaternion(0, 0, 0, 0);
		
        return go;
    }

    /// <summary>
    /// Spawns a cell frame at z −1 and links it into GameGrid, which setFrameBackground relies on.
    /// </summary>
    private GameObject CreateNewFrameWithGridXY(int x, int y)
    {
        Vector3 pos = GridPos[x, y];

        GameObject go = this.poolSpriteFrame.Spawn(pos, Quaternion.identity);
        go.transform.parent = this.gameObject.transform;
        go.transform.localPosition = new Vector3(pos.x, pos.y, -1);
        go.transform.localRotation = new Quaternion(0, 0, 0, 0);

        this.gameLogic.GameGrid[x, y].Frame = go.GetComponent<SpriteBunFrame>();
        return go;
    }
    /// <summary>
    /// Picks the SpriteBun under a screen point by raycasting from the game camera, limited to that
    /// camera's culling mask. It returns null when nothing is hit or the hit object has no
    /// SpriteBun.
    /// </summary>
    private SpriteBun FindOneBunWithPosition(Vector2 pos)
    {
        if (null == this.myFrontCamera)
        {
            GameObject go = GameObject.Find("Camera-UIRoot3D-Front");
            if (null != go)
            {
                myFrontCamera = go.GetComponent<Camera>();
            }
        }
        RaycastHit hit;
        hit = new RaycastHit();
        Ray ray = GameLevelController.Instance.GameCamera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, GameLevelController.Instance.GameCamera.cullingMask))
        {
            return hit.transform.GetComponent<SpriteBun>();
        }
        return null;
    }
    /// <summary>
    /// Callback for the pools' ForEach. It clears bun status and type and frame contents before
    /// deactivating, so reused sprites start empty.
    /// </summary>
    private void DisableGameObject(GameObject go)
    {
        if (go == null) 
            return;
        SpriteBun bun = go.GetComponent<SpriteBun>();
        SpriteBunFrame frame = go.GetComponent<SpriteBunFrame>();
        if (null != bun)
        {
            bun.Status = BunStatus.Empty;
            bun.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }
        if (null != frame)
        {
            frame.SetEmpty();
        }
        go.SetActive(false);
    }
    /// <summary>
    /// Previews a power-up's reach when a bun is pressed. Repeat calls for the same bun do nothing.
    /// Otherwise the old group's highlight is cleared and the new group is highlighted, skipping
    /// Wall and empty cells.
    /// </summary>
    public void updateEffectGroup(SpriteBun bun, BunEffect effect)
    {
        if (preEffectGroup.CenterBun != null && preEffectGroup.CenterBun == bun)
            return;
        preEffectGroup.CenterBun = bun;
        for (int i = 0; i < preEffectGroup.GroupList.Count; i++)
        {
            preEffectGroup.GroupList[i].Bun.setFrameImage(false);
        }
        // Effects not listed here keep the previous GroupList, which is then highlighted again
        // below.
        switch (effect)
        {
            case BunEffect.Bomb:
                preEffectGroup.GroupList = this.gameLogic.GetBombCell(bun.X, bun.Y);
                break;
            case BunEffect.Cross:
                preEffectGroup.GroupList = this.gameLogic.GetCrossCell(bun.X, bun.Y);
                break;
            case BunEffect.Colour:
                preEffectGroup.GroupList = this.gameLogic.GetColourCell(bun.X, bun.Y);
                break;
			case BunEffect.Push:
                preEffectGroup.GroupList = this.gameLogic.GetPushCell(bun.X, bun.Y);
                break;
            case BunEffect.Brid:
                preEffectGroup.GroupList = this.gameLogic.GetBridCell(bun.X, bun.Y);
                break;			
        }
        SpriteBun curBun = null;
        for (int i = 0; i < preEffectGroup.GroupList.Count; i++)
        {
            curBun = preEffectGroup.GroupList[i].Bun;
            switch (curBun.Type.Effect)
            {
                case BunEffect.Wall:
                    break;
                default:
                    if (curBun.Type.Set != BunType.Empty)
                    {
                        curBun.setFrameImage(true);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Clears the preview highlight and forgets the centre bun, so the next updateEffectGroup call
    /// always recomputes.
    /// </summary>
    public void endEffectGroup()
    {
        preEffectGroup.CenterBun = null;
        for(int i=0;i< preEffectGroup.GroupList.Count; i++)
        {
            preEffectGroup.GroupList[i].Bun.setFrameImage(false);
        }
        preEffectGroup.GroupList.Clear();
    }
    /// <summary>
    /// Picks random live buns as attack targets: visible rows only, excluding Wall, Pet, empty and
    /// non-Yes buns. It stops at 8 hits or after 20 draws. The same cell can be drawn twice and so
    /// appear twice.
    /// </summary>
    public List<SpriteBun> GetAttackTargetList()
    {
        List<SpriteBun> result = new List<SpriteBun>();
        int triesLeft = 20;
        int rows = LoadingController.gameSize.rows;
        int cols = LoadingController.gameSize.columns;
        int startRow = LoadingController.curRowIndex;
        int ry = 0, rx = 0;
        SpriteBun curBun = null;
        do{
            // Random.Range with int arguments excludes the upper bound, so picks stay within rows
            // startRow to rows−1 and columns 0 to cols−1.
            ry = UnityEngine .Random.Range(startRow, rows);
            rx = UnityEngine.Random.Range(0, cols);
            curBun = this.gameLogic.GameGrid[rx, ry].Bun;
            if (null != curBun)
            {
                switch(curBun.Type.Effect)
                {
                    case BunEffect.Wall:
                    case BunEffect.Pet:
                        break;
                    default:
                        if (curBun.Type.Set != BunType.Empty && curBun.Status == BunStatus.Yes)
                        {
                            result.Add(this.gameLogic.GameGrid[rx, ry].Bun);
                        }
                        break;
                }
            }
            triesLeft--;
        } while (triesLeft > 0 && result.Count < 8);
        Debug.Log(result.Count);
        return result;
    }
}
