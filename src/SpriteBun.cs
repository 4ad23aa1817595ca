/*
 * Runs one board cell's piece as a per-frame state machine keyed on Status. Update calls one
 * handler for the current status. The handlers change the piece's type and status, or start iTween
 * moves and shrink animations whose completion callbacks set the next status for a later frame.
 * Taps come in through OnMouseDown and dragged tools through OnTouchEvent; both have
 * BunTableController resolve the hit, then add to the score, move count and meter values kept in
 * static LoadingController fields. Setting Type writes through to the table's grid cell, and
 * setting Status keeps LoadingController.runningBunCount in step with how many pieces have left
 * Yes.
 */
using System;
using System.Collections;
using UnityEngine;
public class SpriteBun : MonoBehaviour
{
	/// <summary>
	/// Main sprite of the piece. SetBunImage fills it from this GameObject's tk2dSprite component
	/// the first time it finds it null.
	/// </summary>
	private tk2dSprite bunSprite;

	/// <summary>
	/// The bug this piece grows out of, assigned by that bug's OnBunYes. OnBunBug reads its Y, so
	/// it must be assigned before Status becomes Bug.
	/// </summary>
	private SpriteBun TargetBun;

	/// <summary>
	/// Corner overlay sprite. SetBunFaceImage falls back to this GameObject's tk2dSprite component
	/// when it is null.
	/// </summary>
	private tk2dSprite cornerSprite;

	private int counter;

	/// <summary>
	/// Scale captured when the piece first reaches Yes in OnBunBorn; OnBunBuged restores it after
	/// the bug stretch animation.
	/// </summary>
	private Vector3 originalScale;

	/// <summary>
	/// True while a tool is being dragged over this piece; OnMouseDown ignores taps while it is
	/// set.
	/// </summary>
	private bool isDragMode;

	/// <summary>
	/// Board size read once when the field is initialised; only Index uses it, through its column
	/// count.
	/// </summary>
	public GameSizeItem curSize = LoadingController.gameSize;

	/// <summary>
	/// Grid column and row start at -1 until the table places the piece. The Type setter passes
	/// them to SetGridCellType, so they need real values before Type is assigned.
	/// </summary>
	private int x = -1;

	private int y = -1;

	/// <summary>
	/// End point for the fall, shift-left, reborn and bug moves that MoveToPosition runs.
	/// </summary>
	private Vector3 targetPosition = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// The initializer writes the field directly, so no grid update happens until the first
	/// assignment through Type.
	/// </summary>
	private TypeSet type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);

	/// <summary>
	/// New pieces start in Born, and Update keeps calling OnBunBorn until play starts.
	/// </summary>
	private BunStatus bunStatus = BunStatus.Born;

	public int X
	{
		get
		{
			return this.x;
		}
		set
		{
			this.x = value;
		}
	}

	public int Y
	{
		get
		{
			return this.y;
		}
		set
		{
			this.y = value;
		}
	}

	public tk2dSprite BunSprite
	{
		get
		{
			return this.bunSprite;
		}
		set
		{
			this.bunSprite = value;
		}
	}

	public Vector3 TargetPosition
	{
		get
		{
			return this.targetPosition;
		}
		set
		{
			this.targetPosition = value;
		}
	}

	public TypeSet Type
	{
		get
		{
			return this.type;
		}
		set
		{
			this.type = value;
			// Every assignment, including ones that rebuild an equal value, is pushed to the grid
			// cell at (X, Y), so the table's copy of this cell stays matched with the piece.
			BunTableController.Instance.SetGridCellType(this.X, this.Y, this.Type);
		}
	}

	public BunStatus Status
	{
		get
		{
			return this.bunStatus;
		}
		set
		{
			// Leaving Yes adds one to runningBunCount and coming back to Yes takes one off. Moves
			// that stay outside Yes change nothing. Example: Yes→Die adds 1, Die→Dieing and
			// Dieing→Died leave it, Died→Yes removes 1, for a net of zero. Born→Yes is excluded
			// from the decrement because a new piece was never counted.
			BunStatus oldStatus = this.Status;
			this.bunStatus = value;
			if (oldStatus == BunStatus.Yes && value != BunStatus.Yes)
			{
				LoadingController.runningBunCount++;
			}
			if (oldStatus != BunStatus.Born && oldStatus != BunStatus.Yes && value == BunStatus.Yes)
			{
				LoadingController.runningBunCount--;
			}
		}
	}

	public tk2dSprite CornerSprite
	{
		get
		{
			return this.cornerSprite;
		}
		set
		{
			this.cornerSprite = value;
		}
	}

	public int Counter
	{
		get
		{
			return this.counter;
		}
		set
		{
			this.counter = value;
		}
	}

	public int Index
	{
		get
		{
			// Row-major index: with 8 columns, X = 3 and Y = 2 give 3 + 2 × 8 = 19.
			return this.X + this.Y * this.curSize.columns;
		}
	}

	public void Log(string Name)
	{
	}

	private void Awake()
	{
	}

	private void Start()
	{
		// A collider is required for Unity to send OnMouseDown to this object, so one is added
		// when none exists. The box is made square in the view plane by copying x into y, and its
		// depth is fixed at 10.
		if (base.collider == null)
		{
			BoxCollider boxCollider = base.gameObject.AddComponent<BoxCollider>();
			Vector3 extents = boxCollider.extents;
			extents.x *= 160.525f;
			extents.y = extents.x;
			extents.z = 10f;
			boxCollider.extents = extents;
		}
	}

	private void Update()
	{
		// Runs at most one handler per frame. Statuses without a case, such as Dieing and
		// Reborning, do nothing while their tween runs. Yes runs OnBunYes on every frame the piece
		// is idle.
		switch (this.Status)
		{
		case BunStatus.Unlock:
			this.OnBunCageUnlock();
			break;
		case BunStatus.Skin:
			this.OnBunGuidSkin();
			break;
		case BunStatus.Decrease:
			this.OnBunCounterDecrease();
			break;
		case BunStatus.Bug:
			this.OnBunBug();
			break;
		case BunStatus.BugingVertical:
			this.OnBunVerticalBuging();
			break;
		case BunStatus.BugingHorizontal:
			this.OnBunHorizontalBuging();
			break;
		case BunStatus.Buged:
			this.OnBunBuged();
			break;
		case BunStatus.Empty:
			this.OnBunEmpty();
			break;
		case BunStatus.Yes:
			this.OnBunYes();
			break;
		case BunStatus.Born:
			this.OnBunBorn();
			break;
		case BunStatus.Reborn:
			this.OnBunReborn();
			break;
		case BunStatus.Reborned:
			this.OnBunReborned();
			break;
		case BunStatus.Die:
			this.OnBunDie();
			break;
		case BunStatus.Died:
			this.OnBunDied();
			break;
		case BunStatus.Fall:
			this.OnBunFall();
			break;
		case BunStatus.Falling:
			this.OnBunFalling();
			break;
		case BunStatus.Falled:
			this.OnBunFalled();
			break;
		case BunStatus.Left:
			this.OnBunLeft();
			break;
		case BunStatus.Lefting:
			this.OnBunLefting();
			break;
		case BunStatus.Lefed:
			this.OnBunLefted();
			break;
		}
	}

	public void OnTouchEnd()
	{
		this.isDragMode = false;
	}

	/// <summary>
	/// Handles a tool being dragged from the shop onto this piece. While the drag continues it
	/// highlights the affected group, and on release it spends the tool, applies its effect and
	/// adds the score.
	/// </summary>
	public void OnTouchEvent(Hashtable ht)
	{
		// Rows below curRowIndex don't react to drags.
		if (this.Y < LoadingController.curRowIndex)
		{
			return;
		}
		string phase = (string)ht[GuiDrag.TOUCH_PHASE];
		string name = (string)ht[GuiDrag.TOUCH_LAYER_NAME];
		// The null check has to come first, because GetEffectByName calls Equals on the name.
		// Names that don't belong to a tool map to Bun and are ignored.
		if (name == null || this.GetEffectByName(name) == BunEffect.Bun)
		{
			return;
		}
		int layerId = (int)ht[GuiDrag.TOUCH_LAYER_ID];
		// A layer id above 1 counts as the drag being over this piece; anything else clears drag
		// mode.
		if (layerId > 1)
		{
			this.isDragMode = true;
			// Refreshes the highlighted group for every drag event, so the preview follows the
			// finger.
			BunTableController.Instance.updateEffectGroup(this, this.GetEffectByName(name));
			if (phase.Equals(GuiDrag.PHASE_END))
			{
				BottonShowTeach.isPast = true;
				this.isDragMode = false;
				this.setFrameImage(false);
				BunEffect effectByName = this.GetEffectByName(name);
				// One unit of the tool is taken from the stored inventory before its effect runs.
				this.ConsumeToolByEffect(effectByName);
				// The piece's own effect is counted toward the level target here, before Type is
				// overwritten below.
				BunTableController.Instance.SetGameTarget(this.Type.Effect, BunType.Other, 1);
				int hitCount = 0;
				// Push marks the cell's Count as 999 for a wall, 888 for a pet and 0 otherwise.
				// PushEffectAction keeps that Count, and OnBunDied reads 999 or 888 back to turn
				// the cleared cell into a wall or pet again. Push always scores as 16 hits.
				if (effectByName == BunEffect.Push)
				{
					BunTableController.Instance.PlayDiggerRolling();
					if (this.Type.Effect == BunEffect.Wall)
					{
						this.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Move, 999);
					}
					else if (this.Type.Effect == BunEffect.Pet)
					{
						this.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Move, 888);
					}
					else
					{
						this.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Move, 0);
					}
					this.PushEffectAction();
					hitCount = 16;
				}
				else
				{
					// The other tools get their hit count from the table first, then overwrite
					// Type with the same 999/888 marker. Ordinary cells get Count 1, which tells
					// OnBunDied that the area effect has already fired. Example: a bomb on a wall
					// leaves Bomb/999, which OnBunDied turns into Bun/999 and then back into a
					// Wall.
					switch (effectByName)
					{
					case BunEffect.Score:
						this.Type = new TypeSet(BunEffect.Score, BunType.Other, BunAction.Move, 2);
						hitCount = BunTableController.Instance.OnBunHit(this);
						break;
					case BunEffect.Step:
						this.Type = new TypeSet(BunEffect.Step, BunType.Other, BunAction.Move, 3);
						hitCount = BunTableController.Instance.OnBunHit(this);
						break;
					case BunEffect.Bomb:
						BunTableController.Instance.PlayBombexplosion();
						hitCount = BunTableController.Instance.SetGridCellBomb(this.X, this.Y);
						if (this.Type.Effect == BunEffect.Wall)
						{
							this.Type = new TypeSet(BunEffect.Bomb, BunType.Other, BunAction.Move, 999);
						}
						else if (this.Type.Effect == BunEffect.Pet)
						{
							this.Type = new TypeSet(BunEffect.Bomb, BunType.Other, BunAction.Move, 888);
						}
						else
						{
							this.Type = new TypeSet(BunEffect.Bomb, BunType.Other, BunAction.Move, 1);
						}
						break;
					case BunEffect.Colour:
						BunTableController.Instance.PlayBombexplosion();
						hitCount = BunTableController.Instance.SetGridCellColour(this.X, this.Y);
						if (this.Type.Effect == BunEffect.Wall)
						{
							this.Type = new TypeSet(BunEffect.Colour, BunType.Other, BunAction.Move, 999);
						}
						else if (this.Type.Effect == BunEffect.Pet)
						{
							this.Type = new TypeSet(BunEffect.Colour, BunType.Other, BunAction.Move, 888);
						}
						else
						{
							this.Type = new TypeSet(BunEffect.Colour, BunType.Other, BunAction.Move, 1);
						}
						break;
					case BunEffect.Cross:
						BunTableController.Instance.PlayElectricity();
						hitCount = BunTableController.Instance.SetGridCellCross(this.X, this.Y);
						if (this.Type.Effect == BunEffect.Wall)
						{
							this.Type = new TypeSet(BunEffect.Cross, BunType.Other, BunAction.Move, 999);
						}
						else if (this.Type.Effect == BunEffect.Pet)
						{
							this.Type = new TypeSet(BunEffect.Cross, BunType.Other, BunAction.Move, 888);
						}
						else
						{
							this.Type = new TypeSet(BunEffect.Cross, BunType.Other, BunAction.Move, 1);
						}
						break;
					case BunEffect.Brid:
						BunTableController.Instance.PlayBrid();
						// Using the Brid tool empties its meter and resets the meter's sprite and
						// effects, the same state OnMouseDown shows below 20 percent.
						LoadingController.bridScore = 0;
						BunTableController.Instance.BridSparks.SetActive(false);
						BunTableController.Instance.BridLightn.SetActive(false);
						BunTableController.Instance.Brid.spriteName = "brid_0";
						hitCount = BunTableController.Instance.SetGridCellBrid(this.X, this.Y);
						if (this.Type.Effect == BunEffect.Wall)
						{
							this.Type = new TypeSet(BunEffect.Brid, BunType.Other, BunAction.Move, 999);
						}
						else if (this.Type.Effect == BunEffect.Pet)
						{
							this.Type = new TypeSet(BunEffect.Brid, BunType.Other, BunAction.Move, 888);
						}
						else
						{
							this.Type = new TypeSet(BunEffect.Brid, BunType.Other, BunAction.Move, 1);
						}
						break;
					}
					// Die starts the clear sequence through OnBunDie on the next frame. The Push
					// branch skips this because PushEffectAction sets Died itself.
					this.Status = BunStatus.Die;
				}
				// Example: with bunScore 10, a Push gives 10 × 16 = 160. Unlike a tap, a tool use
				// spends no move and doesn't fill the rocket or Brid meters.
				int score = LoadingController.bunScore * hitCount;
				LoadingController.gameStatus.totalScore += (ulong)score;
				BunTableController.Instance.SetGameTarget(BunEffect.Score, BunType.Other, score);
				BunTableController.Instance.endEffectGroup();
			}
			// Start and down phases only set drag mode; the effect is applied on release alone.
			if (phase.Equals(GuiDrag.PHASE_START))
			{
				this.isDragMode = true;
			}
			if (phase.Equals(GuiDrag.PHASE_DOWN))
			{
				this.isDragMode = true;
			}
		}
		else
		{
			this.isDragMode = false;
		}
	}

	/// <summary>
	/// Handles a tap. Taps are blocked below the current row, during a drag and within 0.1 s of the
	/// last accepted tap. They only count while the game is playing, the target bar is shown and
	/// this piece is idle.
	/// </summary>
	public void OnMouseDown()
	{
		if (this.Y < LoadingController.curRowIndex)
		{
			return;
		}
		if (this.isDragMode)
		{
			return;
		}
		bool hitCounted = false;
		// durationGameTime is static, so the 0.1 s gap applies across all pieces, not per piece.
		if (Time.time - LoadingController.durationGameTime < 0.1)
		{
			return;
		}
		LoadingController.durationGameTime = Time.time;
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play && LoadingController.isTargetBarShow && this.Status == BunStatus.Yes)
		{
			int hitCount = 0;
			// Blockers such as Pet, Cage, Wall and Mud give no hits when tapped directly; they are
			// only cleared by the effects around them.
			switch (this.Type.Effect)
			{
			case BunEffect.Bun:
			case BunEffect.Second:
			case BunEffect.Score:
			case BunEffect.Step:
			case BunEffect.Counter:
				hitCount = BunTableController.Instance.OnBunHit(this);
				break;
			case BunEffect.Bomb:
				BunTableController.Instance.PlayBombexplosion();
				hitCount = BunTableController.Instance.SetGridCellBomb(this.X, this.Y);
				break;
			case BunEffect.Colour:
				BunTableController.Instance.PlayBombexplosion();
				hitCount = BunTableController.Instance.SetGridCellColour(this.X, this.Y);
				break;
			case BunEffect.Cross:
				BunTableController.Instance.PlayBombexplosion();
				BunTableController.Instance.PlayElectricity();
				hitCount = BunTableController.Instance.SetGridCellCross(this.X, this.Y);
				break;
			case BunEffect.Push:
				BunTableController.Instance.PlayDiggerRolling();
				this.PushEffectAction();
				hitCount = 16;
				break;
			case BunEffect.Brid:
				hitCount = BunTableController.Instance.SetGridCellBrid(this.X, this.Y);
				break;
			case BunEffect.Pet:
			case BunEffect.Cage:
			case BunEffect.Wood:
			case BunEffect.Wall:
			case BunEffect.Bug:
			case BunEffect.Grass:
			case BunEffect.Guid:
			case BunEffect.Mud:
				break;
			default:
				this.Log("HitOther");
				break;
			}
			// The sound is chosen by size, with fewer than 10 hits playing the match sound. That
			// includes a tap on a blocker, which scores 0.
			if (hitCount < 10)
			{
				BunTableController.Instance.PlayBlocksmatched();
			}
			else
			{
				BunTableController.Instance.PlayBlockturn();
			}
			// A move is spent only in move-limited levels and only when something was hit; a tap
			// that clears nothing costs no move and scores nothing.
			if (hitCount > 0)
			{
				if (LoadingController.gameTarget.Set == TargetSet.Move) LoadingController.gameTarget.Rest--;
				int score = LoadingController.bunScore * hitCount;
				LoadingController.gameStatus.totalScore += (ulong)score;
				// Both meter sprites are looked up by name on every scoring tap, so objects with
				// these names must exist in the scene.
				UISprite rocketBar = GameObject.Find("rocket_progress").GetComponent<UISprite>();
				UISprite bridBar = GameObject.Find("Sprit_brid").GetComponent<UISprite>();
				// Both meters get the same score. Each one picks a sprite in 20 percent steps of
				// its threshold. Example: if ROCKET_SET_SCORE were 1000, a total of 650 would show
				// rocket_60.
				LoadingController.rocketScore += score;
				LoadingController.bridScore += score;
				if (LoadingController.rocketScore >= Const.ROCKET_SET_SCORE)
				{
					rocketBar.spriteName = "rocket_100";
					// rocketReady makes the start sound play once per fill. It goes back to 0 only
					// when the meter falls below 20 percent.
					if (GameLevelController.Instance.rocketReady == 0)
					{
						BunTableController.Instance.PlayRocketStart();
						GameLevelController.Instance.rocketReady++;
					}
					BunTableController.Instance.Sparks.SetActive(true);
					BunTableController.Instance.Rocket.SetActive(true);
				}
				else if (LoadingController.rocketScore >= Const.ROCKET_SET_SCORE * 0.8)
				{
					rocketBar.spriteName = "rocket_80";
				}
				else if (LoadingController.rocketScore >= Const.ROCKET_SET_SCORE * 0.6)
				{
					rocketBar.spriteName = "rocket_60";
				}
				else if (LoadingController.rocketScore >= Const.ROCKET_SET_SCORE * 0.4)
				{
					rocketBar.spriteName = "rocket_40";
				}
				else if (LoadingController.rocketScore >= Const.ROCKET_SET_SCORE * 0.2)
				{
					rocketBar.spriteName = "rocket_20";
				}
				else
				{
					rocketBar.spriteName = "rocket_0";
					GameLevelController.Instance.rocketReady = 0;
				}
				// The Brid meter works like the rocket meter and plays the same start sound.
				if (LoadingController.bridScore >= Const.BRID_SET_SCORE)
				{
					bridBar.spriteName = "brid_100";
					if (GameLevelController.Instance.bridReady == 0)
					{
						BunTableController.Instance.PlayRocketStart();
						GameLevelController.Instance.bridReady++;
					}
					BunTableController.Instance.BridSparks.SetActive(true);
					BunTableController.Instance.BridLightn.SetActive(true);
				}
				else if (LoadingController.bridScore >= Const.BRID_SET_SCORE * 0.8)
				{
					bridBar.spriteName = "brid_80";
				}
				else if (LoadingController.bridScore >= Const.BRID_SET_SCORE * 0.6)
				{
					bridBar.spriteName = "brid_60";
				}
				else if (LoadingController.bridScore >= Const.BRID_SET_SCORE * 0.4)
				{
					bridBar.spriteName = "brid_40";
				}
				else if (LoadingController.bridScore >= Const.BRID_SET_SCORE * 0.2)
				{
					bridBar.spriteName = "brid_20";
				}
				else
				{
					bridBar.spriteName = "brid_0";
					GameLevelController.Instance.bridReady = 0;
				}
				BunTableController.Instance.SetGameTarget(BunEffect.Score, BunType.Other, LoadingController.bunScore * hitCount);
				hitCounted = true;
			}
		}
		// hitCounted stays false when the hit did not count, so the wrong-hit hint is shown.
		if (!hitCounted && BunTableController.Instance.PlayYes)
		{
			BunTableController.Instance.HitWrongTips(this);
		}
		// Every tap that gets past the debounce resets this timer, even one that scored nothing.
		LoadingController.lastMoveTime = 0f;
	}

	/// <summary>
	/// Starts the row-clearing animation for a Push. It pauses play, empties this cell at once and
	/// sends one ball along this row and one back along the row Y - 1.
	/// </summary>
	public void PushEffectAction()
	{
		// Waiting blocks new taps, because OnMouseDown only scores while the game is playing.
		LoadingController.gameStatus.playStatus = PlayStatus.Waiting;
		int curRowIndex = LoadingController.curRowIndex;
		// Saved so OnBunDied can give a restored wall or pet its normal size back.
		LoadingController.bunNormalScale = base.transform.localScale;
		// The Count is carried over so that OnBunDied still sees the 999/888 marker. Setting Died
		// makes the next frame run OnBunDied.
		this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		this.Status = BunStatus.Died;
		this.SetBunImage();
		// Columns 0 and 7 are used as the row's two ends. Both balls start 20 units down and to
		// the side of those end pieces.
		GridCell rowStartCell = BunTableController.Instance.GetGridCellByXY(0, this.Y);
		GridCell rowEndCell = BunTableController.Instance.GetGridCellByXY(7, this.Y);
		Vector3 position = rowStartCell.Bun.transform.position;
		Vector3 rowEndPosition = rowEndCell.Bun.transform.position;
		position = new Vector3(position.x - 20f, position.y - 20f, position.z);
		rowEndPosition = new Vector3(rowEndPosition.x - 20f, rowEndPosition.y - 20f, rowEndPosition.z);
		float firstCellX = BunTableController.Instance.GetGridCellByXY(0, curRowIndex).Bun.transform.position.x;
		float secondCellX = BunTableController.Instance.GetGridCellByXY(1, curRowIndex).Bun.transform.position.x;
		// Half the gap between two neighbouring pieces in the current row. Example: x values of
		// 100 and 140 give 20.
		float halfSpacing = Mathf.Abs((firstCellX - secondCellX) / 2f);
		Vector3 secondBallOffset = new Vector3(halfSpacing, halfSpacing, -5f);
		Vector3 localScale = new Vector3(20f, 20f, 20f);
		GameObject original = Resources.Load("mask ball 17") as GameObject;
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
		gameObject.transform.position = position;
		gameObject.transform.localScale = localScale;
		gameObject.SetActive(true);
		BunTableController.Instance.DoPushEffectFromLeft(gameObject, rowEndPosition, this.X, this.Y);
		GridCell belowEndCell = BunTableController.Instance.GetGridCellByXY(7, this.Y - 1);
		GridCell belowStartCell = BunTableController.Instance.GetGridCellByXY(0, this.Y - 1);
		// The second ball only runs when the table returns a cell for row Y - 1.
		if (belowEndCell != null)
		{
			Vector3 belowEndPosition = belowEndCell.Bun.transform.position;
			Vector3 belowStartPosition = belowStartCell.Bun.transform.position;
			belowEndPosition = new Vector3(belowEndPosition.x + 20f, belowEndPosition.y - 20f, position.z);
			belowStartPosition = new Vector3(belowStartPosition.x + 20f, belowStartPosition.y - 20f, rowEndPosition.z);
			GameObject secondBallPrefab = Resources.Load("mask ball 17") as GameObject;
			GameObject secondBall = (GameObject)UnityEngine.Object.Instantiate(secondBallPrefab);
			secondBall.transform.position = belowEndPosition;
			secondBall.transform.position += secondBallOffset;
			secondBall.transform.localScale = localScale;
			secondBall.SetActive(true);
			// Row passed to the second ball: Y - 1 when that row exists, otherwise Y + 1.
			int y = this.Y;
			if (y - 1 >= 0)
			{
				y--;
			}
			else
			{
				y++;
			}
			// Runs as a coroutine on this piece, so it stops if this piece's GameObject is
			// disabled or destroyed.
			base.StartCoroutine(BunTableController.Instance.DoPushEffectFromRight(secondBall, belowStartPosition, this.X, y));
		}
	}

	/// <summary>
	/// Waits for play to start, then draws the piece and makes it idle. The Born→Yes step doesn't
	/// change runningBunCount.
	/// </summary>
	public void OnBunBorn()
	{
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
		{
			this.SetBunImage();
			this.Status = BunStatus.Yes;
			this.originalScale = base.gameObject.transform.localScale;
		}
	}

	/// <summary>
	/// Refills an emptied cell with a random colour piece and tweens it to targetPosition. The
	/// completion callback sets Reborned, and the next frame turns that into Yes.
	/// </summary>
	public void OnBunReborn()
	{
		base.transform.localScale = BunTableController.normalScaleVector3;
		// The integer overload of Random.Range excludes the upper bound, so colourType is 1 to 5, one of
		// five colour types.
		int colourType = UnityEngine.Random.Range(1, 6);
		if (colourType > 5)
		{
			colourType = 5;
		}
		this.Type = new TypeSet(BunEffect.Bun, (BunType)colourType, BunAction.Move, 0);
		this.SetBunImage();
		// Reborning has no case in Update, so nothing runs for the piece until the tween calls
		// back.
		this.Status = BunStatus.Reborning;
		this.MoveToPosition(this, this.targetPosition, BunStatus.Reborn, iTween.EaseType.easeOutBounce, 0.25f);
	}

	public void OnBunReborned()
	{
		this.Status = BunStatus.Yes;
	}

	/// <summary>
	/// Empty cells are shrunk almost to nothing during loading so they can't be seen. The image is
	/// redrawn every frame this status lasts.
	/// </summary>
	public void OnBunEmpty()
	{
		if (LoadingController.gameStatus.playStatus == PlayStatus.Loading)
		{
			base.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
		}
		this.SetBunImage();
	}

	/// <summary>
	/// Turns this piece into a new, locked bug that slides from its parent bug's position to its
	/// own cell.
	/// </summary>
	public void OnBunBug()
	{
		this.Type = new TypeSet(BunEffect.Bug, BunType.Other, BunAction.Locked, 0);
		this.SetBunImage();
		if (this.Y == this.TargetBun.Y)
		{
			this.Status = BunStatus.BugingHorizontal;
		}
		else
		{
			this.Status = BunStatus.BugingVertical;
		}
		// BugingVertical is always passed here, so both stretch directions finish through
		// OnBugMoveComplete and end in Buged.
		this.MoveToPosition(this, this.TargetPosition, BunStatus.BugingVertical, iTween.EaseType.easeInOutCubic, 1f);
		BunTableController.Instance.PlayGrowing();
		string path = "GrowBomb";
		GameObject original = Resources.Load(path) as GameObject;
		// A growth effect is spawned where the piece is now, which is the parent bug's position
		// set in OnBunYes.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
		gameObject.transform.position = base.transform.position;
		gameObject.SetActive(true);
	}

	public void OnBunHorizontalBuging()
	{
		// Each frame moves 0.004 of scale from height to width until the height would reach zero;
		// OnBunBuged later restores originalScale.
		if (base.gameObject.transform.localScale.y - 0.004f > 0f)
		{
			base.gameObject.transform.localScale += new Vector3(0.004f, -0.004f, 0f);
		}
	}

	/// <summary>
	/// Mirror of the horizontal stretch: each frame moves 0.004 of scale from width to height.
	/// </summary>
	public void OnBunVerticalBuging()
	{
		if (base.gameObject.transform.localScale.x - 0.004f > 0f)
		{
			base.gameObject.transform.localScale += new Vector3(-0.004f, 0.004f, 0f);
		}
	}

	public void OnBunBuged()
	{
		base.gameObject.transform.localScale = this.originalScale;
		this.Status = BunStatus.Yes;
	}

	/// <summary>
	/// Runs every frame on each idle piece. It lets one bug spread into a neighbouring cell after a
	/// hit, unless a bug died since the flag was raised.
	/// </summary>
	public void OnBunYes()
	{
		// Moves or time used so far. Example: Total 30 and Rest 27 give 3, enough to allow
		// spreading.
		int usedAmount = LoadingController.gameTarget.Total - LoadingController.gameTarget.Rest;
		if (this.Type.Effect == BunEffect.Bug)
		{
			if (usedAmount > 1)
			{
				if (LoadingController.checkBugAfterHit == 1)
				{
					if (!LoadingController.hitAfterHasBugDied)
					{
						// The child is placed on its parent's position and told to move back to
						// its own cell. Clearing checkBugAfterHit stops any other bug from
						// spreading for the same hit.
						GridCell bugSonCell = BunTableController.Instance.GetBugSonCell(this.X, this.Y);
						if (bugSonCell != null)
						{
							bugSonCell.Bun.TargetBun = this;
							bugSonCell.Bun.TargetPosition = bugSonCell.Bun.transform.position;
							bugSonCell.Bun.transform.position = base.gameObject.transform.position;
							bugSonCell.Bun.Status = BunStatus.Bug;
							LoadingController.checkBugAfterHit = 0;
						}
					}
				}
			}
		}
		// When a bug died, the first idle piece to run this frame clears both flags, so no bug
		// spreads for that hit.
		if (LoadingController.hitAfterHasBugDied && LoadingController.checkBugAfterHit == 1)
		{
			LoadingController.hitAfterHasBugDied = false;
			LoadingController.checkBugAfterHit = 0;
		}
	}

	/// <summary>
	/// Breaks one layer off a cage or wood cell. The snow effect is placed 7 units in front of the
	/// piece.
	/// </summary>
	public void OnBunCageUnlock()
	{
		if (this.Type.Effect == BunEffect.Cage || this.Type.Effect == BunEffect.Wood)
		{
			Vector3 position = new Vector3(0f, 0f, -2f);
			Vector3 localScale = base.transform.localScale;
			position += new Vector3(0f, 0f, -5f);
			localScale = new Vector3(4f, 4f, 4f);
			string path = "Explosion_Snow";
			GameObject original = Resources.Load(path) as GameObject;
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
			gameObject.transform.position = base.transform.position;
			gameObject.transform.position += position;
			gameObject.transform.localScale = localScale;
			gameObject.SetActive(true);
			// Example: Count 2 becomes Count 1 and stays a cage. Count 1 counts toward the target
			// and frees a plain piece that keeps its colour.
			if (this.Type.Count > 1)
			{
				this.Type = new TypeSet(this.Type.Effect, this.Type.Set, BunAction.Move, this.Type.Count - 1);
				this.Status = BunStatus.Yes;
			}
			else
			{
				if (this.Type.Effect == BunEffect.Cage)
				{
					BunTableController.Instance.SetGameTarget(BunEffect.Cage, BunType.Other, 1);
				}
				if (this.Type.Effect == BunEffect.Wood)
				{
					BunTableController.Instance.SetGameTarget(BunEffect.Wood, BunType.Other, 1);
				}
				this.Type = new TypeSet(BunEffect.Bun, this.Type.Set, BunAction.Move, 0);
				this.Status = BunStatus.Yes;
			}
			this.SetBunImage();
		}
	}

	/// <summary>
	/// Shows the hit effect on a counter. While Count is above 0 it rebuilds the type with the same
	/// Count and returns to Yes; at 0 it starts the destroy animation.
	/// </summary>
	public void OnBunCounterDecrease()
	{
		if (this.Type.Effect == BunEffect.Counter)
		{
			Vector3 vector = new Vector3(0f, 0f, -2f);
			Vector3 localScale = base.transform.localScale;
			vector += new Vector3(0f, 0f, -5f);
			localScale = new Vector3(4f, 4f, 4f);
			string path = "Explosion_Snow";
			GameObject original = Resources.Load(path) as GameObject;
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
			gameObject.transform.position = base.transform.position;
			gameObject.transform.position += vector;
			gameObject.transform.localScale = localScale;
			gameObject.SetActive(true);
			if (this.Type.Count > 0)
			{
				this.Type = new TypeSet(this.Type.Effect, this.Type.Set, BunAction.Move, this.Type.Count);
				this.Status = BunStatus.Yes;
				this.SetBunImage();
			}
			else
			{
				this.Status = BunStatus.Dieing;
				this.AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
			}
		}
	}

	/// <summary>
	/// Only locked grass or Guid cells react. Each hit removes one layer. The last layer is
	/// destroyed, and OnBunDied then counts it because its Count is 1.
	/// </summary>
	public void OnBunGuidSkin()
	{
		if (this.Type.Action == BunAction.Locked)
		{
			if (this.Type.Effect == BunEffect.Grass || this.Type.Effect == BunEffect.Guid)
			{
				if (this.Type.Count > 1)
				{
					this.Type = new TypeSet(this.Type.Effect, this.Type.Set, BunAction.Locked, this.Type.Count - 1);
					this.SetBunImage();
					this.Status = BunStatus.Yes;
				}
				else
				{
					this.Status = BunStatus.Dieing;
					this.AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
				}
			}
		}
	}

	/// <summary>
	/// Turns a Die into the status for this piece's effect, then applies the hit to the
	/// neighbouring cells.
	/// </summary>
	public void OnBunDie()
	{
		if (this.Type.Effect == BunEffect.Grass || this.Type.Effect == BunEffect.Guid)
		{
			this.Status = BunStatus.Skin;
		}
		if (this.Type.Effect == BunEffect.Cage || this.Type.Effect == BunEffect.Wood)
		{
			this.Status = BunStatus.Unlock;
			BunTableController.Instance.PlayUnlock();
		}
		if (this.Type.Effect == BunEffect.Counter)
		{
			this.Status = BunStatus.Decrease;
		}
		if (this.Type.Effect == BunEffect.Bug)
		{
			this.Status = BunStatus.Dieing;
			this.AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
			LoadingController.hitAfterHasBugDied = true;
		}
		// Neighbouring bugs are destroyed and mark that a bug died. Every other neighbour is set
		// to Skin, which only does something for locked grass or Guid.
		ArrayList nextCells = BunTableController.Instance.GetNextCells(this.X, this.Y);
		foreach (GridCell gridCell in nextCells)
		{
			if (gridCell.Type.Effect == BunEffect.Bug)
			{
				LoadingController.hitAfterHasBugDied = true;
				gridCell.Bun.Status = BunStatus.Dieing;
				this.AniDestroyBun(gridCell.Bun, 0.0001f, Const.TimeByRemoveBun);
			}
			else
			{
				gridCell.Bun.Status = BunStatus.Skin;
			}
		}
		// Counter is on this list too, but it was moved to Decrease above, so the Status check
		// keeps it from being destroyed here as well.
		if (this.Type.Effect == BunEffect.Bun || this.Type.Effect == BunEffect.Bomb || this.Type.Effect == BunEffect.Brid || this.Type.Effect == BunEffect.Colour || this.Type.Effect == BunEffect.Cross || this.Type.Effect == BunEffect.Push || this.Type.Effect == BunEffect.Second || this.Type.Effect == BunEffect.Step || this.Type.Effect == BunEffect.Score || this.Type.Effect == BunEffect.Counter || this.Type.Effect == BunEffect.Pet || this.Type.Effect == BunEffect.Mud)
		{
			if (this.Status == BunStatus.Die)
			{
				this.Status = BunStatus.Dieing;
				this.AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
			}
		}
	}

	/// <summary>
	/// Settles a piece after its destroy animation. Each block below tests Type as left by the
	/// blocks before it, so order matters: a tool piece turned into Bun here still reaches the Bun
	/// block at the end.
	/// </summary>
	public void OnBunDied()
	{
		// Grass and Guid are counted and cleared only when their last layer (Count 1) is gone.
		if (this.Type.Count == 1)
		{
			if (this.Type.Effect == BunEffect.Grass || this.Type.Effect == BunEffect.Guid)
			{
				BunTableController.Instance.SetGameTarget(this.Type.Effect, BunType.Other, 1);
				this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
				BunTableController.Instance.PlayUnlock();
			}
		}
		if (this.Type.Effect == BunEffect.Bug)
		{
			BunTableController.Instance.SetGameTarget(BunEffect.Bug, BunType.Other, 1);
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
			BunTableController.Instance.PlayUnlock();
			LoadingController.hitAfterHasBugDied = true;
		}
		// Mud keeps its place with one fewer layer until Count reaches 1.
		if (this.Type.Effect == BunEffect.Mud)
		{
			if (this.Type.Count > 1)
			{
				this.Type = new TypeSet(this.Type.Effect, this.Type.Set, BunAction.Locked, this.Type.Count - 1);
			}
			else
			{
				BunTableController.Instance.SetGameTarget(BunEffect.Mud, BunType.Other, 1);
				this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
			}
		}
		// Every pet that reaches Died counts toward the target; one whose Count is 888 stays a
		// pet.
		if (this.Type.Effect == BunEffect.Pet)
		{
			BunTableController.Instance.SetGameTarget(BunEffect.Pet, BunType.Other, 1);
			if (this.Type.Count != 888)
			{
				this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
			}
		}
		if (this.Type.Effect == BunEffect.Counter)
		{
			if (this.Type.Count <= 0)
			{
				BunTableController.Instance.PlayBlockturn();
				BunTableController.Instance.SetGameTarget(BunEffect.Counter, BunType.Other, 1);
				this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
			}
		}
		// In timed levels the piece's Count is added to both Total and Rest; for example, Count 5
		// raises Rest from 12 to 17. The target is read into a local, changed and written back,
		// which updates it whether Target is a struct or a class.
		if (this.Type.Effect == BunEffect.Second)
		{
			if (LoadingController.gameTarget.Set == TargetSet.Second)
			{
				BunTableController.Instance.PlayTimeadded();
				Target gameTarget = LoadingController.gameTarget;
				gameTarget.Total += this.Type.Count;
				gameTarget.Rest += this.Type.Count;
				LoadingController.gameTarget = gameTarget;
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
		}
		if (this.Type.Effect == BunEffect.Step)
		{
			if (LoadingController.gameTarget.Set == TargetSet.Move)
			{
				Target gameTarget2 = LoadingController.gameTarget;
				gameTarget2.Total += this.Type.Count;
				gameTarget2.Rest += this.Type.Count;
				LoadingController.gameTarget = gameTarget2;
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
		}
		if (this.Type.Effect == BunEffect.Score)
		{
			BunTableController.Instance.PlayScoreadded();
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
		}
		// Count 0 fires the area effect here. A non-zero Count means the tool path in OnTouchEvent
		// already fired it and only carries the 999/888 marker forward.
		if (this.Type.Effect == BunEffect.Bomb)
		{
			if (this.Type.Count == 0)
			{
				BunTableController.Instance.SetGridCellBomb(this.X, this.Y);
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		}
		if (this.Type.Effect == BunEffect.Brid)
		{
			if (this.Type.Count == 0)
			{
				BunTableController.Instance.SetGridCellBrid(this.X, this.Y);
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		}
		if (this.Type.Effect == BunEffect.Cross)
		{
			BunTableController.Instance.PlayElectricity();
			if (this.Type.Count == 0)
			{
				BunTableController.Instance.SetGridCellCross(this.X, this.Y);
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		}
		if (this.Type.Effect == BunEffect.Colour)
		{
			if (this.Type.Count == 0)
			{
				BunTableController.Instance.SetGridCellColour(this.X, this.Y);
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		}
		if (this.Type.Effect == BunEffect.Push)
		{
			if (this.Type.Count == 0)
			{
				BunTableController.Instance.SetGridCellPush(this.X, this.Y);
			}
			this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, this.Type.Count);
		}
		// Counts one cleared piece of this colour. A piece converted from a tool above has Set
		// Empty at this point.
		if (this.Type.Effect == BunEffect.Bun)
		{
			BunTableController.Instance.SetGameTarget(BunEffect.Color, this.Type.Set, 1);
			if (this.Type.Count == 999)
			{
				this.Type = new TypeSet(BunEffect.Wall, BunType.Other, BunAction.Locked, 0);
				base.transform.localScale = LoadingController.bunNormalScale;
			}
			else if (this.Type.Count == 888)
			{
				this.Type = new TypeSet(BunEffect.Pet, BunType.Other, BunAction.Move, 0);
				base.transform.localScale = LoadingController.bunNormalScale;
			}
			else
			{
				this.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
			}
		}
		// Every path ends idle with a fresh image and a floating score label placed at the piece's
		// screen position.
		this.Status = BunStatus.Yes;
		this.SetBunImage();
		BunLabelBarController.Instance.AddScoreLabel(GameLevelController.Instance.GameCamera.WorldToScreenPoint(base.transform.position), LoadingController.bunScore, 0, false);
	}

	/// <summary>
	/// Falling has an empty handler, so the piece waits until the tween's completion sets Falled.
	/// </summary>
	public void OnBunFall()
	{
		this.Status = BunStatus.Falling;
		this.MoveToPosition(this, this.TargetPosition, BunStatus.Fall, iTween.EaseType.easeOutBounce, 0.3f);
	}

	public void OnBunFalling()
	{
	}

	public void OnBunFalled()
	{
		// A pet that lands in row 0 is cleared by sending it back through Die.
		if (this.Y == 0)
		{
			if (this.Type.Effect == BunEffect.Pet)
			{
				this.Status = BunStatus.Die;
				return;
			}
		}
		this.Status = BunStatus.Yes;
	}

	/// <summary>
	/// Shifts the piece sideways to targetPosition over 0.12 s; the completion sets Lefed, and the
	/// next frame returns the piece to Yes.
	/// </summary>
	public void OnBunLeft()
	{
		this.Status = BunStatus.Lefting;
		this.MoveToPosition(this, this.TargetPosition, BunStatus.Left, iTween.EaseType.easeInSine, 0.12f);
	}

	public void OnBunLefting()
	{
	}

	public void OnBunLefted()
	{
		this.Status = BunStatus.Yes;
	}

	/// <summary>
	/// Tweens a piece along a three-point path: start, midpoint and target, which is a straight
	/// line. Example: from (0, 0, 0) to (0, -80, 0) the midpoint is (0, -40, 0). The status
	/// argument only picks the completion callback. That callback runs on this GameObject and
	/// receives the moved piece's GameObject.
	/// </summary>
	private void MoveToPosition(SpriteBun me, Vector3 target, BunStatus status, iTween.EaseType iType, float moveTime)
	{
		Vector3 position = me.transform.position;
		Vector3[] path = new Vector3[]
		{
			position,
			(position + target) / 2f,
			target
		};
		Hashtable moveArgs = new Hashtable();
		moveArgs.Add("Time", moveTime);
		moveArgs.Add("LoopType", iTween.LoopType.none);
		moveArgs.Add("EaseType", iType);
		switch (status)
		{
		case BunStatus.Fall:
			moveArgs.Add("OnComplete", "OnFallMoveCompleted");
			break;
		case BunStatus.Left:
			moveArgs.Add("OnComplete", "OnLeftMoveCompleted");
			break;
		case BunStatus.Reborn:
			moveArgs.Add("OnComplete", "OnRebornMoveCompleted");
			break;
		case BunStatus.BugingVertical:
			moveArgs.Add("OnComplete", "OnBugMoveComplete");
			break;
		default:
			// MoveOnCompleted sets this piece's Status, not the moved piece's, unlike the other
			// callbacks.
			moveArgs.Add("OnComplete", "MoveOnCompleted");
			break;
		}
		moveArgs.Add("OnCompleteTarget", base.gameObject);
		moveArgs.Add("OnCompleteParams", me.transform.gameObject);
		moveArgs.Add("path", path);
		iTween.MoveTo(me.transform.gameObject, moveArgs);
	}

	public void OnBugMoveComplete()
	{
		this.Status = BunStatus.Buged;
	}

	/// <summary>
	/// These callbacks take the SpriteBun from the passed GameObject, so they update the piece that
	/// moved even when another piece started the tween.
	/// </summary>
	private void OnRebornMoveCompleted(GameObject go)
	{
		go.GetComponent<SpriteBun>().Status = BunStatus.Reborned;
	}

	private void OnFallMoveCompleted(GameObject go)
	{
		go.GetComponent<SpriteBun>().Status = BunStatus.Falled;
	}

	private void OnLeftMoveCompleted(GameObject go)
	{
		go.GetComponent<SpriteBun>().Status = BunStatus.Lefed;
	}

	private void MoveOnCompleted(GameObject go)
	{
		this.Status = BunStatus.Yes;
	}

	/// <summary>
	/// Plays a burst effect for the piece's type and shrinks the piece to the given scale. The
	/// completion sets it to Died, so OnBunDied runs on the next frame.
	/// </summary>
	private void AniDestroyBun(SpriteBun bun, float scale, float time)
	{
		LoadingController.bunNormalScale = bun.transform.localScale;
		if (null == bun)
		{
			return;
		}
		string effectName = string.Empty;
		Vector3 position = new Vector3(0f, 0f, -2f);
		// The default effect uses the calling piece's scale, not the scale of bun. The checks
		// below run in order, and a later match overrides an earlier one.
		Vector3 localScale = base.transform.localScale;
		effectName = "Explosion_Snow";
		if (bun.Type.Effect == BunEffect.Bomb)
		{
			effectName = "Bomb 1";
			position += new Vector3(0f, 0f, -25f);
			localScale = new Vector3(80f, 80f, 80f);
		}
		if (bun.Type.Effect == BunEffect.Cross)
		{
			effectName = "BigCrossThunder";
			position += new Vector3(0f, 0f, -25f);
			localScale = new Vector3(3f, 3f, 3f);
		}
		if (bun.Type.Effect == BunEffect.Brid)
		{
			effectName = "BigVertical";
			position += new Vector3(0f, 0f, 0f);
			localScale = new Vector3(3f, 3f, 3f);
		}
		if (bun.Type.Effect == BunEffect.Counter || bun.Type.Effect == BunEffect.Wood || bun.Type.Effect == BunEffect.Cage)
		{
			effectName = "Explosion_Snow";
			position += new Vector3(0f, 0f, -10f);
			localScale = new Vector3(1f, 1f, 1f);
		}
		if (bun.Type.Effect == BunEffect.Colour)
		{
			position += new Vector3(0f, 0f, -5f);
			localScale = new Vector3(4f, 4f, 4f);
			// Colours not listed keep the snow effect chosen above.
			switch (bun.Type.Set)
			{
			case BunType.Blue:
				effectName = "Ballon";
				break;
			case BunType.Green:
				effectName = "Ballon";
				break;
			case BunType.Orange:
				effectName = "Ballon";
				break;
			case BunType.Purple:
				effectName = "Ballon";
				break;
			case BunType.Red:
				effectName = "Ballon";
				break;
			}
		}
		if (bun.Type.Effect == BunEffect.Pet)
		{
			position += new Vector3(0f, 0f, -10f);
			effectName = "ring_red";
		}
		if (bun.Type.Effect == BunEffect.Guid || bun.Type.Effect == BunEffect.Grass || bun.Type.Effect == BunEffect.Bug)
		{
			position += new Vector3(0f, 0f, -10f);
			effectName = "ring_ice";
		}
		if (bun.Type.Effect == BunEffect.Bun)
		{
			if (bun.Type.Set == BunType.Blue)
			{
				effectName = "NumberFlare";
			}
			if (bun.Type.Set == BunType.Green)
			{
				effectName = "NumberFlare";
			}
			if (bun.Type.Set == BunType.Purple)
			{
				effectName = "NumberFlare";
			}
			if (bun.Type.Set == BunType.Red)
			{
				effectName = "NumberFlare";
			}
			if (bun.Type.Set == BunType.Orange)
			{
				effectName = "NumberFlare";
			}
		}
		GameObject original = Resources.Load(effectName) as GameObject;
		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(original);
		effect.transform.position = bun.transform.position;
		effect.transform.position += position;
		effect.transform.localScale = localScale;
		effect.SetActive(true);
		// The effect object removes itself after TimeEffectDestroyDelay.
		UnityEngine.Object.Destroy(effect, Const.TimeEffectDestroyDelay);
		// Scale tween to a near-zero size; its completion goes to AniDestroyBunCompleted with
		// bun's GameObject.
		Hashtable hashtable = new Hashtable();
		hashtable.Add("Time", time);
		hashtable.Add("LoopType", iTween.LoopType.none);
		hashtable.Add("EaseType", iTween.EaseType.easeInCubic);
		hashtable.Add("OnComplete", "AniDestroyBunCompleted");
		hashtable.Add("OnCompleteTarget", base.gameObject);
		hashtable.Add("OnCompleteParams", bun.gameObject);
		hashtable.Add("Scale", new Vector3(scale, scale, scale));
		iTween.ScaleTo(bun.gameObject, hashtable);
	}

	private void AniDestroyBunCompleted(GameObject go)
	{
		go.GetComponent<SpriteBun>().Status = BunStatus.Died;
	}

	/// <summary>
	/// Builds the sprite name from Type, lower-cases it and switches the sprite to it. It also
	/// picks the corner overlay name.
	/// </summary>
	public void SetBunImage()
	{
		string spriteName = string.Empty;
		string cornerName = string.Empty;
		BunTableController.Instance.setFrameBackground(this.X, this.Y, false);
		// Examples: Bun/Red/Count 0 gives "bun_red"; Bomb/Other/Move/Count 1 gives "bomb_move_1";
		// Mud draws its colour body, and the table frame shows the mud.
		if (this.Type.Effect == BunEffect.Mud)
		{
			BunTableController.Instance.SetFrameType(this.X, this.Y, this.Type);
			spriteName = "Bun_" + this.Type.Set.ToString();
		}
		else if (this.Type.Effect == BunEffect.Counter)
		{
			spriteName = "Counter_" + this.Type.Set.ToString();
			cornerName = string.Empty;
			if (this.Type.Count > 0)
			{
				cornerName = this.Type.Count.ToString();
			}
		}
		else if (this.Type.Effect > BunEffect.Brid)
		{
			spriteName = "Bun_" + this.Type.Set.ToString();
			cornerName = this.Type.Effect.ToString();
			if (this.Type.Count > 0)
			{
				cornerName = cornerName + "_" + this.Type.Count.ToString();
			}
		}
		else
		{
			spriteName = this.Type.Effect.ToString();
			if (this.Type.Effect == BunEffect.Pet)
			{
				// A pet picks one of three sprites at random on each redraw, so its look can
				// change whenever SetBunImage runs.
				switch (UnityEngine.Random.Range(0, 3))
				{
				case 0:
					spriteName = "pet_move";
					break;
				case 2:
					spriteName = "pet2_move";
					break;
				case 1:
					spriteName = "pet3_move";
					break;
				}
			}
			else if (this.Type.Set == BunType.Other)
			{
				spriteName = spriteName + "_" + this.Type.Action.ToString();
			}
			else
			{
				spriteName = spriteName + "_" + this.Type.Set.ToString();
			}
			if (this.Type.Count > 0)
			{
				spriteName = spriteName + "_" + this.Type.Count.ToString();
			}
		}
		// Both names are lowered before they are looked up in the sprite collection.
		spriteName = spriteName.ToLower();
		cornerName = cornerName.ToLower();
		if (null == this.BunSprite)
		{
			this.BunSprite = base.gameObject.GetComponent<tk2dSprite>();
		}
		if (null != this.BunSprite)
		{
			this.BunSprite.SwitchCollectionAndSprite(this.BunSprite.collection, this.BunSprite.GetSpriteIdByName(spriteName));
		}
		this.BunSprite.color = new Color(255f, 255f, 255f, 254f);
		this.SetBunFaceImage(cornerName);
	}

	public void setFrameImage(bool isSet)
	{
		BunTableController.Instance.setFrameBackground(this.X, this.Y, isSet);
	}

	/// <summary>
	/// Switches the corner overlay to the named sprite. An empty name shows the "bun_empty" sprite.
	/// </summary>
	public void SetBunFaceImage(string imageName)
	{
		if (null == this.CornerSprite)
		{
			this.CornerSprite = base.gameObject.GetComponent<tk2dSprite>();
		}
		if (null != this.CornerSprite)
		{
			if (imageName.Equals(string.Empty))
			{
				imageName = "bun_empty";
			}
			if (imageName == null)
			{
				this.CornerSprite.color = new Color(255f, 255f, 255f, 0f);
			}
			else
			{
				Vector3 position = this.CornerSprite.transform.position;
				this.CornerSprite.transform.position = new Vector3(position.x, position.y, position.z);
				this.CornerSprite.SwitchCollectionAndSprite(this.CornerSprite.collection, this.CornerSprite.GetSpriteIdByName(imageName));
				this.CornerSprite.color = new Color(255f, 255f, 255f, 254f);
			}
		}
	}

	/// <summary>
	/// Takes one unit of the matching stored tool. Brid has no case, so using it takes nothing
	/// here.
	/// </summary>
	public void ConsumeToolByEffect(BunEffect effect)
	{
		CoinDbo coinDbo = new CoinDbo();
		switch (effect)
		{
		case BunEffect.Bomb:
			coinDbo.ConsumeTool(CoinDbo.KEY_TOOL_BOMB, 1);
			break;
		case BunEffect.Cross:
			coinDbo.ConsumeTool(CoinDbo.KEY_TOOL_THUNDER, 1);
			break;
		case BunEffect.Colour:
			coinDbo.ConsumeTool(CoinDbo.KEY_TOOL_BALLOON, 1);
			break;
		case BunEffect.Push:
			coinDbo.ConsumeTool(CoinDbo.KEY_TOOL_BULLDOZER, 1);
			break;
		}
	}

	/// <summary>
	/// Maps a dragged shop item's name to its effect. Any other name gives Bun, which OnTouchEvent
	/// treats as no tool.
	/// </summary>
	public BunEffect GetEffectByName(string name)
	{
		if (name.Equals(GuiDrag.SHOP_ITEM_BOMB))
		{
			return BunEffect.Bomb;
		}
		if (name.Equals(GuiDrag.SHOP_ITEM_CROSS))
		{
			return BunEffect.Cross;
		}
		if (name.Equals(GuiDrag.SHOP_ITEM_COLOR))
		{
			return BunEffect.Colour;
		}
		if (name.Equals(GuiDrag.SHOP_ITEM_PUSH))
		{
			return BunEffect.Push;
		}
		if (name.Equals(GuiDrag.SHOP_ITEM_BRID))
		{
			return BunEffect.Brid;
		}
		return BunEffect.Bun;
	}
}
