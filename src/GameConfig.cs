/*
 * Fixed mode numbers, the royale enemy count, the enemy name pool, and random guest and enemy
 * names.
 */
using UnityEngine;

public class GameConfig
{
    static public int classicMode = 1;     //经典
    static public int limitMode = 2;       //限时
    static public int pvpFreeMode = 3;     //pvp
    static public int pveRoyaleMode = 4;   //绝境求生

    static public int pveRoyaleEnemyNum = 19;   //绝境求生敌人数

    static public string[] EnemyNameList = new string[] { "小白", "阿龍", "Lucy", "Tom", "大熊", "Max", "小青", "Snake" };

    static public string getRandDefaultUserName()
    {
        // Range excludes its upper bound, so the number has four digits, 1000 to 9999.
        return "遊客" + Random.Range(1000, 10000);
    }

    //名字后加随机数, 不与已用过的重复
    static public string getRandEnemyName()
    {
        string cName;
        do
        {
            // A pool name plus 10 to 999, retried while already used; the result is not added to
            // the used list here.
            cName = EnemyNameList[Random.Range(0, EnemyNameList.Length)] + Random.Range(10, 1000);
        }
        while (FightManager.arrUsedEnemyName.Contains(cName));
        return cName;
    }
}
