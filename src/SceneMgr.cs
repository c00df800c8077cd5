/*
 * One shared instance: startFight zeroes FightManager's results and used names before loading the
 * fight scene, and initHeadName has HeadName create a name in every mode but pvp.
 */
using UnityEngine;

public class SceneMgr
{
    static SceneMgr _instance = new SceneMgr();

    static public SceneMgr GetInstance()
    {
        return _instance;
    }

    //pvp的名字由服务器下发(setPvpName)
    public void initHeadName(GameObject nameObj)
    {
        if (FightManager.mode != GameConfig.pvpFreeMode)
        {
            nameObj.GetComponent<HeadName>().createPveName();
        }
    }

    //开始对局
    public void startFight(int mode)
    {
        FightManager.mode = mode;
        FightManager.kill = 0;
        FightManager.playerLength = 0;
        FightManager.collectGoldNum = 0;
        FightManager.royaleRank = 0;
        FightManager.arrUsedEnemyName.Clear();

        ResourceMgr.getInstance().LoadScene("fight");
    }
}
