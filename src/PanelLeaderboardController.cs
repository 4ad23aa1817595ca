/*
 * Shows one of three locally stored leaderboards as a list of prefab rows, with a subtitle and
 * three tab buttons. Awake finds the label and buttons as named children, and Start shows Classic.
 * Each tab method reloads the rows from its file, sets the subtitle and recolors the tabs so the
 * chosen one stands out.
 */
using System;
using UnityEngine;

public class PanelLeaderboardController : MonoBehaviour {

	public GameObject recordListRoot;
	public GameObject prefabByItem;

	private UILabel labSubTitle;

	private UIButton btnClassic;
	private UIButton btnTimeAttack;
	private UIButton btnNightmare;
	void Awake()
	{
		// Each child must exist under these exact names with the right component, or the lookup
		// fails.
		labSubTitle = this.gameObject.transform.FindChild("Label-SubTitle").GetComponent<UILabel>();
		btnClassic = this.gameObject.transform.FindChild("Button-Leaderboard-Classic").GetComponent<UIButton>();
		btnTimeAttack = this.gameObject.transform.FindChild("Button-Leaderboard-TimeAttack").GetComponent<UIButton>();
		btnNightmare = this.gameObject.transform.FindChild("Button-Leaderboard-Nightmare").GetComponent<UIButton>();
	}

	void Start () {
        ButtonClickByClassic();
	}

	void Update () {
	}

	void LoadRecordListByType(String fileName) {
		// Destroy takes effect at the end of the frame, so DetachChildren takes the old rows off
		// the root at once, before new rows are parented.
		foreach (Transform row in recordListRoot.transform) {
			Destroy(row.gameObject);
		}
		recordListRoot.transform.DetachChildren();
		SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard(fileName);
		for (int i = 0; i < board.MyList.Count; i++) {
			GameObject row = (GameObject)Instantiate(prefabByItem);
			row.transform.parent = recordListRoot.transform;
			// Rows step 40 units down from the root: the third record (i = 2) sits at y = -80 and
			// is shown with rank 3.
			row.transform.localPosition = new Vector3(0f, -40f * i, 0f);
			SyvolinLocalLeaderboard.LeaderboardItemRecord record = board.MyList[i];
			// The prefab must carry a RecordItemController.
			row.GetComponent<RecordItemController>().SetInfo(i + 1, record.GetName, record.GetScore, record.GetTime);
		}
	}

	void OnEnable(){
	}

	void ButtonClickByClassic(){
		LoadRecordListByType(Const.FILE_LEADERBOARD_CLASSIC);
        labSubTitle.text = "Classic";

        // All three tabs are first set to opaque red, then the selected one to pale yellow (1, 1,
        // 0.5); reversing that order would leave the selection red. UpdateColor then applies the
        // new default colors.
        btnClassic.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnTimeAttack.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnNightmare.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnClassic.defaultColor = new Color(1f, 1f, 0.5f, 1f);

        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }
    void ButtonClickByTimeAttack()
    {
		LoadRecordListByType(Const.FILE_LEADERBOARD_TIMEATTACK);
        labSubTitle.text = "Time attack";

        btnClassic.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnTimeAttack.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnNightmare.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnTimeAttack.defaultColor = new Color(1f, 1f, 0.5f, 1f);

        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }
    void ButtonClickByNightmare()
    {
		LoadRecordListByType(Const.FILE_LEADERBOARD_NIGHTMARE);
        labSubTitle.text = "Nightmare";

        btnClassic.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnTimeAttack.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnNightmare.defaultColor = new Color32(0xff, 0x00, 0x00, 0xff);
        btnNightmare.defaultColor = new Color(1f, 1f, 0.5f, 1f);

        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }
}
