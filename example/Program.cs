/*
 * Runs a scripted pass through the game on the stub engine and prints each observed value as
 * "what: value". Main takes the mode from args[0], the fight results from args[1] to args[4], a
 * game-over message name from args[5] and server enemy names from args[6] on, which are sent back
 * over KBEngine's event bus whenever reqEnemyName is fired in. Each phase builds its objects, then
 * advances frames with Time.run so Awake, Start, Update and delayed actions have run before values
 * are read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// 扮演引擎和服务器
public class Program
{
    /// <summary>
    /// Every public GameOver field typed exactly UILabel, found once by reflection; gameOver fills
    /// them and Main prints them by field name.
    /// </summary>
    static FieldInfo[] arrLabel = Array.FindAll(typeof(GameOver).GetFields(), f => f.FieldType == typeof(UILabel));
    List<object> arrServerName = new List<object>();

    /// <summary>
    /// Called by reflection when reqEnemyName is fired in; it replies at once with an entity whose
    /// isPlayer is true and the whole name list as one argument.
    /// </summary>
    public void reqEnemyName()
    {
        KBEngine.Event.fireOut("onReqEnemyName", new KBEngine.Entity(true), arrServerName);
    }

    static void show(string what, object value)
    {
        Console.WriteLine(what + ": " + value);
    }

    static void scene(string after)
    {
        show(after + ", scene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Builds a root with children "head" (tag, Collider) and "name" (HeadName, then TextMesh);
    /// AddComponent runs Awake at once, so HeadName wakes before the TextMesh exists.
    /// </summary>
    static public TextMesh snake(string tag)
    {
        GameObject root = new GameObject("snake");
        GameObject head = new GameObject("head") { tag = tag };
        GameObject name = new GameObject("name");
        head.transform.parent = name.transform.parent = root.transform;
        head.AddComponent<Collider>();
        name.AddComponent<HeadName>();
        return name.AddComponent<TextMesh>();
    }

    //结算界面
    static public GameOver gameOver()
    {
        GameOver over = new GameObject("gameOver").AddComponent<GameOver>();
        // Made with new, these labels belong to no GameObject, so the frame loop never runs them;
        // they only hold text.
        foreach (FieldInfo field in arrLabel) field.SetValue(over, new UILabel());
        over.newRecordObj = new GameObject("newRecord");
        over.arrRoyaleShowObj.Add(new GameObject("royaleRank"));
        over.arrRoyaleHideObj.Add(new GameObject("commMoney"));
        over.arrRoyaleHideObj.Add(over.newRecordObj);
        return over;
    }

    public static void Main(string[] args)
    {
        int mode = int.Parse(args[0]);
        Program server = new Program();
        // Pvp mode needs at least one name here, because the naming loop takes the index modulo
        // this count.
        for (int i = 6; i < args.Length; i++) server.arrServerName.Add(args[i]);
        KBEngine.Event.registerIn("reqEnemyName", server, "reqEnemyName");

        //主场景
        SceneManager.LoadScene("main");
        new GameObject("gameSaveData").AddComponent<GameSaveData>();
        GameObject help = new GameObject("help");
        help.AddComponent<Help>();
        // The reply to reqEnemyName comes back synchronously inside this frame, so the server
        // names are stored before they are printed.
        Time.run(0.01f);
        show("cPlayerName", GameSaveData.cPlayerName);
        show("cUniqId", GameSaveData.cUniqId);
        show("arrEnemyNameData", string.Join(", ", GameSaveData.arrEnemyNameData));
        help.SendMessage("jumpBackMain");
        Time.run(0.5f);
        scene("help back");

        //对局
        SceneMgr.GetInstance().startFight(mode);
        scene("startFight");
        LoadingFightMgr loading = new GameObject("loadingFight").AddComponent<LoadingFightMgr>();
        loading.loadingPanel = new GameObject("loadingPanel");
        loading.loadingPanel.SetActive(false);
        TextMesh[] arrName = { snake("Player"), snake("enemy"), snake("enemy"), snake("enemy") };
        for (int i = 0; mode == GameConfig.pvpFreeMode && i < 4; i++)
        {
            // With names A and B, enemies 1, 2 and 3 get A, B, A, since (i - 1) % 2 gives 0, 1, 0.
            arrName[i].GetComponent<HeadName>().setPvpName(i == 0 ? GameSaveData.cPlayerName : server.arrServerName[(i - 1) % server.arrServerName.Count].ToString());
        }
        Time.run(0.01f);
        foreach (TextMesh name in arrName) show("name over " + name.transform.parent.Find("head").tag, name.text);

        GameObject grass = new GameObject("grass");
        SpriteRenderer sprite = grass.AddComponent<SpriteRenderer>();
        Grassland grassland = grass.AddComponent<Grassland>();
        Action<string, float> alpha = (after, seconds) => { Time.run(seconds); show("grass alpha, " + after, sprite.color.a); };
        Collider player = arrName[0].transform.parent.Find("head").GetComponent<Collider>();
        grass.SendMessage("OnTriggerEnter", player);
        alpha("player inside", 0.02f);
        grass.SendMessage("OnTriggerExit", player);
        alpha("player left", 0.02f);
        grassland.useTelescope();
        alpha("telescope", 0.02f);
        alpha("telescope over", Telescope.iContinueTime);

        //结算
        FightManager.playerLength = int.Parse(args[1]);
        // Set after startFight, which zeroes these fields; setting them earlier would lose them.
        FightManager.kill = int.Parse(args[2]);
        FightManager.collectGoldNum = int.Parse(args[3]);
        FightManager.royaleRank = int.Parse(args[4]);
        for (int i = 0; i < 3; i++) FightManager.arrUnloadBody.Add(new GameObject("body"));
        GameOver over = gameOver();
        Time.run(1f);
        foreach (FieldInfo field in arrLabel) show(field.Name, ((UILabel)field.GetValue(over)).text);
        show("newRecordObj shown", over.newRecordObj.activeSelf);
        show("royale objects shown", over.arrRoyaleShowObj[0].activeSelf + ", others " + over.arrRoyaleHideObj[0].activeSelf);
        // Indexed by the mode numbers 1 to 4: mode 2 gives the prefix "maxLimit", matching fields
        // such as maxLimitKill.
        string[] arrMode = { "", "Classic", "Limit", "PvpFree", "PveRoyale" };
        foreach (FieldInfo field in typeof(GameSaveData).GetFields())
        {
            if (field.Name.StartsWith("max" + arrMode[mode])) show(field.Name, field.GetValue(null));
        }
        show("bodies left", FightManager.arrUnloadBody.Count);
        // args[5] names a GameOver method such as jumpBackMain or RestartButton; a name no
        // component has does nothing.
        over.gameObject.SendMessage(args[5]);
        Time.run(0.2f);
        scene(args[5]);
        show("FightManager.mode", FightManager.mode);
    }
}
