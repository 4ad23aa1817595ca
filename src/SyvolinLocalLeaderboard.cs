/*
 * Keeps a score table sorted from highest to lowest score, capped at a set number of records, and
 * stores it as XML through EasySave. Both constructors set the file name, the cap and the static
 * EasySave encryption settings, then load the list straight away. The encryption settings are
 * static, so they also apply to any other EasySave use. AddNewRecord inserts a record, re-sorts
 * and trims to the cap, and the ranking queries read that sorted list. Saving serializes the whole
 * list to a UTF-8 XML string for EasySave, and loading reverses this, replacing the list only when
 * deserialization succeeds.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class SyvolinLocalLeaderboard{
	public class LeaderboardItemRecord{
		// 针对每条纪录
		public ulong userScore = 0;
		public string userName = string.Empty;
		public System.DateTime  submitTime;
		
		public LeaderboardItemRecord(){
			userScore = 0;
			userName = string.Empty;
			submitTime = DateTime.Now;
		}
	
		public LeaderboardItemRecord(ulong s, string n){
			userScore = s;
			userName = n;
			submitTime = DateTime.Now;
		}
		
		public ulong GetScore{get{return userScore;}}
		public string GetName{get{return userName;}}
		public DateTime GetTime{get{return submitTime;}}
		
		public string Description(){
			return "score=" + userScore + " name=" + userName + " time=" + submitTime;
		}
		
	}
	
	public class IComparerItemRecord : IComparer<LeaderboardItemRecord>{
		public int Compare(LeaderboardItemRecord a, LeaderboardItemRecord b){
			// Comparing b against a puts larger scores first, e.g. 5, 9, 7 sorts to 9, 7, 5.
			// List.Sort is not stable, so records with equal scores may swap places.
			return b.userScore.CompareTo(a.userScore);	// 递减排序
		}
	}
	
	List<LeaderboardItemRecord> myList = new List<LeaderboardItemRecord>(); // 用于记录的保存
	public List<LeaderboardItemRecord> MyList{set{myList = value;} get{return myList;}}

	string filePathName;							// 保存数据的文件	
	string shortFileName;

	int maxRecordCount = 20;
	
	public SyvolinLocalLeaderboard(){
		filePathName = Application.persistentDataPath +"/data.dat";
		shortFileName = "data.dat";
		maxRecordCount = 20;
		EasySave.encryptionOn = true; //加密开启否
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
		LoadDataFromFile();
	}

	public SyvolinLocalLeaderboard(string fileName, int maxItemCount = 20){
		shortFileName = fileName;
		filePathName = Application.persistentDataPath +"/"+ fileName;
		maxRecordCount = maxItemCount;
		EasySave.encryptionOn = true; //加密开启否
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD; //密码
		LoadDataFromFile();
	}
	
	// 取得第n条记录的分数
	public ulong GetScoreByIndex(int index){
		ulong score = 0;
		if(MyList != null && MyList.Count > 0){
			// With a non-empty list the index must be in 0..Count-1, because it is not checked. An
			// empty list returns 0 for any index.
			score = MyList[index].GetScore;
		}
		else{
			score = 0;
		}
		return score;
	}

	// the specify full name file exists.
	bool FileIsExistsAtPath(string fullFilePathName){
		FileInfo fileInfo = new FileInfo(fullFilePathName);
		if(fileInfo.Exists){
			return true;
		}
		return false;
	}
	
	// 查询一个分数属于第几名
	public int GetRankWithScore(ulong score){
		int n = MyList.Count;

		for(int i=0; i<n; i++){
			// Returns the first position whose stored score is strictly lower than the given one.
			// With stored scores 90, 70, 50, a score of 70 gives 2, because a tie does not take
			// the place. A score of 40 gives -1 even when the table has room.
			if (score > MyList[i].GetScore){
				return i; // 名次从0开始
			}
		}
		return -1;
	}
	
	// add a new score to leaderboard
	public void AddNewRecord(ulong score, string name=""){
		// add new item
		LeaderboardItemRecord newItem = new LeaderboardItemRecord(score, name);
		MyList.Add(newItem);
		MyList.Sort(new IComparerItemRecord());
		// Drops the lowest entries beyond the cap. With a cap of 20 and 21 records,
		// RemoveRange(20, 1) removes the last one, which is the new record if it scored lowest.
		if(MyList.Count > maxRecordCount){ // 保存最高纪录
			MyList.RemoveRange(maxRecordCount, MyList.Count-maxRecordCount);
		}
	}
	
	public void DelRecordByIndex(int idx){
		// Only indexes below Count are removed. The list is re-sorted either way.
		if(idx < MyList.Count){
			MyList.RemoveAt(idx);
		}
		MyList.Sort(new IComparerItemRecord());
	}
	
	// Save all the data items to speci=fy file name
	public bool SaveDataToFile(string fileName = ""){
		// A non-empty name redirects this save and every later save and load to that file.
		if(string.Empty != fileName){
			shortFileName = fileName;
			filePathName = Application.persistentDataPath +"/"+ fileName;
		}
		return CreateNewDataToFile();
	}
	
	// 以设置的文件名载入数据 
	public bool InitDataWithFileName(){
		bool isExists = FileIsExistsAtPath(filePathName); //保存文件在存在，加载数据
		// load data from this file.
		if(isExists){
			if(!LoadDataFromFile()){
				CreateNewDataToFile();
			}
		}
		else{
			CreateNewDataToFile();
		}
		// Returns whether the file existed beforehand, not whether loading worked. A missing file,
		// or one that fails to load, is overwritten with the current list.
		return isExists;
	}
	
	//decode code from byte array to string.
	private string UTF8ByteArrayToString(byte[] characters){
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	// encode data.
	private byte[] StringToUTF8ByteArray(string pXmlString){
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	// Serialize an object to xml string.
	private string SerializeObject(object pObject){
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// The serializer is bound to the list type, so pObject must be that list. The text is
		// decoded from the bytes the writer produced.
		XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}

	// generate object(s) from xml string.
	private object DeserializeObject(string pXmlizedString){
		XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTD processing is prohibited and there is no resolver, so the reader does not fetch
		// external entities.
		settings.ProhibitDtd = true;
		settings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, settings));
	}
	
	// Save data to specify xml file.
	private bool CreateNewDataToFile(){
		
		try{
			// Any exception from serialization or EasySave is logged and turned into a false
			// return.
			EasySave.saveString(SerializeObject(MyList), shortFileName);
		}
		catch(Exception e){
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}
	
	// load data from xml file.
	bool LoadDataFromFile(){
		// read serialized object from file.
		string xmlString = EasySave.loadString(shortFileName);
		
		try{
			// Only deserialization is inside the try. On failure the previous list stays in place.
			MyList = (List<LeaderboardItemRecord>)DeserializeObject(xmlString);
		}
		catch(Exception e){
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}
}
