/*
 * Turns the first touch on mobile, or the Fire1 button elsewhere, into messages to scene objects.
 * For input in a frame it casts a ray from every camera, going from the last in Camera.allCameras
 * to the first. Each hit object gets OnTouchEvent with a Hashtable of phase, screen position, hit
 * count and the previous hit's name, and then OnMouseDown. A camera whose ray misses sends
 * OnTouchEnd to the last object hit. touchParam and lastHit persist across cameras and frames, and
 * isClickItem lets one of five configured objects keep receiving a continuing touch.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObjectOnMouseDownByTouchs : MonoBehaviour {

	/// <summary>
	/// These are compared by transform name only, so any object sharing a name with one of them
	/// also counts as a click item.
	/// </summary>
	public GameObject clickItem1;
	public GameObject clickItem2;
	public GameObject clickItem3;
	public GameObject clickItem4;
	public GameObject clickItem5;

	/// <summary>
	/// Rebuilt for every camera: Hashtable.Add throws on an existing key, so each run of Adds must
	/// follow a Clear.
	/// </summary>
	Hashtable touchParam = new Hashtable ();
	/// <summary>
	/// Holds the most recent object hit through any camera and is kept between frames; a default
	/// RaycastHit has no transform.
	/// </summary>
	RaycastHit lastHit = new RaycastHit ();
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (Input.touchCount > 0)
                {
					//图层深度
					int camCount = Camera.allCameras.Length; 
					// Counts hits within this frame: the first camera in loop order whose ray hits
					// gets 1, the next 2, and so on.
					int layerID = 0;
					for(int i=camCount-1;i>=0;i--){
                        //声明
						RaycastHit hit = new RaycastHit();
						Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.touches[0].position);
						// The switch covers every TouchPhase value, so TOUCH_PHASE is always set
						// and the test below gates only on the raycast.
						switch(Input.touches[0].phase){
						case TouchPhase.Began:
							touchParam.Clear();
							touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_START);
							break;
						case TouchPhase.Moved:
							touchParam.Clear();
							touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_DOWN);
							break;
						case TouchPhase.Ended:
							touchParam.Clear();
							touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_END);
							break;
						case TouchPhase.Canceled:
							touchParam.Clear();
							touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_CANCEL);
							break;
						case TouchPhase.Stationary:
							touchParam.Clear();
							touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_STATION);
							break;
						}
						if(touchParam.Contains(GuiDrag.TOUCH_PHASE) 
						   && Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask)){
							layerID++;
							Vector2 touchPosition = Input.touches[0].position;
							touchParam.Add(GuiDrag.TOUCH_POSIT, new Vector3(touchPosition.x, touchPosition.y, 0));
							touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerID);
							// From the second hit on, the table names the object hit just before.
							// If cameras 2 and 0 hit A then B, B's table carries layer 2 and A's
							// name.
							if(layerID>1 && lastHit.transform != null){
								touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
							}
							Debug.Log("Hit name:"+hit.transform.name);
							hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
							// When the previous hit is a click item and the touch is not ending,
							// it also gets the event and replaces hit. OnMouseDown then goes to it
							// and lastHit stays on it, so a drag that starts on a click item keeps
							// delivering to that item.
							if(isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null){
								hit = lastHit;
								hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
							}
							hit.transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
							lastHit = hit;
						}

						// After a hit, lastHit was just set to hit, so this fires only when the
						// ray missed. lastHit is never cleared, so every missing camera in every
						// frame sends OnTouchEnd again.
						if(!hit.Equals(lastHit) || hit.transform == null){
                            if (lastHit.transform != null)
                            {
								lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
							}
						}
					}
				}
		}
		else
		{
			// Only one branch runs per frame: START on press, DOWN while held, END on release,
			// each using Input.mousePosition.
			if (Input.GetButtonDown("Fire1"))
			{
				//图层深度
				int camCount = Camera.allCameras.Length; 
				int layerID = 0;
				for(int i=camCount-1;i>=0;i--){
					touchParam.Clear();
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);			
					if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
					{
						layerID++;
						touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_START);
						touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
						touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerID);
						if(layerID>1 && lastHit.transform != null){
							touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
						}
                        hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                        // The phase here is always START, so the END and CANCEL tests pass and
                        // only the click-item check decides.
                        if (isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null){
							hit = lastHit;
							hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
						}
						hit.transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
						lastHit = hit;
					}

					if(!hit.Equals(lastHit) || hit.transform == null){
                        if (lastHit.transform != null)
                        {
							lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			else if (Input.GetButton("Fire1"))
			{
				//图层深度
				int camCount = Camera.allCameras.Length; 
				int layerID = 0;
				for(int i=camCount-1;i>=0;i--){
					touchParam.Clear();
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);			
					if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
					{
						layerID++;
						touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_DOWN);
						touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
						touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerID);
						if(layerID>1 && lastHit.transform != null){
							touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
						}
						
						hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                        if (isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null){
							hit = lastHit;
							hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
						}
						hit.transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
						lastHit = hit;
					}

					if(!hit.Equals(lastHit) || hit.transform == null){
                        if (lastHit.transform != null)
                        {
							lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			else if (Input.GetButtonUp("Fire1"))
			{
				//图层深度
				int camCount = Camera.allCameras.Length; 
				int layerID = 0;
				for(int i=camCount-1;i>=0;i--){
					touchParam.Clear();
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);			
					if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
					{
						layerID++;
						// The release branch has no click-item redirect, so END and OnMouseDown go
						// to the object under the pointer.
						touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_END);
						touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
						touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerID);
						if(layerID>1 && lastHit.transform != null){
							touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
						}
						hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
						hit.transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
						lastHit = hit;
					}

					if(!hit.Equals(lastHit) || hit.transform == null){
                        if (lastHit.transform != null)
                        {
							lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true for a hit without a transform, or when the name equals one of the five items'
	/// names. The callers also require a transform, so for them only a name match counts.
	/// </summary>
	public bool isClickItem(RaycastHit hit){
		if (hit.transform == null) {
			return true;
		}
		if (hit.transform.name.Equals (clickItem1.transform.name)) {
			return true;
		} else if (hit.transform.name.Equals (clickItem2.transform.name)) {
			return true;
		} else if (hit.transform.name.Equals (clickItem3.transform.name)) {
			return true;
		} else if (hit.transform.name.Equals (clickItem4.transform.name)) {
			return true;
		} else if (hit.transform.name.Equals (clickItem5.transform.name)) {
			return true;
		}
		return false;
	}
}
