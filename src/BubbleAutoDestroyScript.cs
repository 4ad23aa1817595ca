using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Removes its own object as soon as it has no children left, checked every frame.
/// </summary>
public class BubbleAutoDestroyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if (this.gameObject.transform.childCount==0)
		{
			DestroyImmediate(this.gameObject);
		        }
	}
	
	private bool isBubbleUp=false;



	/// <summary>
	/// Waits, shrinks the parent almost to zero, then activates every child.
	/// </summary>
	public IEnumerator startBubble()
	{
		isBubbleUp=true;
		yield return new WaitForSeconds(0.2f);
		
		this.transform.localScale=new Vector3(0.001f,0.001f,0.001f);
		//Effect the child objects
		for(int i=0;i<this.gameObject.transform.childCount;i++)
		{
			this.gameObject.transform.GetChild(i).active=true;
		}
	}
}
