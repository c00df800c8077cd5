/*
 * Sets the name text shown above a snake's head. Start hands the object to SceneMgr, and the name
 * is then set either from a PvP name or from createPveName. createPveName checks the tag of the
 * sibling "head" object: the player gets the saved player name, and an enemy gets a name from the
 * server list or the local list. Every chosen name is added to FightManager's used-name list.
 */
using UnityEngine;

public class HeadName : MonoBehaviour
{
    public string cName = "default";
    // Use this for initialization
	void Start () 
    {
        SceneMgr.GetInstance().initHeadName(gameObject);
	}

    public void setPvpName(string pvpName)
    {
        cName = pvpName;
        gameObject.transform.GetComponent<TextMesh>().text = cName;
    }

    public void createPveName()
    {
    
        // A head tagged neither "Player" nor "enemy" keeps its current cName.
        if (transform.parent.Find("head").tag == "Player")
        {
            cName = GameSaveData.cPlayerName;
        }
        else if (transform.parent.Find("head").tag == "enemy")
        {
            cName = getEnemyName();
        }

        gameObject.transform.GetComponent<TextMesh>().text = cName;

        // The player's name is added as well, so an enemy that draws the same name gets a
        // replacement.
        FightManager.arrUsedEnemyName.Add(cName);
    }

    string getEnemyName()
    {
        string cName = "default";

        int iRand = 0;

        // The server list is used only when it has more than 15 names. Otherwise a name is drawn
        // from the local list.
        if (GameSaveData.arrEnemyNameData.Count > 15)	//优先从服务器列表中获取
        {
            iRand = UnityEngine.Random.Range(0, GameSaveData.arrEnemyNameData.Count);
            cName = GameSaveData.arrEnemyNameData[iRand];
        }
        else
        {
            iRand = UnityEngine.Random.Range(0, GameConfig.EnemyNameList.Length);
            cName = GameConfig.EnemyNameList[iRand];
        }

        // Names that are already used, "default", or only spaces are replaced once. The
        // replacement is not checked again.
        if (FightManager.arrUsedEnemyName.Contains(cName) || cName == "default" || cName.Replace(" ", string.Empty).Length <= 0)
        {
            cName = GameConfig.getRandEnemyName();
        }

        return cName;
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
