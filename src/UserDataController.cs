/*
 * Drives the in-game HUD. Each frame it takes the first entry of LoadingController.gameTarget and
 * shows the matching goal icon, caption sprite, total and progress text, along with the level,
 * gameTarget.Rest and the score. BeginNewGame resets stars and score, sets the Loading status,
 * plays the target-bar animation and asks BunTableController to build the board. A coroutine then
 * enables play after a fixed three seconds. A single instance is exposed through Instance.
 */
using UnityEngine;
using System.Collections;

public class UserDataController : MonoBehaviour 
{
	private UILabel lblLevel;
	private UILabel lblMove;
	public UILabel lblScore;
	private UILabel lblTarget;
	
	public UISprite spScoreText;
	public UISprite spCageText;
	public UISprite spColorText;
	public UISprite spCounterText;
	public UISprite spPetText;
	public UISprite spGuidText;
	
	private UILabel lblScoreNumber;
	
	private UISprite spTarget;
	private UISprite spTargetType;
	
	private float timeRest;
	private  static UserDataController instance;
	public static UserDataController Instance
	{
		get{return instance;}
	}

	void Awake(){
		// A duplicate destroys only this component, not its GameObject, and returns before it can
		// overwrite instance.
		if(instance != null && instance!= this)
		{
			Destroy(this);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Objects are looked up by exact name, so each one must exist and be active at Start, or
		// GetComponent is called on null and throws.
		lblLevel = GameObject.Find("Label_Level").GetComponent<UILabel>();
		lblMove = GameObject.Find("Label_Type").GetComponent<UILabel>();
		lblScore = GameObject.Find("Label_Score").GetComponent<UILabel>();	
		lblTarget = GameObject.Find("Label_Target").GetComponent<UILabel>();
		lblScoreNumber = GameObject.Find("Label_score_number").GetComponent<UILabel>();
		
		spTargetType = GameObject.Find("Sprit_type").GetComponent<UISprite>();
		spTarget = GameObject.Find("Sprit_target").GetComponent<UISprite>();
		// These public sprite fields are reassigned from the scene here, replacing any inspector
		// value.
		spScoreText = GameObject.Find("Sprit_text_score").GetComponent<UISprite>();
		spCageText = GameObject.Find("Sprit_text_cage").GetComponent<UISprite>();
		spCounterText = GameObject.Find("Sprit_text_counter").GetComponent<UISprite>();
		spGuidText = GameObject.Find("Sprit_text_guid").GetComponent<UISprite>();
		spColorText = GameObject.Find("Sprit_text_color").GetComponent<UISprite>();
		spPetText = GameObject.Find("Sprit_text_pet").GetComponent<UISprite>();

	}
	
	void Update () 
	{
		string targetText = string.Empty;
		string phrase = string.Empty;
		
		// Only the first target chooses the branch, so the list needs at least one entry. Effect
		// has one value per frame, so at most one branch runs, and each starts with an empty
		// targetText.
		TargetValue tv = (TargetValue)LoadingController.gameTarget.List[0];
		// Each branch enables one caption sprite and disables the others. An effect with no branch
		// leaves the sprites and icon as they were.
		if(tv.Effect ==  BunEffect.Score)
		{
			spColorText.enabled = false;
			spGuidText.enabled = false;
			spCageText.enabled = false;
			spCounterText.enabled = false;
			spPetText.enabled = false;
			spScoreText.enabled = true;
			
			spTargetType.spriteName = "gate_star";
			spTarget.spriteName = "gate_star";
			lblScoreNumber.text = tv.Total.ToString();
			// Score targets show only the total, e.g. "5000", with no Rest/Total fraction.
			targetText = tv.Total.ToString();
		}
		
		if(tv.Effect ==  BunEffect.Counter)
		{
			spColorText.enabled = false;
			spGuidText.enabled = false;
			spCageText.enabled = false;
			spPetText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = true;
			
			spTargetType.spriteName = "counter_blue";
			spTarget.spriteName = "counter_blue";
			lblScoreNumber.text = tv.Total.ToString();
			
			// Both arms build the same text, e.g. Rest 3 and Total 10 give "3/10".
			if(tv.Type ==  BunType.Other)
			{
				targetText = targetText + tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
			else
			{
				targetText = targetText +  tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
		}
		
		if(tv.Effect ==  BunEffect.Guid)
		{
			spColorText.enabled = false;
			spCageText.enabled = false;
			spPetText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			spGuidText.enabled = true;
			
			spTargetType.spriteName = "guid_locked_2";
			spTarget.spriteName = "guid_locked_2";
			
			lblScoreNumber.text = tv.Total.ToString();
			
			if(tv.Type ==  BunType.Other)
			{
				targetText = targetText + tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
			else
			{
				targetText = targetText +  tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
		}
		
		if(tv.Effect ==  BunEffect.Pet)
		{
			spColorText.enabled = false;
			spCageText.enabled = false;
			spGuidText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			spPetText.enabled = true;
			
			spTargetType.spriteName = "pet_move";
			spTarget.spriteName = "pet_move";
			lblScoreNumber.text = tv.Total.ToString();
			
			
			if(tv.Type ==  BunType.Other)
			{
				targetText = targetText + tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
			else
			{
				targetText = targetText +  tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
		}
		
		if(tv.Effect ==  BunEffect.Cage)
		{
			spColorText.enabled = false;
			spPetText.enabled = false;
			spGuidText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			spCageText.enabled = true;
			
			spTargetType.spriteName = "cage_blue_2";
			spTarget.spriteName = "cage_blue_2";
			lblScoreNumber.text = tv.Total.ToString();
			
			
			if(tv.Type ==  BunType.Other)
			{
				targetText = targetText + tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
			else
			{
				targetText = targetText +  tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
		}
		
		// 木箱
		if(tv.Effect ==  BunEffect.Wood)
		{
			spColorText.enabled = false;
			spPetText.enabled = false;
			spGuidText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			// Wood targets reuse the cage caption sprite. Only the icon name differs.
			spCageText.enabled = true;
			
			spTargetType.spriteName = "wood_blue_2";
			spTarget.spriteName = "wood_blue_2";
			lblScoreNumber.text = tv.Total.ToString();
			
			
			if(tv.Type ==  BunType.Other)
			{
				targetText = targetText + tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
			else
			{
				targetText = targetText +  tv.Rest.ToString() + "/" + tv.Total.ToString();
			}
		}
		// end 木箱
		if(tv.Effect ==  BunEffect.Color)
		{
			spCounterText.enabled = false;
			spPetText.enabled = false;
			spGuidText.enabled = false;
			spScoreText.enabled = false;
			spCageText.enabled = false;
			spColorText.enabled = true;
			
			//若为多颜色则循环判定，已完成的移除
			for(int i=0; i<LoadingController.gameTarget.List.Count; i++)
			{
				TargetValue colorTarget = (TargetValue)LoadingController.gameTarget.List[i];
				if(colorTarget.Rest < colorTarget.Total)
				{
					string bsName = "bun_" + colorTarget.Type.ToString().ToLower();
					
					spTargetType.spriteName = bsName;
					spTarget.spriteName = bsName;
					lblScoreNumber.text = colorTarget.Total.ToString();
					targetText = targetText + colorTarget.Rest.ToString() + "/" + colorTarget.Total.ToString();
					break;
				}
			}
		}
		
		lblTarget.text = targetText ;
		// currentLevel is zero-based, so level index 0 is shown as 1.
		lblLevel.text =(LoadingController.gameStatus.currentLevel+1).ToString();
		lblMove.text = LoadingController.gameTarget.Rest.ToString();
		lblScore.text = LoadingController.gameStatus.totalScore.ToString();
	}
	
	IEnumerator DiminishGameObject(GameObject go,float normalScale,float minScale,float duration)
	{
			// Resets the object to normalScale, shrinks it to minScale over two thirds of the
			// duration, then grows it back over the last third. For example, a duration of 0.9
			// gives 0.6 s down and 0.3 s up. It must be started with StartCoroutine, and z is
			// forced to 1.
			go.transform.localScale = new Vector3(normalScale,normalScale,1f);
			iTween.ScaleTo(go,new Vector3(minScale,minScale,1f),duration * 2f / 3f);
			
			yield return new WaitForSeconds(duration * 2f / 3f);
			iTween.ScaleTo(go,new Vector3(normalScale,normalScale,1f),duration * 1f / 3f);
	}
	
	IEnumerator ExpansionGameObject(GameObject go,float normalScale,float maxScale,float duration)
	{
			// Mirrors the shrink: it grows to maxScale in the first third and returns to
			// normalScale over the remaining two thirds.
			go.transform.localScale = new Vector3(normalScale,normalScale,1f);
			iTween.ScaleTo(go,new Vector3(maxScale,maxScale,1f),duration * 1f / 3f);
			
			yield return new WaitForSeconds(duration * 1f / 3f);
			iTween.ScaleTo(go,new Vector3(normalScale,normalScale,1f),duration * 2f / 3f);
	}
	
	public void BeginNewGame() {
		//清理游戏按钮状态（游戏开始前），注意：游戏仍未开始
		LoadingController.gameStatus.playStatus = PlayStatus.Loading;
		LoadingController.gameStatus.stars = 0;
		LoadingController.gameStatus.totalScore = 0;
		

		//第一步播放目标栏的动画
		GameObject gamePanelTarget = GameObject.Find("Panel-Target").gameObject;
		Animation anTarget = gamePanelTarget.GetComponent<Animation>();
		anTarget.Play("ShowTargetBar");
		//本局游戏需要生成各种基本的棋盘，因此该启动下面代码，创建棋盘
		BunTableController.Instance.PlayTargetboard();
		StartCoroutine(PlayGame());
		
	}
	
	IEnumerator PlayGame()//第二步延迟执行（在动画已经播放完毕后，开始游戏）
	{
		// The fixed three-second wait does not depend on the animation's real length. PlayYes and
		// the Play status are only set after it.
		yield return new WaitForSeconds(3f);
		BunTableController.Instance.PlayYes = true;
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}
	
	public void SaveGameStar() {
		//游戏过程保存数据
		LevelsData groupLevelStat = new LevelsData(Const.FILE_LEVEL_DATA);
		//模式 关卡 分数 游戏状态
		groupLevelStat.SetNewItem(LoadingController.paramInt, LoadingController.gameStatus.currentLevel, LoadingController.gameStatus.totalScore, LoadingController.gameStatus.stars);
		
		  //存储文件中
		 groupLevelStat.SaveDataToFile(System.String.Empty);

		// 单元测试
		 groupLevelStat.GetDataItem(LoadingController.gameStatus.currentLevel);
	}
	
	public void UpdateScoreInfo() {
		// Update rewrites the same label every frame, so this only changes what is shown until the
		// next Update.
		lblScore.text = LoadingController.gameStatus.totalScore.ToString();
	}
}
