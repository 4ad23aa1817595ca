/*
 * Reads and writes per-level results in PlayerPrefs, one string per level. Each key is a shared
 * prefix plus the zero-based level number, and each value holds the score and star count joined by
 * an underscore. SaveGameStar stores the result of the level just played, taken from
 * LoadingController.gameStatus. GetLevelDataItem turns a stored string back into a record with
 * model 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelsStore {
	
	private List<dataItem> myList = new List<dataItem>();
	public List<dataItem> LevelList {
		get { return myList; }
		set { myList = value; }
	}

	public LevelsStore () {

	}

	public void SaveGameStar() {
		ulong curScore = LoadingController.gameStatus.totalScore;
		int star = LoadingController.gameStatus.stars;
		// A run with zero stars is never saved, so a level has no entry until it earns a star.
		if (star == 0) {
			return;
		}
		string gameLevel = Const.FILE_LEVEL_STAR_DATA_NAME + LoadingController.gameStatus.currentLevel.ToString ();
		string levelData = PlayerPrefs.GetString (gameLevel, string.Empty);
		if (levelData.Length == 0) {
			PlayerPrefs.SetString (gameLevel, curScore.ToString() + "_" + star.ToString());
		} else {
			string[] arrData = levelData.Split ('_');
			ulong savedScore = (ulong)NgConvert.ToInt(arrData[0], 0);
			// Only a higher score replaces the entry, and the star count is written along with it.
			// A stored 900_3 stays after an 800-point run, while a 1000-point run with 1 star
			// replaces it with 1000_1.
			if (savedScore < curScore) {
				PlayerPrefs.SetString (gameLevel, curScore.ToString() + "_" + star.ToString());
			}
		}
	}
	
	/// <summary>
	/// Gets the data of all levels.
	/// </summary>
	public List<dataItem> GetLevelDataList() {
		LevelList.Clear ();
		// Reads 180 levels here, while Levels.Start reads 120.
		for (int level=0; level<180; level++) {
			dataItem newItem = GetLevelDataItem (level);
			LevelList.Add (newItem);
		}
		return LevelList;
	}
	public dataItem GetLevelDataItem(int level) {
		string gameLevel = Const.FILE_LEVEL_STAR_DATA_NAME;
		gameLevel += level.ToString ();
		dataItem item = null;
		string levelData = PlayerPrefs.GetString (gameLevel, string.Empty);
		// A level never saved yields score 0 and 0 stars. The level screen treats this as locked
		// unless it is the next level.
		if (levelData.Length == 0) {
			item = new dataItem (1, level, 0, 0);
		} else {
			// The stored string must contain an underscore, since arrData[1] holds the star count.
			string[] arrData = levelData.Split ('_');
			int score = NgConvert.ToInt (arrData [0], 0);
			int star = NgConvert.ToInt (arrData [1], 0);
			item = new dataItem (1, level, (ulong)score, star);
		}
		return item;
	}

	public class dataItem {
		public int model;
		public int level;
		public ulong score;
		public int star;
		public DateTime time;
		
		public dataItem() {
			this.model = 0;
			this.level = 0;
			this.score = 0;
			this.star = 0;
			this.time = DateTime.Now;
		}
		
		public dataItem(int m, int l, ulong s, int t) {
			this.model = m;
			this.level = l;
			this.score = s;
			this.star = t;
			this.time = DateTime.Now;
		}
		
		public int getModel {
			get { return this.model; }
		}
		
		public int getLevel {
			get { return this.level; }
		}
		
		public ulong getScore {
			get { return this.score; }
		}
		
		public int getStar {
			get { return this.star; }
		}
		
		public DateTime GetTime {
			get { return this.time; }
		}
		
		public string Description() {
			string data = "model=" + this.model + "score=" + this.score + " level=" + this.level + " star=" + this.star;
			return data;
		}
	}
}
