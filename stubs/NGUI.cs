// Stand-in for the NGUI user interface package: widgets (labels, sprites), buttons, check boxes, button
// messages and animations, anchors, panels, NGUITools.PlaySound and the NGUIFadeTween helper.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// A property, as SyvolinEffectByBlinkColor finds "color" by reflection.
	Color mColor = Color.white;
	public int depth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UIPanel : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	// Colours the widget of this object (or of a child).
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = defaultColor;
	}
}

// A click sends functionName, with the clicked button as its argument, to target (this object when none).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked, mStarted;

	// A change shows or hides the check mark and, once started, sends functionName with the new state to eventReceiver.
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
				return;
			mChecked = value;
			ShowCheck();
			if (mStarted)
				Notify();
		}
	}

	void Awake()
	{
		mChecked = startsChecked;
		ShowCheck();
	}

	// Tells the receiver the state that the scene or a script set before the start.
	void Start()
	{
		mStarted = true;
		Notify();
	}

	void Notify()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}

	void ShowCheck()
	{
		if (checkSprite != null)
			checkSprite.alpha = mChecked ? 1f : 0f;
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}

// A click activates the target, plays its clip and, when the clip ends, sends callWhenFinished to
// eventReceiver (and hides the target when disableWhenFinished is set).
public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public bool disableWhenFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;

	void OnClick()
	{
		Animation anim = target != null ? target : GetComponentInChildren<Animation>();
		if (anim == null)
			return;
		anim.gameObject.SetActive(true);
		anim.Play(clipName);
		UIAnimationEndWatch watch = anim.gameObject.GetComponent<UIAnimationEndWatch>();
		if (watch == null)
			watch = anim.gameObject.AddComponent<UIAnimationEndWatch>();
		watch.anim = anim;
		watch.receiver = eventReceiver;
		watch.message = callWhenFinished;
		watch.disable = disableWhenFinished;
		watch.enabled = true;
	}
}

// Watches a playing animation for UIButtonPlayAnimation and reports its end once.
public class UIAnimationEndWatch : MonoBehaviour
{
	public Animation anim;
	public GameObject receiver;
	public string message;
	public bool disable;

	void Update()
	{
		if (anim == null || anim.isPlaying)
			return;
		enabled = false;
		if (receiver != null && !string.IsNullOrEmpty(message))
			receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		if (disable)
			anim.gameObject.SetActive(false);
	}
}

// Fades the alpha of the widgets on this object and its children after a delay.
public class NGUIFadeTween : MonoBehaviour
{
	float from, to, duration, delay, elapsed;
	bool running;

	public void FadeToTween(float alpha, float duration, float delay)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		from = widget != null ? widget.alpha : 1f;
		to = alpha;
		this.duration = duration;
		this.delay = delay;
		elapsed = 0f;
		running = true;
	}

	void Update()
	{
		if (!running)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
			widget.alpha = from + (to - from) * t;
		if (t >= 1f)
			running = false;
	}
}

public static class NGUITools
{
	static AudioSource source;

	// Plays the clip once on a sound object kept for the current scene.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null)
			return null;
		if (source == null)
			source = new GameObject("NGUITools.PlaySound").AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}
}
