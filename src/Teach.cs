/*
 * Shows a tutorial hint only while the level label reads "1", the score label reads "0", and the
 * game_tips preference is "true" (the default when it is unset). The hint and hand are placed only
 * after the static isShow flag is set. Otherwise the hint is hidden and every object is moved far
 * off-screen.
 */
using UnityEngine;

public class Teach : MonoBehaviour 
{
	public UILabel current_level;
	public UILabel current_score;
	public GameObject Collider_obj;
	public GameObject handmove;
	public GameObject TishiShow;
	public static bool isShow = false;
	void Start () {
	
	}
	
	void Update () 
	{
		// The check reads the label text, not game state, so it depends on those labels already
		// showing the current values.
		if (current_level.text == "1" && current_score.text == "0" && PlayerPrefs.GetString("game_tips","true").Equals("true")) {
			
			Collider_obj.transform.localPosition = new Vector3 (1f, 167.6f, 306.5629f);
			if (isShow)  //延迟播放提示信息
			{	
				transform.localPosition = new Vector3 (-162f, 916f, 0f);
				handmove.transform.localPosition = new Vector3 (0f, 0f, 0f);
				TishiShow.gameObject.SetActive(true); //等于true提示
			}
		} else {
			TishiShow.gameObject.SetActive(false);
			Collider_obj.transform.localPosition = new Vector3 (1000f, 0f, 0f);
			transform.localPosition = new Vector3 (10000f, 0f, 0f);
			handmove.transform.localPosition = new Vector3 (10000f, 0f, 0f);
		}


	}
}
