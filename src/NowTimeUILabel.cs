/*
 * Shows the local time as HH:mm:ss in the UILabel on this GameObject, refreshed every 0.25 seconds
 * starting right after Start.
 */
using UnityEngine;
using System;

public class NowTimeUILabel : MonoBehaviour {

    private UILabel myLabel;
	// Use this for initialization
	void Start () {
        myLabel = this.gameObject.GetComponent<UILabel>(); 
        this.InvokeRepeating("UpdateNowTime", 0f, 0.25f);
	}
    void UpdateNowTime()
    {
        myLabel.text =  DateTime.Now.ToString("HH:mm:ss");
    }
	// Update is called once per frame
	void Update () {
 
    }
}
