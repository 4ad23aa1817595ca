/*
 * Lets a shop tool sprite be dragged with a finger while isCanMove allows it, with touch data
 * arriving in OnTouchEvent as a Hashtable. A start phase raises the sprite's depth. Down and
 * stationary phases move the sprite under the touch at twice its scale. An end phase restores the
 * position, scale and depth captured in Start and ends the table's effect group. Update does the
 * same restore when no touch update has come for more than half a second, using LastTouchTime as
 * the drag-active flag, where zero means idle. ToolName picks which inventory count or sprite
 * state permits dragging.
 */
using System;
using UnityEngine;

public class GuiDrag : MonoBehaviour
{
    public static string TOUCH_PHASE = "touch_phase";
    public static string PHASE_DOWN = "phase_down";
    public static string PHASE_START = "phase_start";
    public static string PHASE_END = "phase_end";
    public static string PHASE_CANCEL = "phase_cancel";
    public static string PHASE_STATION = "phase_station";
    public static string TOUCH_POSIT = "touch_posit";
    public static string TOUCH_LAYER_ID = "layer_id";
    public static string TOUCH_LAYER_NAME = "layer_name";

	public Camera parentCamera;
	public int ToolName;
	private UISlicedSprite background;

	private CoinDbo dbo = new CoinDbo();

	public static string SHOP_ITEM_BOMB = "Sprit_bomb";
	public static string SHOP_ITEM_CROSS = "Sprit_cross";
	public static string SHOP_ITEM_COLOR = "Sprit_color";
	public static string SHOP_ITEM_PUSH = "Sprit_push";
	public static string SHOP_ITEM_BRID = "Sprit_brid";

    private int originalDepth = 1;
    private float LastTouchTime;
	private Vector3 originalPos;
    private Vector3 originalScale;
	void Awake()
	{
	}

	/// <summary>
	/// Start must run before any touch event, because OnTouchEvent and Update both use background
	/// and the original values saved here.
	/// </summary>
	void Start()
	{
		originalPos = gameObject.transform.localPosition;
        originalScale = gameObject.transform.localScale;
		background = gameObject.transform.GetComponent<UISlicedSprite>();
        originalDepth = background.depth;
	}

	void Update()
	{
		
        //跨层之间有一个时间差，LastTouchTime是解决多指瞬间跨层拖动过快
        if (LastTouchTime > 0
            && Time.time - LastTouchTime > 0.5f)
        {
            LastTouchTime = 0;
            background.depth = originalDepth;
            gameObject.transform.localPosition = originalPos;
            gameObject.transform.localScale = originalScale;

            //close BunEffectGroup
            BunTableController.Instance.endEffectGroup();
        }
	}
	public void OnTouchEvent(System.Collections.Hashtable ht)
	{
		if (isCanMove())
		{
			// Expects a String under TOUCH_PHASE, a boxed int under TOUCH_LAYER_ID and a Vector3
			// under TOUCH_POSIT; the casts throw if other types are stored.
			String phase = (String)ht[TOUCH_PHASE];
            int depth = (int)ht[TOUCH_LAYER_ID];
            if( depth > 1)
            {
                //如果不是底层的事件，返回
                return;
            }

			if ((phase).Equals(PHASE_END))
			{
                LastTouchTime = 0;
				background.depth = originalDepth;
				gameObject.transform.localPosition = originalPos;
                gameObject.transform.localScale = originalScale;
                //close BunEffectGroup
                BunTableController.Instance.endEffectGroup();
			}

            if((phase).Equals(PHASE_START))
            {
                // Each start raises depth by one, so repeated starts without an end or a timeout
                // stack up until the reset to originalDepth.
                background.depth += 1;
                LastTouchTime = Time.time;
            }

		 	if ((phase).Equals(PHASE_DOWN))
		 	{
               LastTouchTime = Time.time;
		 		Vector3 touchPosition = (Vector3)ht[TOUCH_POSIT];
		 		// 845 is passed as the distance from the camera for the screen-to-world
		 		// conversion. The resulting x and y are shifted by 90 and 900 and written as the
		 		// local position, keeping the current z.
		 		Vector3 moveToGame = parentCamera.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 845.0f));
		 		gameObject.transform.localPosition
                     = new Vector3(moveToGame.x + 90, moveToGame.y + 900, gameObject.transform.localPosition.z);
                gameObject.transform.localScale = originalScale * 2;

		 	}

		 	if ((phase).Equals(PHASE_STATION))
		 	{
                LastTouchTime = Time.time;
		 		Vector3 touchPosition = (Vector3)ht[TOUCH_POSIT];
		 		Vector3 moveToGame = parentCamera.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 845.0f));
		 		gameObject.transform.localPosition
                     = new Vector3(moveToGame.x + 90, moveToGame.y + 900, gameObject.transform.localPosition.z);
                gameObject.transform.localScale = originalScale * 2;
		 	}
		}
	}

	//是否可以拖动出来
	public bool isCanMove()
	{
		// Values 1 to 4 need a positive count of the matching tool in CoinDbo, and 5 needs the
		// object named Sprit_brid to show the sprite brid_100. Any other value returns false, so
		// that sprite never moves.
		switch (ToolName)
		{
			case 1: 
				if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB) > 0)
				{
					return true;
				}
				break;
			case 2: 
				if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER) > 0)
				{
					return true;
				}
				break;
			case 3: 
				if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON) > 0)
				{
					return true;
				}
				break;
			case 4: 
				if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER) > 0)
				{
					return true;
				}
				break;
			case 5:
				if (GameObject.Find("Sprit_brid").GetComponent<UISprite>().spriteName == "brid_100")
				{
					return true;
				}
				break;
		}
		return false;
	}

	//消耗金币
	public void ConsumeCoin(int toolId)
	{
		// The price rises by 50 per id, from 50 for id 1 to 200 for id 4; other ids, including 5,
		// consume nothing.
		switch (toolId)
		{
			case 1: 
				dbo.ConsumeCoin(50);
				break;
			case 2: 
				dbo.ConsumeCoin(100);
				break;
			case 3: 
				dbo.ConsumeCoin(150);
				break;
			case 4:
				dbo.ConsumeCoin(200);
				break;
		}
	}
}
