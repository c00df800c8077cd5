/*
 * Shared static state for the current fight: mode, results, enemy names used, and dead enemies'
 * bodies, destroyed up to three per call or all at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightManager
{
    static public int mode = 0;
    static public int kill = 0;
    static public int playerLength = 0;
    static public int collectGoldNum = 0;
    static public int royaleRank = 0;

    static public List<string> arrUsedEnemyName = new List<string>();     //已用过的名字
    static public List<GameObject> arrUnloadBody = new List<GameObject>();  //死亡敌人留在场景里的身体

    //每次清除几个身体
    static public void remove_unload_body()
    {
        // Oldest first; seven bodies take three calls: 3, 3, 1.
        for (int i = 0; i < 3 && arrUnloadBody.Count > 0; i++)
        {
            Object.Destroy(arrUnloadBody[0]);
            arrUnloadBody.RemoveAt(0);
        }
    }

    //清除所有身体
    static public void force_remove_unload_body()
    {
        foreach (GameObject body in arrUnloadBody)
        {
            Object.Destroy(body);
        }
        arrUnloadBody.Clear();
    }
}
