/*
 * Each frame until the shared flag is set, checks whether the target panel's animation has
 * stopped. When it has, sets that flag and the two tutorial flags. Start clears the flag so the
 * wait begins again.
 */
using UnityEngine;

public class TargetBarPositionStatus : MonoBehaviour {
	public  UIPanel panelTarget;

	void Start(){
		LoadingController.isTargetBarShow = false;
	}
	
	void Update () 
	{
		if (LoadingController.isTargetBarShow)
		{	
			return;
		}
	
		Animation animation = panelTarget.GetComponent<Animation>();	
		if (false == animation.isPlaying)
		{
			LoadingController.isTargetBarShow=true;
			BottonShowTeach.isAnimationOver = true;
			Teach.isShow = true;
		}

	}

}
