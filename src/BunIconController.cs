/*
 * Controls one counter icon in the bar: a face sprite that shows a bun or a tinted shape, an
 * expression sprite, a number label and a frame that blinks while the count is 1. Child objects
 * are found by name the first time they are needed and then kept. Setting NumberCount starts or
 * stops the blink according to the change in value, and SetBunType picks the face and, for buns,
 * the expression.
 */
using UnityEngine; 

public class BunIconController : MonoBehaviour 
{
	public int numberCount = 0;
	public int bunType = 0;
	public int imageType = 0;		// 0 is bun, 1 is shape.
	
	private int expressionType = 0;

	protected UISprite	spriteFace 		= null;
	protected UISprite 	spriteExpr		= null;
	protected UILabel	labelNumber 	= null;

	private Color baseColorFrame;
	private bool isBlinked = false;
	
	void Awake() 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		isBlinked = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Blink rules compare old and new value: 2 to 1 starts blinking, 1 to 0 or 3 to 0 stops it,
	/// and 1 to 1 changes nothing. Writing the public numberCount field directly skips both the
	/// blink and the label.
	/// </summary>
	public int NumberCount
	{
		get
		{ 
			return numberCount; 
		}
		set
		{ 
			if(null == labelNumber)
			{
				GameObject go = this.gameObject.transform.Find("LabelNumber").gameObject;
				if(null != go)
				{
					labelNumber = go.GetComponent<UILabel>();	
				}
			}

			if(0 != numberCount && 0 == value)
			{
				StopBlinkFrame();
			}
			else if(1 != numberCount && 1 == value)
			{
				StartBlinkFrame();
			}
			else
			{
				
			}

			numberCount = value;

			if(null != labelNumber)
			{
				labelNumber.text = "" + numberCount;
			}
		}
	}

	public bool IsBlink
	{
		get
		{
			return isBlinked;
		}
	}
	
	/// <summary>
	/// iTween.Stop halts every tween on this object, then the frame color saved by StartBlinkFrame
	/// is put back.
	/// </summary>
	public void StopBlinkFrame() 
	{
		if(!isBlinked)
			return;
		iTween.Stop(this.gameObject);
		this.gameObject.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite> ().color = baseColorFrame;
		isBlinked = false;
	}

	public void StartBlinkFrame() 
	{
		if(isBlinked)
			return;

		// Saved before tweening so StopBlinkFrame can restore it; the isBlinked guard keeps a
		// second start from overwriting it.
		baseColorFrame = this.gameObject.transform.Find("SlicedSpritePanel").GetComponent<UISlicedSprite> ().color;
		
		Color c1 = new Color(1.0f, 0.0f, 1.0f, 1.0f);
		Color c2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// A linear ping-pong between magenta and white, each leg 0.165 s; iTween passes every
		// interpolated color to SetSpriteColor by message name.
		iTween.ValueTo(this.gameObject, iTween.Hash("Time", 0.165f, "From", c1, "To", c2, "LoopType", iTween.LoopType.pingPong, "EaseType", iTween.EaseType.linear, "onUpdate", "SetSpriteColor"));
		isBlinked = true;
	}
	
	void SetSpriteColor(Color newColor) 
	{
	}
	
	
	public void SetBunType(int t) 
	{
		if(null == spriteFace)
		{
			spriteFace = this.gameObject.transform.Find("SpriteFace").GetComponent<UISprite>();
		}
		
		bunType = t;
		
		if(0 == imageType) 
		{
			// Type 0 gives "bun-A" and type 2 gives "bun-C"; type 9 and any unlisted value share
			// expression 5.
			spriteFace.spriteName = "bun-" + (char)((int)'A' + bunType);

			switch (t) 
			{
				case 0:		expressionType = 3;		break;
				case 1:		expressionType = 6;		break;
				case 2:		expressionType = 11;	break;
				case 3:		expressionType = 7;		break;
				case 4:		expressionType = 4;		break;
				case 5:		expressionType = 9;		break;
				case 6:		expressionType = 12;	break;
				case 7:		expressionType = 10;	break;
				case 8:		expressionType = 1;		break; 
				case 9:		
				default:	expressionType = 5;		break;
			}

			SetExpressionType(expressionType);
			 
		}
		else if(1 == imageType)
		{
			// Shape names use the number directly, as in "shape3"; 12 and any unlisted value share
			// the last tint.
			spriteFace.spriteName = "shape" + t;
			
			switch(t)
			{
				case 0:		spriteFace.color = new Color(1f, 0.65f, 0f); 								break;
				case 1:		spriteFace.color = new Color(0.847f, 0f, 1f);								break;
				case 2:		spriteFace.color = new Color(0f, 0.243f, 1f);								break;	
				case 3:		spriteFace.color = new Color(0.863f, 0f, 0f);								break;
				case 4:		spriteFace.color = new Color(0.337f,1f, 0f);								break;
				case 5:		spriteFace.color = new Color(0f,1f,1f); 									break;
				case 6:		spriteFace.color = new Color(1f,0.412f, 0.412f);							break;	
				case 7:		spriteFace.color = new Color(1f,0f,0.431f);									break;
				case 8:		spriteFace.color = new Color(1f, 0.9921f,  0.3921f);						break;
				case 9:		spriteFace.color = new Color(0.784f,1f, 1f);								break;
				case 10:	spriteFace.color = new Color(0.0235f, 0.455f, 0f);							break;
				case 11:	spriteFace.color = new Color(1f, 0.49f, 0f);								break;
				case 12:
				default:	spriteFace.color = new Color(0.0784f, 0.0784f,1f);							break;
			}
		}
	}
	
	public void SetExpressionType(int t) 
	{
		if(null == spriteExpr)
		{
			spriteExpr = this.gameObject.transform.Find("SpriteExp").GetComponent<UISprite>();
		}
		
		// The index becomes a letter, so 3 gives "expression-D-0".
		spriteExpr.spriteName = "expression-" + (char)((int)'A' + t) + "-0";
	}
}
