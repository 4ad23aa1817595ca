/*
 * Destroys its own GameObject immediately once more than one second has passed since Start.
 */
using UnityEngine;
public class AutoDelayDestroy: MonoBehaviour {
	float startTime; 
	// Use this for initialization 
	void Start ()
	{ 
		startTime = Time.time; 
	} 
 
	// Update is called once per frame 
	void Update () 
	{ 
		if (Time.time - startTime > 1)
		{
			DestroyImmediate (this.gameObject); 
		}  
	} 
}
