/*
 * Toggles a blinking color effect on its GameObject through SyvolinEffectByBlinkColor, either in
 * Start when blinkWithLoad is set, or through StartBlinkMe and StopBlinkMe. isBlinked guards both
 * methods, so repeated starts or stops do nothing.
 */
using UnityEngine;

/// <summary>
/// 	背景的呼吸灯效果
/// </summary>
public class EffectByBinkMyColor : MonoBehaviour {

	public float colorStepValue = 0.25f;
	public float colorAlpha = 1f;
	public string gameObjectClassName = string.Empty;
    public bool blinkWithLoad = false;
    private bool isBlinked = false;

	// Use this for initialization
	void Start () {
        if (blinkWithLoad)
        {
            StartBlinkMe();
        }
	}

	// Update is called once per frame
	void Update () {

	}



	public bool IsBlinked{
		get{return isBlinked ;}
	} 

	/// <summary>
	/// 	开启
	/// </summary>
	public void StartBlinkMe()
    {
        if (isBlinked)
        {
            return;
        }
        // With gameObjectClassName left empty nothing is attached and isBlinked stays false, so a
        // later call can still start the effect.
        if (string.Empty != gameObjectClassName)
        {
            SyvolinEffectByBlinkColor.SyvolinEffectAttachAndBlinkColorToObject(this.gameObject, colorStepValue, colorAlpha, gameObjectClassName);
            isBlinked = true;
		}
	}
    /// <summary>
    /// 	停止
    /// </summary>
    public void StopBlinkMe()
    {
        if (!isBlinked)
        {
            return;
        }
        SyvolinEffectByBlinkColor.SyvolinEffectStopAndRemoveFromObject(this.gameObject, true);
        isBlinked = false;
    }
}
