using UnityEngine;

/// <summary>
/// Only exposes a public Plane field; Start and Update do nothing.
/// </summary>
public class PlaneScript : MonoBehaviour {

	public Plane plane;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
