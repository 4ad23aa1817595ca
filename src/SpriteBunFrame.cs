/*
 * Swaps this object's frame sprite between two sprites in its current collection. Start takes the
 * frame sprite and its colour from this object. Update keeps looking for a child named
 * SpriteBunBoard until it is found.
 */
using UnityEngine;

public class SpriteBunFrame : MonoBehaviour 
{
	Color baseColorFrame; 
	Color  baseColorBoard; 
	
	tk2dSprite myBoard;
	tk2dSprite myFrame;
	
	// Use this for initialization
	void Start () 
	{
		if(null == myFrame)
		{
			myFrame = gameObject.GetComponent<tk2dSprite>();
		}
		baseColorFrame = myFrame.color;
	}
	
	void Update () 
	{
		if (null == myBoard)
		{	
			// The search runs only while myBoard is null, so it stops once the child exists, and
			// the board colour is captured at that moment.
			Transform tBoard = gameObject.transform.Find("SpriteBunBoard");
			if (null != tBoard)
			{
				myBoard = tBoard.GetComponent<tk2dSprite>();
				baseColorBoard = myBoard.color;
			}
		}
	}
	
	public void SetBackground(bool isSet)
	{
		string tName = "bun_empty";
		if (isSet)
		{
			tName = "tips_bun_2";
		} 
		
		myFrame.SwitchCollectionAndSprite(myFrame.collection, myFrame.GetSpriteIdByName(tName));
		myFrame.color = new Color(255, 255, 255, 255);
	}
	
	public void SetEmpty()
	{
		myFrame = null;
	}
}
