/*
 * Each frame, reads the four static hint flags, the saved per-hint states "s1" to "s4" and the
 * isAnimationOver gate, then either stages one hint (its collider, overlay texture, hand and tips
 * panel texture) or moves the overlay, collider and tips panel far out of view. When isPast is
 * raised, the hint on screen is stored as finished with the value 5, isPast is cleared and the
 * overlay is turned off. The tips drop animation plays once per hint per component instance,
 * tracked by the tipCount fields.
 */
using UnityEngine;

/// <summary>
/// Drives the power-up hint overlay; only the first item flag that is set, not yet finished and
/// allowed by isAnimationOver shows its dimmed cover, collider and hand.
/// </summary>
public class BottonShowTeach : MonoBehaviour
{

	/// <summary>
	/// Set each frame by BottomShopLogic from the level; after its pass at most one of the four is
	/// true.
	/// </summary>
	public static bool isItm1 = false;//道具１
	public static bool isItm2 = false;//道具２
	public static bool isItm3 = false;//道具３
	public static bool isItm4 = false;//道具４
	/// <summary>
	/// Saved hint states, reread from PlayerPrefs every frame; 0 when unset and 5 once finished,
	/// and any value but 5 counts as not finished.
	/// </summary>
	int hintState1 ;
	int hintState2 ;
	int hintState3 ;
	int hintState4 ;
	private string Currentscore = string.Empty;
	/// <summary>
	/// No hint is staged while this is false.
	/// </summary>
	public static bool isAnimationOver;//对话框总开关
	public GameObject BlackCollider_OBj;
	public GameObject Black_Obj;
	public GameObject Tips_Obj;
	public UILabel score;

	public GameObject HandMoveObj1;
	public GameObject HandMoveObj2;
	public GameObject HandMoveObj3;
	public GameObject HandMoveObj4;

	/// <summary>
	/// Raised from outside to mark the hint on screen as done; the branch that consumes it clears
	/// it again, so it cannot also finish the next hint.
	/// </summary>
	public static bool isPast = false;

	//碰撞器
	public GameObject Colliders1;
	public GameObject Colliders2;
	public GameObject Colliders3;
	public GameObject Colliders4;
	
	public Texture2D texture1;
	public Texture2D texture2;
	public Texture2D texture3;
	public Texture2D texture4;
	/// <summary>
	/// 0 until the TipsDown animation has played for that hint in this instance; never reset, so a
	/// hint hidden and shown again does not replay it.
	/// </summary>
	int tipCount1,tipCount2,tipCount3,tipCount4;

	public GameObject TipsPanel_Obj;
	public Texture2D tipsTexture1;
	public Texture2D tipsTexture2;
	public Texture2D tipsTexture3;
	public Texture2D tipsTexture4;
	/// <summary>
	/// Statics outlive the scene, so both gates are cleared here; hints stay hidden until
	/// isAnimationOver is set true again.
	/// </summary>
	void Awake ()
	{
		isAnimationOver=false;
		isPast = false;
	}


	void Start ()
	{

	}

	void Update ()
	{
		// score must be assigned, since its text is read every frame.
		Currentscore = score.text;
	  hintState1 = PlayerPrefs.GetInt ("s1", 0);
		hintState2 = PlayerPrefs.GetInt ("s2", 0);
		hintState3 = PlayerPrefs.GetInt ("s3", 0);
		hintState4 = PlayerPrefs.GetInt ("s4", 0);
		if (isItm1 && hintState1!=5 && isAnimationOver) {
			Colliders1.gameObject.SetActive (true);
			Colliders2.gameObject.SetActive (false);
			Colliders3.gameObject.SetActive (false);
			Colliders4.gameObject.SetActive (false);
			Black_Obj.gameObject.SetActive (true);
		 	Black_Obj.transform.renderer.material.mainTexture=texture1;//换背景图
			// These positions bring the overlay and its collider into view; the fallback branch
			// pushes them far off-screen instead of deactivating the collider object.
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f, 0);
			Black_Obj.transform.localPosition = new Vector3 (-112f, 910, 0);
			Black_Obj.transform.localScale = new Vector3 (81.50679f, 1, 145.0443f);
			
			HandMoveObj1.gameObject.SetActive(true);
			HandMoveObj2.gameObject.SetActive(false);
			HandMoveObj3.gameObject.SetActive(false);
			HandMoveObj4.gameObject.SetActive(false);
			TipsPanel_Obj.transform.renderer.material.mainTexture=tipsTexture1;//换提示图
		if(tipCount1==0)
		   {
				Animation tipAni=Tips_Obj.GetComponent<Animation>();
				tipAni.Play("TipsDown");
				tipCount1=1;
		   }
          
			// After 5 is stored in "s1", the next frame fails this branch's test, so control falls
			// to a later hint or to the hiding branch.
			if (isPast) {
				hintState1=5;
				PlayerPrefs.SetInt ("s1", hintState1);
				isPast=false;
				Black_Obj.gameObject.SetActive (false);
			}
		} else if (isItm2 && hintState2!=5 && isAnimationOver) {
			Colliders1.gameObject.SetActive (false);
			Colliders2.gameObject.SetActive (true);
			Colliders3.gameObject.SetActive (false);
			Colliders4.gameObject.SetActive (false);
			Black_Obj.gameObject.SetActive (true);
			Black_Obj.transform.renderer.material.mainTexture=texture2;
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f, 0);
			Black_Obj.transform.localPosition = new Vector3 (-112f, 910, 0);
			Black_Obj.transform.localScale = new Vector3 (81.50679f, 1, 145.0443f);
			HandMoveObj1.gameObject.SetActive(false);
			HandMoveObj2.gameObject.SetActive(true);
			HandMoveObj3.gameObject.SetActive(false);
			HandMoveObj4.gameObject.SetActive(false);
			TipsPanel_Obj.transform.renderer.material.mainTexture=tipsTexture2;//换提示图

			if(tipCount2==0)
			{
				Animation tipAni=Tips_Obj.GetComponent<Animation>();
				tipAni.Play("TipsDown");
				tipCount2=1;
			}
			if (isPast) {
				hintState2=5;
				PlayerPrefs.SetInt ("s2", hintState2);
				isPast=false;
				Black_Obj.gameObject.SetActive (false);
			}
		} else if (isItm3 && hintState3!=5 && isAnimationOver) {
			Colliders1.gameObject.SetActive (false);
			Colliders2.gameObject.SetActive (false);
			Colliders3.gameObject.SetActive (true);
			Colliders4.gameObject.SetActive (false);
			Black_Obj.gameObject.SetActive (true);
			Black_Obj.transform.renderer.material.mainTexture=texture3;
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f, 0);
			Black_Obj.transform.localPosition = new Vector3 (-112f, 910, 0);
			Black_Obj.transform.localScale = new Vector3 (81.50679f, 1, 145.0443f);
			HandMoveObj1.gameObject.SetActive(false);
			HandMoveObj2.gameObject.SetActive(false);
			HandMoveObj3.gameObject.SetActive(true);
			HandMoveObj4.gameObject.SetActive(false);
			TipsPanel_Obj.transform.renderer.material.mainTexture=tipsTexture3;//换提示图

			if(tipCount3==0)
			{
				Animation tipAni=Tips_Obj.GetComponent<Animation>();
				tipAni.Play("TipsDown");
				tipCount3=1;
			}
			if (isPast) {
				hintState3=5;
				PlayerPrefs.SetInt ("s3", hintState3);
				isPast=false;
				Black_Obj.gameObject.SetActive (false);
			}
		} else if (isItm4 && hintState4!=5 && isAnimationOver) {
			Colliders1.gameObject.SetActive (false);
			Colliders2.gameObject.SetActive (false);
			Colliders3.gameObject.SetActive (false);
			Colliders4.gameObject.SetActive (true);
			Black_Obj.gameObject.SetActive (true);
			Black_Obj.transform.renderer.material.mainTexture=texture4;//换背景图
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f, 0);
			Black_Obj.transform.localPosition = new Vector3 (-112f, 910, 0);
			Black_Obj.transform.localScale = new Vector3 (81.50679f, 1, 145.0443f);
			HandMoveObj1.gameObject.SetActive(false);
			HandMoveObj2.gameObject.SetActive(false);
			HandMoveObj3.gameObject.SetActive(false);
			HandMoveObj4.gameObject.SetActive(true);
			TipsPanel_Obj.transform.renderer.material.mainTexture=tipsTexture4;//换提示图
		 
				
			if(tipCount4==0)
			{
				Animation tipAni=Tips_Obj.GetComponent<Animation>();
				tipAni.Play("TipsDown");
				tipCount4=1;
			}

			if (isPast) {
				hintState4=5;
				PlayerPrefs.SetInt ("s4", hintState4);
				isPast=false;
				Black_Obj.gameObject.SetActive (false);
			}
		} else {
			Colliders1.gameObject.SetActive(false);
			         Colliders2.gameObject.SetActive(false);
			         Colliders3.gameObject.SetActive(false);
			         Colliders4.gameObject.SetActive(false);
			HandMoveObj1.gameObject.SetActive(false);
			HandMoveObj2.gameObject.SetActive(false);
			HandMoveObj3.gameObject.SetActive(false);
			HandMoveObj4.gameObject.SetActive(false);
			BlackCollider_OBj.transform.localPosition = new Vector3(-111110.03f,-0.02833418f, 0);
			Black_Obj.transform.localPosition = new Vector3 (-11114.155f, -1.261846f , 900.866f);
			Tips_Obj.transform.localPosition= new Vector3(0f, 2500,831f);
		}


	
	}


}
