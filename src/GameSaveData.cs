/*
 * Holds the player's saved data and record bests as static fields, so every scene shares them. The
 * MonoBehaviour instance does the setup. Awake loads or creates the player name and unique id
 * through ES2, unless a save index is already in memory. Start subscribes to the enemy-name reply
 * and asks the server for enemy names. Replies add names to a list without duplicates, and
 * HeadName picks enemy names from that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSaveData : MonoBehaviour {

    public GameSaveData()
    {
    }

    static public int maxClassicLength = 0;
    static public int maxLimitLength = 0;
    static public int classicLengthRank = 0;
    static public int limitLengthRank = 0;
    static public int classicKillRank = 0;
    static public int limitKillRank = 0;
    static public int maxClassicKill = 0;
    static public int maxLimitKill = 0;
    static public int maxPvpFreeKill  = 0;
    static public int maxPvpFreeLength = 0;
    static public int maxPveRoyaleChicken = 0;
    static public int maxPveBlockScore = 0;

    public static int id = 0; 	//UserProfiles
    static public int iTestIndex = 0;              //是否有存档

    static public string cUniqId = string.Empty;    //机器码
    static public string cPlayerName = "遊客";    //玩家名称

    /// <summary>
    /// Rank lists keyed by rank type. add_rank_data replaces the whole list for a type.
    /// </summary>
    public static Dictionary<string, List<Dictionary<string, string>>> dicRankData = new Dictionary<string, List<Dictionary<string, string>>>();
    static public Dictionary<int, string> dicNameData = new Dictionary<int, string>();  

    static public List<string> arrEnemyNameData = new List<string>();
	
    // Use this for initialization
	void Start () 
    {
        KBEngine.Event.registerOut("onReqEnemyName", this, "onReqEnemyName");

        checkReqEnemeyName();

	}

    public static void checkReqEnemeyName()
    {
        // A request goes out only while the list has 0 or 1 names, so calling this again once
        // names have arrived does nothing.
        if (arrEnemyNameData.Count <= 1)
        {
            KBEngine.Event.fireIn("reqEnemyName");
        }
    }

    public void onReqEnemyName(KBEngine.Entity entity, System.Object nameData)
    {
        List<object> list = (List<object>)nameData;

        // Replies for non-player entities are ignored. The payload must be a List<object>, or the
        // cast throws.
        if (entity.isPlayer())
        {
            foreach (object cName in list)
            {
                string strName = cName.ToString();
                if (!arrEnemyNameData.Contains(strName))
                {
                    arrEnemyNameData.Add(strName);
                }
            }
        }
    }

	// Awake is called when the script instance is being loaded.
	void Awake()
	{
        // The fields are static and outlive scenes, so a positive index means the save has already
        // been loaded in this process and Awake skips the rest.
        if (iTestIndex > 0)             //已经有存档
        {
            return;  
        }

        // A random name is set first, so it stays in place if Load finds no saved name.
        cPlayerName = GameConfig.getRandDefaultUserName();

        Load();

        if (cUniqId.Length <= 1)  //如果不数据库不取不到机器码,那么客户端随机一个机器码下来
        {
            cUniqId = SystemInfo.deviceUniqueIdentifier;

            Save();
        }

        if (cUniqId.Length <= 1) 
        {
            Debug.Log("找不到客户端的唯一ID,只能随机一个了");
            // Random.Range with ints excludes the upper bound, so the suffix is a 5-digit number
            // from 10000 to 99999 after a yyMMddHHmmss timestamp.
            cUniqId = "R" + DateTime.Now.ToString("yyMMddHHmmss") + Convert.ToString(UnityEngine.Random.Range(10000, 100000));
            Save();
 
        }

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    static public void Save()
    {
        ES2.Save(GameSaveData.cPlayerName, "cPlayerName");
        ES2.Save(GameSaveData.cUniqId, "cUniqId");

        ES2.Save(GameSaveData.iTestIndex, "iTestIndex");
    }

    static public void Load()
    {

        // Each missing key ends the load early, so the fields after it keep their current values.
        if (!ES2.Exists("iTestIndex")) 
        {
            return;
        }

        iTestIndex = ES2.Load<int>("iTestIndex");


        //玩家名称
        if (!ES2.Exists("cPlayerName"))
        {
            return;
        }

        cPlayerName = ES2.Load<string>("cPlayerName");


        //机器码
        if (!ES2.Exists("cUniqId"))
        {
            return;
        }

        cUniqId = ES2.Load<string>("cUniqId");
    }

    //添加排名信息
    static public void add_rank_data(string cType, List<Dictionary<string, string>> arrRankInfo)
    {
        dicRankData[cType] = arrRankInfo;
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut("onReqEnemyName", this, "onReqEnemyName");
    }
}
