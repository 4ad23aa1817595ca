using UnityEngine;
public class AutoDelayDestroy: MonoBehaviour {
	float counter; 
	// Use this for initialization 
	void Start ()
	{ 
		counter = Time.time; 
	} 
 
	// Update is called once per frame 
	void Update () 
	{ 
		if (Time.time - counter > 1)
		{
			DestroyImmediate (this.gameObject); 
		}  
	} 
}
