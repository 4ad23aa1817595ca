/*
 * Cycles the colour of another component on the same GameObject around a six-step hue loop by
 * writing its "color" property through reflection each frame. The static helpers attach the
 * component by name and start it, or stop it, optionally restore the saved colour and destroy it
 * at once. Update writes only while isBlinkedColor is set and both reflection targets exist.
 */
using UnityEngine;
using System.Reflection;

public class SyvolinEffectByBlinkColor : MonoBehaviour
{
	Component objColorOwner = null;
	PropertyInfo objOwnerColor = null;
	
	Color backBaseColor = Color.white;
	bool isBlinkedColor = false;
	int stepBlink = 0;
	
	float red = 1.0f;
	float blue = 0.0f;
	float green = 0.0f;
	float mColorAlpha = 1.0f;
	
	float stepColor = 0.45f;
	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// The loop starts from red (1,0,0), not from the saved colour. It passes through magenta,
		// blue, cyan, green and yellow, raising or lowering one channel per frame. With a step of
		// 0.45, blue goes 0.45, 0.9, then 1.35 clamped to 1, so each phase takes three frames and
		// a full loop takes 18.
		if ( isBlinkedColor && objOwnerColor != null &&
		    null != objColorOwner )
		{
			switch( stepBlink )
			{
			case 0:
				blue = blue + stepColor;
				if ( blue > 1.0f )
				{
					blue = 1.0f;
					stepBlink = 1;
				}
				break;
				
			case 1:
				red = red - stepColor;
				if ( red < 0.0f )
				{
					red = 0.0f;
					stepBlink = 2;
				}
				break;
				
			case 2:
				green = green + stepColor;
				if ( green > 1.0f )
				{
					green = 1.0f;
					stepBlink = 3;
				}
				break;
				
			case 3:
				blue = blue - stepColor;
				if ( blue < 0.0f )
				{
					blue = 0.0f;
					stepBlink = 4;
				}
				break;
				
			case 4:
				red = red + stepColor;
				if ( red > 1.0f )
				{
					red = 1.0f;
					stepBlink = 5;
				}
				break;
				
			case 5:
				green = green - stepColor;
				if ( green < 0.0f )
				{
					green = 0.0f;
					stepBlink = 0;
				}
				break;
				
			default:
				
				break;
			}
		
			objOwnerColor.SetValue( objColorOwner,
		                       new Color( red, green, blue, mColorAlpha ), null );
		}
	}
	
	public bool IsColorBlinked
	{
		get{ return isBlinkedColor; }
	}
	
	/// <summary>
	/// Does nothing for a null object or one that already has the effect, so a running effect keeps
	/// its original step.
	/// </summary>
	static public void SyvolinEffectAttachAndBlinkColorToObject( GameObject gobj,
	                                    float colorStep, string colorClassName )
	{
		if ( null == gobj )
		{
			return;
		}
		
		if ( null != gobj.GetComponent( "SyvolinEffectByBlinkColor" ) )
		{
			return;
		}
		
		gobj.AddComponent( "SyvolinEffectByBlinkColor" );
		
		SyvolinEffectByBlinkColor theEffect = gobj.GetComponent< SyvolinEffectByBlinkColor >();
		
		theEffect.StartEffect( colorStep, colorClassName );
	}
	
	static public void SyvolinEffectAttachAndBlinkColorToObject( GameObject gobj,
	                                    float colorStep, float colorAlpha, string colorClassName )
	{
		if ( null == gobj )
		{
			return;
		}
		
		if ( null != gobj.GetComponent( "SyvolinEffectByBlinkColor" ) )
		{
			return;
		}
		
		gobj.AddComponent( "SyvolinEffectByBlinkColor" );
		
		SyvolinEffectByBlinkColor theEffect = gobj.GetComponent< SyvolinEffectByBlinkColor >();
		
		theEffect.StartEffect( colorStep, colorAlpha, colorClassName );
	}
	
	static public void SyvolinEffectStopAndRemoveFromObject( GameObject gobj,
	                                                      bool needToRestoreOldColor = true )
	{
		if ( null == gobj )
		{
			return;
		}
		
		// DestroyImmediate removes the component right away, so a later attach in the same frame
		// finds no existing effect.
		SyvolinEffectByBlinkColor theEffect = gobj.GetComponent< SyvolinEffectByBlinkColor >();
		if ( null != theEffect )
		{
			theEffect.StopEffect( needToRestoreOldColor );
			GameObject.DestroyImmediate( theEffect );
		}
	}
	
	static public bool SyvolinEffectIsColorBlinkedWithObject( GameObject gobj )
	{
		if ( null == gobj )
		{
			return false;
		}
		
		SyvolinEffectByBlinkColor theEffect = gobj.GetComponent< SyvolinEffectByBlinkColor >();
		if ( null != theEffect )
		{
			return theEffect.IsColorBlinked;
		}
		
		return false;
	}
	
	/// <summary>
	/// The named component must exist and expose a Color property called "color". Otherwise the
	/// lookup or cast fails. Its current colour is saved for StopEffect, and a call while already
	/// blinking is ignored.
	/// </summary>
	public void StartEffect( float step, string colorClassName )
	{
		if ( isBlinkedColor == true )
		{
			return;
		}
		
		objColorOwner = gameObject.GetComponent( colorClassName );
		
		objOwnerColor = objColorOwner.GetType().GetProperty( "color" );
		backBaseColor = (Color)objOwnerColor.GetValue( objColorOwner, null );
		
		stepColor = step;
		
		isBlinkedColor = true;
	}
	
	public void StartEffect( float step, float alpha, string colorClassName )
	{
		if ( isBlinkedColor == true )
		{
			return;
		}
		
		// Alpha is set before the shared start steps, and every written colour uses it. The other
		// overload keeps the default of 1.
		mColorAlpha = alpha;
		
		objColorOwner = gameObject.GetComponent( colorClassName );
		
		objOwnerColor = objColorOwner.GetType().GetProperty( "color" );
		backBaseColor = (Color)objOwnerColor.GetValue( objColorOwner, null );
		
		stepColor = step;
		
		isBlinkedColor = true;
	}
	
	public void StopEffect( bool needToRestoreOldColor )
	{
		if ( isBlinkedColor == false )
		{
			return;
		}
		
		// Clearing the flag stops Update from writing. The saved colour is written back only when
		// requested.
		isBlinkedColor = false;
		
		if ( needToRestoreOldColor == true && objOwnerColor != null )
		{
			objOwnerColor.SetValue( objColorOwner, backBaseColor, null );
		}
	}
}
