/*
 * Turns new touches into OnMouseDown messages. Cameras are tried from the last in
 * Camera.allCameras to the first, and each one raycasts every touch that began this frame within
 * its far clip plane and culling mask. The first hit gets the message, then both loops stop, so at
 * most one object reacts per frame.
 */
using UnityEngine;


/// <summary>
/// 增加了Touchs 的 射线检测
/// </summary>
public class ObjectOnMouseDownByTouchsOld : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void Update ()
    {
        int cameraCount = Camera.allCameras.Length ;

        for (int j = cameraCount - 1; j >= 0; j--)
        {
            RaycastHit hit = new RaycastHit();
            bool found_touch = false;
            for (int k = 0;k < Input.touchCount; k++)
            {
                if (Input.GetTouch(k).phase.Equals(TouchPhase.Began))
                {
                    Ray ray = Camera.allCameras[j].ScreenPointToRay(Input.GetTouch(k).position);
                    if (Physics.Raycast(ray, out hit, Camera.allCameras[j].farClipPlane, Camera.allCameras[j].cullingMask))
                    {
                        hit.transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                        found_touch = true;
                        break;
                    }
                }
            }
            if(found_touch) {
                break;
            }
        }
	}
}
