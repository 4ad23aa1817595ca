/*
 * Awake multiplies the local scale of the star label and text, the coin label and text, and the
 * three buttons by 0.0001, so they start almost invisible. Nothing in this component scales them
 * back up.
 */
using UnityEngine;

public class SuccessDialogLogic : MonoBehaviour {
	public GameObject starLabel;
	public GameObject starText;
	
	public GameObject coinLabel;
	public GameObject coinText;
	
	public GameObject firstBtn;
	public GameObject secondBtn;
	public GameObject thirdBtn;
	
	void Awake()
	{
		// The scale is multiplied rather than set, so each axis keeps its proportion, e.g. (1, 2,
		// 1) becomes (0.0001, 0.0002, 0.0001). All seven references must be assigned, because they
		// are used here without a null check.
		starLabel.gameObject.transform.localScale = starLabel.gameObject.transform.localScale*0.0001f;
		starText.gameObject.transform.localScale = starText.gameObject.transform.localScale*0.0001f;
		
		coinLabel.gameObject.transform.localScale = coinLabel.gameObject.transform.localScale*0.0001f;
		coinText.gameObject.transform.localScale =coinText.gameObject.transform.localScale*0.0001f;
		
		firstBtn.gameObject.transform.localScale =firstBtn.gameObject.transform.localScale*0.0001f;
		secondBtn.gameObject.transform.localScale =secondBtn.gameObject.transform.localScale*0.0001f;
		thirdBtn.gameObject.transform.localScale =thirdBtn.gameObject.transform.localScale*0.0001f;
	}
	
	void Start () 
	{

	}
	
	void Update () 
	{
		
	}
}
