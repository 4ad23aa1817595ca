/*
 * Ad-banner entry points that return at once in the Windows or macOS editor. IsAdInstalled reports
 * false on every platform, as the code stands.
 */
using UnityEngine;

public class XCodeFunctionCaller : MonoBehaviour
{
	public static void SyvolinMe_InstallAdBanner()
	{
		if ( Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor )
		{
			return;
		}
		
	}
	
	public static void SyvolinMe_UninstallAdBanner()
	{
		if ( Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.OSXEditor )
		{
			return;
		}
		
	}
	
	public static bool SyvolinMe_IsAdInstalled()
	{
		if ( Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.OSXEditor )
		{
			return false;
		}
		
		float nSeconds = Time.deltaTime;
		nSeconds = nSeconds / 2.0f;
		
		return false;
	}
}
