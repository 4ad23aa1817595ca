/*
 * Static wrappers around Unity's Debug.Log, LogError and LogWarning that print only while
 * isDebugBuild is true.
 */
using UnityEngine;

public sealed class SyvolinDebug {

	/// <summary>
	/// 	false = Debug.Log() = OFF
	/// 
	/// 	isDebugBuild
	/// 		This is true for development builds and false for player (release) builds.
	/// 		関数：デバッグ  と  リリースが封じ込め！
	/// </summary>
	public static bool isDebugBuild = Debug.isDebugBuild;

	// Wrapper for Debug.Log
	public static void Log (object message)
	{
		if(isDebugBuild) {
			Debug.Log(message);
		}
	}

	// Wrapper for Debug.Log
	public static void Log (object message, UnityEngine.Object context)
	{
		if(isDebugBuild) {
			Debug.Log(message, context);
		}
	}

	// Wrapper for Debug.LogError
	public static void LogError(object message)
	{
		if(isDebugBuild) {
			Debug.LogError(message);
		}
	}

	// Wrapper for Debug.LogError with context object
	public static void LogError (object message, UnityEngine.Object context)
	{
		if(isDebugBuild) {
			Debug.LogError(message, context);
		}
	}

	// Wrapper for Debug.LogWarning
	public static void LogWarning (object message)
	{
		if(isDebugBuild) {
			// The warning wrappers call ToString, so a null message throws here instead of being
			// logged.
			Debug.LogWarning(message.ToString());
		}
	}

	// Wrapper for Debug.LogWarning with context object
	public static void LogWarning (object message, UnityEngine.Object context)
	{
		if(isDebugBuild) {
			Debug.LogWarning(message.ToString(), context);
		}
	}
}
