/*
 * Moves one rocket sprite down from its resting position to a target height, speeding up every
 * frame. MoveTo arms it, Update steps it while isMove is set, and on arrival it kills the target
 * bun if it is still alive, returns home and calls PlayRocketbomb.
 */
using UnityEngine;

/// <summary>
/// 火箭飞行逻辑
/// </summary>
public class RocketFlyLogic : MonoBehaviour
{               
	private SpriteBun targetBun ; 
    
    private Vector3 originalPos ;    

	private Vector3 originalScale ;
    
    private Vector3 targetPos ;
    
    
    
    private bool isMove ;
    
    private float targetDistance ;
    
    private float currentDistance ;
    
    private float durTime ;
    
    private float velocity = 1f;
    
    /// <summary>
    /// 速度系数
    /// </summary>
	private float deltaVelocity = 1.0095f;
    
    private float currentVelocity;
    
    // Use this for initialization
    void Start ()
    {
        
        originalPos = this.gameObject.transform.localPosition ;

		// Doubles the size once at startup; originalPos is taken before any move.
		this.gameObject.transform.localScale = this.gameObject.transform.localScale * 2f;
    }
    
    // Update is called once per frame
    void Update ()
    {
        
        if(isMove)
        {
            UpdateMove();
        }
    }
    
    /// <summary>
    /// 设置飞到哪去，几秒到达
    /// </summary>
    /// <param name='target'>
    /// 目的坐标
    /// </param>
    /// <param name='time'>
    /// 耗时
    /// </param>
    public void MoveTo(Vector3 target , float time,SpriteBun bun)
    {
        targetBun = bun ;
        
        targetPos = target ;
        
        durTime = time ;
        
          
    	// Distance is measured along y only, downward from the current position; x is snapped to
    	// the target in UpdateMove.
    	targetDistance = this.gameObject.transform.localPosition.y - target.y  ;
        
        isMove = true ;
		
		// Random.Range with ints returns 1 to 4, so the per-frame factor is 1.0495 to 1.1695.
		currentVelocity = deltaVelocity + Random.Range(1,5) * 0.04f ;
    }
    
    /// <summary>
    /// 更新移动
    /// </summary>
    public void UpdateMove()
    {
        // Speed grows per frame, not per second: with factor 1.0495 the first steps add about
        // 1.05, 1.10 and 1.16 units.
        velocity *= currentVelocity ;
        currentDistance += velocity ;
        
        this.gameObject.transform.localPosition = new Vector3(targetPos.x , originalPos.y - currentDistance , 831) ;
                
        if(currentDistance >= targetDistance)
        {            
            // currentDistance and velocity are reset so the next MoveTo starts again from rest.
            currentDistance = 0 ;
            
            if(targetBun != null && targetBun.Status == BunStatus.Yes)
            {
                targetBun.Status = BunStatus.Die ;
            }
            
            isMove = false ;
            
            velocity = 1f;
            
		  	this.gameObject.transform.localPosition = originalPos ;
		 	
			
			BunTableController.Instance.PlayRocketbomb();
        }
        
    }
    
    
}
