/*
 * Keeps a list of per-level records (model, level, best score, stars, time) and stores it as XML
 * through EasySave under a short file name, with encryption switched on in each constructor.
 * Constructing an instance sets the encryption options and tries to load the file. InitLevelData
 * then fills in 300 zeroed records when the file is missing or unreadable, and saves them.
 * SetNewItem only raises score and star in memory, so SaveDataToFile must be called to keep the
 * change.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class LevelsData {
	/// <summary>
	/// The full path is used only to check whether the file exists; EasySave reads and writes by
	/// shortFileName.
	/// </summary>
	private string filePathName;
	private string shortFileName;
	private List<dataItem> myList = new List<dataItem>();
	public List<dataItem> MyList {
		get { return myList; }
		set { myList = value; }
	}
	
	public LevelsData() {
		filePathName = Application.persistentDataPath + "/levelsdata.dat";
		shortFileName = "levelsdata.dat";

		// These are static EasySave settings, so constructing any LevelsData changes them for
		// every other EasySave call as well.
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;

		LoadDataFromFile ();
	}
	
	public LevelsData(string fileName) {
		shortFileName = fileName;
		filePathName = Application.persistentDataPath + "/" + fileName;

		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;

		LoadDataFromFile();
	}
	
	public void InitLevelData() {
		if (InitDataWithFileName () == false) {
			// 3 models times 100 levels gives 300 records, appended in model order, so model 1,
			// level 0 sits at index 100.
			for (int i=0; i<3; i++) {
				ulong score = 0;
				for (int j=0; j<100; j++) {
					AddNewItem(i, j, score, 0);
				}
			}
			
			SaveDataToFile (string.Empty);
		}
	}
	
	public dataItem GetDataItem(int level) {
		dataItem item = null;
		// level is a list position, not the level field. A position at or past Count returns null.
		if (MyList != null && MyList.Count > level) {
			item = MyList [level];
		}
		return item;
	}
	
	private bool FileIsExistsAtPath(string fullFilePathName) {
		FileInfo fileInfo = new FileInfo(fullFilePathName);
		return fileInfo.Exists ? true : false;
	}

	/// <summary>
	/// initially add new item.
	/// </summary>
	public void AddNewItem(int model, int level, ulong score, int star) {
		dataItem newItem = new dataItem(model, level, score, star);
		MyList.Add (newItem);
	}

	public void SetNewItem(int model, int level, ulong score, int star) {
		int listCount = MyList.Count;
		// The guard compares level against the list length, then every record with the same model
		// and level is updated. A pair not already in the list is not added.
		if (level < listCount) {
			for (int i=0; i<listCount; i++) {
				if(MyList[i].model == model && MyList[i].level == level){
					// Score and star are raised independently: a stored 500 with 2 stars and a new
					// 300 with 3 stars gives 500 with 3 stars.
					if(MyList[i].score < score){
						MyList[i].score = score;
					}
					if(MyList[i].star < star){
						MyList[i].star = star;
					}
				}
			}
		}
	}
	
	public bool SaveDataToFile(string fileName = "") {
		// A non-empty name replaces both stored names, so later loads and saves use it too.
		if (string.Empty != fileName) {
			this.shortFileName = fileName;
			this.filePathName = Application.persistentDataPath + "/" + fileName;
		}
		return CreateNewDataToFile ();
	}
	
	/// <summary>
	/// Returns whether the file existed and loaded. A file that fails to load is overwritten with
	/// the current list and counts as missing.
	/// </summary>
	public bool InitDataWithFileName() {
		bool isExist = false;
		
		isExist = FileIsExistsAtPath(filePathName);
		if (isExist) {
			if (!LoadDataFromFile()) {
				isExist = false;
				// The unreadable file is overwritten with the list as it is in memory.
				CreateNewDataToFile();
			}
		} else {
			CreateNewDataToFile();
		}
		
		return isExist;
	}
	
	private string UTF8ByteArrayToString(byte[] characters) {
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	private string SerializeObject(object pObject) {
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// The serializer type is fixed to List<dataItem>, so pObject must be that list.
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	
	private object DeserializeObject(string pXmlizedString) {
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		return xs.Deserialize(memoryStream);
	}
	
	/// <summary>
	/// Returns false instead of throwing, and logs the error message.
	/// </summary>
	private bool CreateNewDataToFile() {
		try {
			EasySave.saveString(SerializeObject(MyList), shortFileName);
		} catch (Exception e) {
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}
	
	private bool LoadDataFromFile() {
		string data = EasySave.loadString (shortFileName); 
		
		try {
			// On failure, MyList keeps its previous contents.
			MyList = (List<dataItem>)DeserializeObject(data);
		} catch (Exception exception) {
			Debug.LogError(exception.Message);
			return false;
		}
		return true;
	}
	
	public class dataItem {
		public int model;
		public int level;
		public ulong score;
		public int star;
		public DateTime time;
		
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to rebuild records on load. A
		/// time value read from the file then replaces DateTime.Now.
		/// </summary>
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
		
		/// <summary>
		/// These are read-only properties, which XmlSerializer does not write; only the public
		/// fields are saved.
		/// </summary>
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
