/*
 * Static scene helpers: a recursive layer setter, a screen-shape classifier based on height
 * divided by width, and a way to fake a click on a named button's play-animation component.
 */
using UnityEngine;



public sealed class SyvolinHelper
{
    public static void SetGameObjectLayerRecursively( GameObject obj, int newLayer )
    {
        if ( null == obj )
        {
            return;
        }
        
        obj.layer = newLayer;
        
        // Depth-first: each object is set before its children.
        foreach( Transform child in obj.transform )
        {
            if ( null == child )
            {
                continue;
            }
            
            SyvolinHelper.SetGameObjectLayerRecursively( child.gameObject, newLayer );
        }
    }

    public static ScreenAspectRatio GetScreenAspectRatio()
    {
        // Height over width means portrait screens give values above 1. A 1080x1920 portrait
        // screen gives 1.778, which counts as 16:9, while landscape screens fall to AR_Unknown.
        float ratio = (float)Screen.height / (float)Screen.width;

        if ( ratio > 1.77f && ratio < 1.8f )
        {
            return ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576;
        }
        
        if ( ratio > 1.69f && ratio < 1.76f )
        {
            return ScreenAspectRatio.AR_16_9_1024x600;
        }
        
        if ( ratio > 1.55f && ratio < 1.65f )
        {
            return ScreenAspectRatio.AR_16_10_1920x1200;
        }
        
        if ( ratio >= 1.45f && ratio < 1.55f )
        {
            return ScreenAspectRatio.AR_3_2_480x320_960x640;
        }
        
        if ( ratio >= 1.31f && ratio < 1.4f )
        {
            return ScreenAspectRatio.AR_4_3_640x480_1024x768;
        }
        
        if ( ratio >= 1.24f && ratio < 1.29f )
        {
            return ScreenAspectRatio.AR_5_4_1280x1024;
        }
        
        // This is checked last, so 1.6 to 1.65 is already 16:10 and 1.69 to 1.7 is already
        // 1024x600. An 800x480 screen at 1.667 lands here.
        if ( ratio >= 1.6f && ratio < 1.7f )
        {
            return ScreenAspectRatio.AR_5_3_800x480;
        }

        return ScreenAspectRatio.AR_Unknown;
    }

    public static void CallAnimationOnClickWithUIButton( string buttonName )
    {
        GameObject objButton = GameObject.Find( buttonName );
        if ( null != objButton )
        {
            UIButtonPlayAnimation theAni = objButton.GetComponent< UIButtonPlayAnimation >();
            if ( null != theAni )
            {
                // SendMessage calls OnClick on every script of the button's GameObject, not only
                // on the play-animation component.
                theAni.SendMessage( "OnClick" );
            }
        }
    }

    public static bool DeviceIsiPad()
    {
        return false;
    }

    public static void GotoAllGameBySyvolinMe()
    {
        
    }

    public static void SetOneLocalNotificationBy24hours()
    {
        
    }
}
