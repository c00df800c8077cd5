/*
 * Shows the end-of-match screen and sends the match results out through KBEngine events. Start
 * reads the static results left in FightManager and picks one of two label layouts: the survival
 * (royale) layout or the normal one. It then grants gold, updates the per-mode bests in
 * GameSaveData and sends each record twice, once plainly and once with the player name. It also
 * clears leftover bodies on a repeating timer and requests an interstitial ad. The private button
 * handlers clear those bodies again and wait 0.05 s before they load the main scene or restart the
 * same mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class GameOver : MonoBehaviour {

    public UILabel lengthLabel;
    public UILabel killLabel;
    public UILabel maxLengthLabel;
    public UILabel commMoneyNumLabel;
    public GameObject newRecordObj;

	public UILabel royaleTipsLabel;
	public UILabel royaleRankNumLabel;
	public UILabel royaleMoneyNumLabel;
	/// <summary>
	/// Objects listed here are hidden in the survival layout and shown in the normal one;
	/// arrRoyaleShowObj works the other way round. Null entries are skipped.
	/// </summary>
	public List<GameObject> arrRoyaleHideObj = new List<GameObject>();
	public List<GameObject> arrRoyaleShowObj = new List<GameObject>();

    // Use this for initialization
    void Start () 
    {
		// Set to true when a length best is beaten, but nothing after that reads it.
		bool bNewRecord = false;
		if(FightManager.mode == GameConfig.pveRoyaleMode)	//绝境求生
		{
			foreach(GameObject obj in arrRoyaleShowObj)
			{
				if(obj != null) obj.SetActive(true);
			}
			foreach(GameObject obj in arrRoyaleHideObj)
			{
				if(obj != null) obj.SetActive(false);
			}

			//显示排名
			royaleRankNumLabel.text = FightManager.royaleRank.ToString();

			//奖励金钱，不同模式杀敌越多，奖励越多
			int royaleGiveMoney = (GameConfig.pveRoyaleEnemyNum + 2 - FightManager.royaleRank) /3;
			// Rank 1 or lower counts as the win.
			if(FightManager.royaleRank <= 1)	//吃鸡
			{
				royaleTipsLabel.text = ScriptLocalization.WINNER_WINNER__CHICKEN_DINNER_;
				royaleGiveMoney *= 2;
			}
			else
			{
				royaleTipsLabel.text = ScriptLocalization.don_t_give_up__keep_on_going_;	
			}

			// The gold is granted by an event, so the shown amount and the granted amount both
			// come from royaleGiveMoney.
			KBEngine.Event.fireIn("publicAvatarRPC",new object[]{ "addGoldMoney", royaleGiveMoney.ToString(), "cell" });
			royaleMoneyNumLabel.text = "+" + royaleGiveMoney.ToString();
		}
		else	//正常模式
		{
			foreach(GameObject obj in arrRoyaleShowObj)
			{
				if(obj != null) obj.SetActive(false);
			}
			foreach(GameObject obj in arrRoyaleHideObj)
			{
				if(obj != null) obj.SetActive(true);
			}

			// The label is set before the clamp below, so it shows the raw length. The clamped
			// value of at least 10 is what the length records further down use.
			lengthLabel.text = FightManager.playerLength.ToString();	
			//显示长度
			if(FightManager.playerLength < 10)
			{
				FightManager.playerLength = 10;	
			}

			// A negative collected amount is raised to 0, so the gold event never sends a negative
			// number.
			if(FightManager.collectGoldNum < 0)
			{
				FightManager.collectGoldNum = 0;	
			}

			KBEngine.Event.fireIn("publicAvatarRPC",new object[]{ "addGoldMoney", FightManager.collectGoldNum.ToString(), "cell" });
			commMoneyNumLabel.text = "+" + FightManager.collectGoldNum.ToString();
		}
        
		// Starts after 0.2 s and then runs every 0.05 s. Nothing in this class cancels it.
		InvokeRepeating("clean_unload_body", 0.2f, 0.05f);

        string strRecordKey = string.Empty;
        int iRecordValue = 0;

		killLabel.text = FightManager.kill.ToString();

		// This chain is separate from the layout branch above, so survival mode runs both
		// branches. The kill record is sent every time, even when it is not a new best.
		if(FightManager.mode == GameConfig.classicMode)
        {
			//更改最大击杀
			if(GameSaveData.maxClassicKill < FightManager.kill)
            {
				GameSaveData.maxClassicKill = FightManager.kill;
            }

            strRecordKey = "classicKill";
            iRecordValue = FightManager.kill;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });

            //生存排位
            if (GameSaveData.maxClassicLength < FightManager.playerLength)
            {
                GameSaveData.maxClassicLength = FightManager.playerLength;
                bNewRecord = true;
                newRecordObj.gameObject.SetActive(true);

            }
            else
            {
                newRecordObj.gameObject.SetActive(false);
            }
            maxLengthLabel.text = GameSaveData.maxClassicLength.ToString();

            strRecordKey = "classicLength";
            iRecordValue = FightManager.playerLength;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });
        }
        else if (FightManager.mode == GameConfig.limitMode)
        {
 			//更改最大击杀
			if(GameSaveData.maxLimitKill < FightManager.kill)
            {
				GameSaveData.maxLimitKill = FightManager.kill;
            }

            strRecordKey = "limitKill";
            iRecordValue = FightManager.kill;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });


            if (GameSaveData.maxLimitLength < FightManager.playerLength)
            {
                GameSaveData.maxLimitLength = FightManager.playerLength;
                bNewRecord = true;
                newRecordObj.gameObject.SetActive(true);
            }
            else
            {
                newRecordObj.gameObject.SetActive(false);
            }
            maxLengthLabel.text = GameSaveData.maxLimitLength.ToString();

            strRecordKey = "limitLength";
            iRecordValue = FightManager.playerLength;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });

        }
        else if (FightManager.mode == GameConfig.pvpFreeMode)
        {
			//更改最大击杀
			if(GameSaveData.maxPvpFreeKill < FightManager.kill)
            {
				GameSaveData.maxPvpFreeKill = FightManager.kill;
            }

            strRecordKey = "pvpFreeKill";
            iRecordValue = FightManager.kill;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });


            if (GameSaveData.maxPvpFreeLength < FightManager.playerLength)
            {
                GameSaveData.maxPvpFreeLength = FightManager.playerLength;
                bNewRecord = true;
                newRecordObj.gameObject.SetActive(true);
            }
            else
            {
                newRecordObj.gameObject.SetActive(false);
            }
            maxLengthLabel.text = GameSaveData.maxPvpFreeLength.ToString();

            strRecordKey = "pvpFreeLength";
            iRecordValue = FightManager.playerLength;
            KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
            KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });
        }
        else if (FightManager.mode == GameConfig.pveRoyaleMode)
        {
			// The rank is sent only to sendUserRecord and has no name attached. On a win, the
			// chicken count is sent as the saved count plus one, and the saved field is not
			// changed here.
			KBEngine.Event.fireIn("sendUserRecord", new object[] { "pveRoyaleModeRank", FightManager.royaleRank });
			if(FightManager.royaleRank <= 1)	//吃鸡
			{
				strRecordKey = "pveRoyaleChicken";
				iRecordValue = GameSaveData.maxPveRoyaleChicken + 1;
				KBEngine.Event.fireIn("sendUserRecord", new object[] { strRecordKey, iRecordValue });
				KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { strRecordKey, iRecordValue, GameSaveData.cPlayerName });
			}
        }

        AdmobDlg._instance.startInterstitialAd();
    }

    private void clean_unload_body() {
        //当在场景里有enemy的unload body 时，让他们清除
        FightManager.remove_unload_body();
    }

	// Update is called once per frame
	void Update () 
    {
	    
	}

    private void clickLookVideoButton()
    {
    }

    //跳出对局
    private void jumpBackMain()
    {
		if(LoadingFightMgr._instance != null) 
		{
			LoadingFightMgr._instance.beginLoad ();
		}

        StartCoroutine(backMain());
    }

    IEnumerator backMain ()
	{
		// Bodies are cleared right away, and the short wait leaves a frame or so before the scene
		// changes.
		FightManager.force_remove_unload_body ();
		yield return new WaitForSeconds (0.05f);

        ResourceMgr.getInstance().LoadScene("main");
	}

    //再来一局
    private void RestartButton()
    {
        Debug.Log("click RestartButton");
        StartCoroutine(RestartScene());
    }

    IEnumerator RestartScene()
    {
		FightManager.force_remove_unload_body ();
		yield return new WaitForSeconds (0.05f);

		// Starts a new fight in the same mode that just ended.
		SceneMgr.GetInstance().startFight(FightManager.mode);
    }

    /// <summary>
    /// Sends one key/value record through the same two events Start uses.
    /// </summary>
    public static void testSendData(string cKey, int iValue)
    {
        KBEngine.Event.fireIn("sendUserRecord", new object[] { cKey, iValue });
        KBEngine.Event.fireIn("sendUserRecordToBase", new object[] { cKey, iValue, GameSaveData.cPlayerName });
    }
}
