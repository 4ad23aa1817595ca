/*
 * Makes an attached Light cycle through colors by moving one RGB channel per frame: red to
 * magenta, blue, cyan, green, yellow and back to red.
 */
using UnityEngine;

public class LightAnimationEffectController : MonoBehaviour {
	
	public float stepColor = 0.45F;
	private bool isBlinked = false;
	private int stepBlink = 0;
	private float red = 1.0F;
	private float blue = 0.0F;
	private float green = 0.0F;
	private Light myLight = null;
	// Use this for initialization
	void Start () {
		isBlinked = false;
		stepBlink = 0;
		// StartBlink runs before myLight is fetched. Update checks for null, so a GameObject
		// without a Light just skips the color change.
		StartBlink ();
		myLight = gameObject.GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		// With the default stepColor of 0.45, a channel goes 0.45, then 0.9, then clamps at 1.0 on
		// the third frame. Each of the six phases therefore takes 3 frames and a full cycle takes
		// 18, tied to the frame rate rather than to time.
		if (isBlinked) {
			switch (stepBlink) {
			case 0:
				blue += stepColor;
				if (blue > 1.0F) {
					blue = 1.0F;
					stepBlink = 1;
				}
				break;
			case 1:
				red -= stepColor;
				if (red < 0.0F) {
					red = 0.0F;
					stepBlink = 2;
				}
				break;
			case 2:
				green += stepColor;
				if (green > 1.0F) {
					green = 1.0F;
					stepBlink = 3;
				}
				break;
			case 3:
				blue -= stepColor;
				if (blue < 0.0F) {
					blue = 0.0F;
					stepBlink = 4;
				}
				break;
			case 4:
				red += stepColor;
				if (red > 1.0F) {
					red = 1.0F;
					stepBlink = 5;
				}
				break;
			case 5:
				green -= stepColor;
				if (green < 0.0F) {
					green = 0.0F;
					stepBlink = 0;
				}
				break;
			default:
				break;
			}
			if (null != myLight) {
				myLight.color = new Color(red, green, blue);
			}
		}
	}
	
	public void StartBlink() {
		if (isBlinked) 
			return;
		
		red = 1.0F;
		blue = 0.0F;
		green = 0.0F;
		stepBlink = 0;
		isBlinked = true;
	}
	
	public void StopBlink() {
		// Stopping leaves the light at its current color; a later StartBlink restarts from pure
		// red.
		if (false == isBlinked) 
			return;
		
		isBlinked = false;
	}
}
