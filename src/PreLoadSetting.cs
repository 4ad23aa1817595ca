/*
 * Deactivates the stage-clear, popup-menu, game-over, debug and log objects by name when the start
 * scene wakes, skipping any that are not found.
 */
using UnityEngine;

/// <summary>
/// 添加到 游戏开始 场景，用于设置按钮的显示
/// </summary>
public class PreLoadSetting : MonoBehaviour
{
	void Awake () {
		
		GameObject obj = GameObject.Find("Panel-StageClear");
		if (null != obj) {
			obj.SetActive(false);		
		}
		
		obj = GameObject.Find("Panel-PopupMenu");
		if (null != obj) {
			obj.SetActive(false);		
		}
		
		obj = GameObject.Find("Panel-GameOver");
		if (null != obj) {
			obj.SetActive(false);		
		}
	
		// 隐藏按钮切换器panel
		obj = GameObject.Find("__Panel-ButtonSwitcher");
		if (null != obj) {
			
			// Negating z moves the switcher panel rather than deactivating it, so it stays active;
			// running this twice would move it back.
			obj.transform.localPosition = new Vector3(0, 0, -obj.transform.localPosition.z);
		}
		
		// 隐藏调试按钮		
		obj = GameObject.Find("Button_ByAnyTest");
		if (null != obj) {
			obj.SetActive(false);		
		}
		
		obj = GameObject.Find("TestButtonsA");
		if (null != obj) {
			obj.SetActive(false);		
		}
		
		obj = GameObject.Find("Panel-Log");
		if (null != obj) {
			obj.SetActive(false);		
		}
	}
}
