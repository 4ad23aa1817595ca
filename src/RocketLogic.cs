/*
 * Handles the rocket attack. A touch release fires it when the progress sprite shows full,
 * launchRocket scores every attack target, and one delayed coroutine per target aims and flies the
 * rocket for that target's column.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 火箭逻辑
/// </summary>
public class RocketLogic : MonoBehaviour
{
    public Camera parentCamera ;    
	
    public UISprite[] rocketArray;
    
    
    
    
	// Use this for initialization
	void Start ()
    {
        
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	
    /// <summary>
    /// 触状态更新
    /// </summary>
    public void OnTouchEvent(System.Collections.Hashtable ht )
    {
        string phase = (string)ht[GuiDrag.TOUCH_PHASE];
        
        int touchLayerID = (int)ht[GuiDrag.TOUCH_LAYER_ID] ;
        
        if(touchLayerID > 1)
        {
            return ;
        }
        
        UISprite processBar = GameObject.Find("rocket_progress").GetComponent<UISprite>();
        
        if(phase.Equals(GuiDrag.PHASE_END))
        {      
			// Readiness is read from the sprite name, so the rocket fires only when the sprite is
			// exactly rocket_100; launching resets both the score and the sprite.
			if(processBar.spriteName == "rocket_100" )
			{  				
			    LoadingController.rocketScore = 0;
				processBar.spriteName = "rocket_0" ;
	
                launchRocket() ;
				BunTableController.Instance.Sparks.SetActive(false);
				BunTableController.Instance.Rocket.SetActive(false);
				
				
				
			}
        } 
        
    }
    
    /// <summary>
    /// 打火箭
    /// </summary>
    public void launchRocket()
    {
         List<SpriteBun> attackTargetList = new List<SpriteBun>();
       
         attackTargetList = BunTableController.Instance.GetAttackTargetList() ;
        
        // Each target is worth four times bunScore: bunScore 10 with 3 targets adds 120, and with
        // no targets nothing is added and no rocket starts.
        int score = LoadingController.bunScore * attackTargetList.Count * 4;
        
        LoadingController.gameStatus.totalScore += (ulong)score;
        
        BunTableController.Instance.SetGameTarget(BunEffect.Score , BunType.Other , score);
             
        for(int i = 0 ; i < attackTargetList.Count;i ++)
        {	
            
			StartCoroutine(RocketWaitForLaunch(attackTargetList[i]));
            
            
        }
    }
    
    
    public IEnumerator RocketWaitForLaunch(SpriteBun bun)
    {
        // Integer Random.Range(1, 4) gives 1 to 3, which staggers launches by 0.01 to 0.03
        // seconds.
        yield return new WaitForSeconds(0.01f * Random.Range(1 , 4));
        
        // Maps the bun from the game camera into this camera's world space at depth 845, then
        // offsets that point 90 across and 900 up.
        Vector3 pos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(bun.transform.position);
		
		Vector3 myPos = parentCamera.ScreenToWorldPoint(new Vector3(pos.x , pos.y,845));	
		
		myPos = new Vector3(myPos.x+90 , myPos.y + 900 , myPos.z);
		
		// The rocket is picked by the bun's X, so two targets in one column share a rocket and the
		// later MoveTo replaces the earlier target.
		rocketArray[bun.X].transform.localPosition = new Vector3(myPos.x , rocketArray[bun.X].transform.localPosition.y , 845);
		
		rocketArray[bun.X].GetComponent<RocketFlyLogic>().MoveTo(myPos , 1f,bun) ;
		
		BunTableController.Instance.PlayRocketFly();
        
	
    }
    
    
}
