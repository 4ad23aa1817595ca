/*
 * Fills one record row: four child UILabels are found by name and cached in Awake, and SetInfo
 * writes rank, name, score and date into them.
 */
using UnityEngine;
using System;

public class RecordItemController : MonoBehaviour
{
	private UILabel labNo;
	private UILabel labName;
	private UILabel labScoreLevel;
	private UILabel labDate;
	
	
    void Awake()
    {
		labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
		labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
		labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
		labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void SetInfo(int rank, String uname, ulong score, DateTime date)
	{
		// The labels are looked up again here because SetInfo can be called before Awake has run,
		// for example on a row that has not been activated yet.
		if (null == labNo) {
			labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
		}
		
		if (null == labName) {
			labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
		}
		
		if (null == labScoreLevel) {
			labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
		}
		
		if (null == labDate) {
			labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
		}
		
		// Rank 3 shows as "3."; the date is split over two lines using the current culture's short
		// date and short time formats.
		labNo.text = rank.ToString() + ".";
		labName.text = uname;
		labScoreLevel.text = score.ToString();
		labDate.text = date.ToShortDateString() + "\n" + date.ToShortTimeString();
	}
}
