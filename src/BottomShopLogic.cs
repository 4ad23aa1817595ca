/*
 * Each frame, turns the stored game level into a one-based level, raises the matching power-up
 * hint flag on BottonShowTeach, and grants a starter tool on reaching levels 6 to 9; PlayerPrefs
 * markers limit each grant to a single time.
 */
using UnityEngine;

public class BottomShopLogic : MonoBehaviour
{
		int currentLevel;
		CoinDbo dbo = new CoinDbo ();

		void Start ()
		{

	
		}
	
		// Update is called once per frame
		void Update ()
		{
				// The stored level plus one, so a stored 5 gives currentLevel 6, which selects the
				// first hint and the bomb grant.
				currentLevel = LoadingController.gameStatus.currentLevel + 1;
				cornerButtonInit ();
				StageProperty ();
		}

		/// <summary>
		/// Later checks overwrite earlier ones, so at most one flag ends up true: the one for the
		/// highest threshold passed. Level 7 sets isItm1, then the next block clears it and sets
		/// isItm2; level 5 or below leaves all four false.
		/// </summary>
		public void cornerButtonInit ()
		{
				if (currentLevel > 5) {
						BottonShowTeach.isItm1 = true;
						BottonShowTeach.isItm2 = false;
						BottonShowTeach.isItm3 = false;
						BottonShowTeach.isItm4 = false;
				} else {
						BottonShowTeach.isItm1 = false;
		
				}

				if (currentLevel > 6) {
						BottonShowTeach.isItm1 = false;
						BottonShowTeach.isItm2 = true;
						BottonShowTeach.isItm3 = false;
						BottonShowTeach.isItm4 = false;
				} else {
						BottonShowTeach.isItm2 = false;
				}

				if (currentLevel > 7) {
						BottonShowTeach.isItm1 = false;
						BottonShowTeach.isItm2 = false;
						BottonShowTeach.isItm3 = true;
						BottonShowTeach.isItm4 = false;
				} else {
						BottonShowTeach.isItm3 = false;
				}

				if (currentLevel > 8) {
						BottonShowTeach.isItm1 = false;
						BottonShowTeach.isItm2 = false;
						BottonShowTeach.isItm3 = false;
						BottonShowTeach.isItm4 = true;
				} else {
						BottonShowTeach.isItm4 = false;
				}
		}

		public void StageProperty ()
		{
				// The marker key reads 1 when absent and is set to 0 after the grant, so the tool
				// key is written once rather than every frame spent at level 6.
				if (currentLevel == 6 && PlayerPrefs.GetInt ("bomb_tool", 1) == 1) {
						PlayerPrefs.SetInt (CoinDbo.KEY_TOOL_BOMB, 1);
						PlayerPrefs.SetInt ("bomb_tool", 0);
				}
		
				if (currentLevel == 7 && PlayerPrefs.GetInt ("cross_tool", 1) == 1) {
						PlayerPrefs.SetInt (CoinDbo.KEY_TOOL_THUNDER, 1);
						PlayerPrefs.SetInt ("cross_tool", 0);
				}
		
				if (currentLevel == 8 && PlayerPrefs.GetInt ("color_tool", 1) == 1) {
						PlayerPrefs.SetInt (CoinDbo.KEY_TOOL_BALLOON, 1);
						PlayerPrefs.SetInt ("color_tool", 0);
				}
		
				if (currentLevel == 9 && PlayerPrefs.GetInt ("push_tool", 1) == 1) {
						PlayerPrefs.SetInt (CoinDbo.KEY_TOOL_BULLDOZER, 1);
						PlayerPrefs.SetInt ("push_tool", 0);
				}
		}

}
