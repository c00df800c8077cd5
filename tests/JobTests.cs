/*
 * Checks save data, head names, grass, help and game-over behaviour against the stub engine,
 * reading printed and sent messages from the console. The constructor resets the shared statics
 * before each test: it loads a "test" scene to destroy leftover objects, captures console output,
 * points saves at a fresh temp folder, zeroes all int fields of GameSaveData and FightManager, and
 * empties the lists. Because these statics are shared, parallel runs are disabled for the
 * assembly. Tests create objects, advance frames with Time.run, and assert on labels, scene names,
 * static fields and captured text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Collects all console output, which includes each fireIn event and Debug.Log line, so sent
    /// can be searched for messages.
    /// </summary>
    StringWriter output = new StringWriter();
    string sent { get { return output.ToString(); } }
    string scene { get { return SceneManager.GetActiveScene().name; } }

    public JobTests()
    {
        // Loading first destroys objects left by the previous test, and the name "test" lets later
        // tests see when main or fight loads.
        SceneManager.LoadScene("test");
        Console.SetOut(output);
        // A fresh random folder per test, so no earlier save is found.
        ES2.folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        foreach (Type type in new[] { typeof(GameSaveData), typeof(FightManager) })
        {
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType == typeof(int)) field.SetValue(null, 0);
            }
        }
        FightManager.arrUnloadBody.Clear();
        FightManager.arrUsedEnemyName.Clear();
        GameSaveData.arrEnemyNameData.Clear();
        GameSaveData.cPlayerName = "Ann";
        GameSaveData.cUniqId = string.Empty;
    }

    /// <summary>
    /// Sets the results GameOver reads, builds the screen, then runs one frame so its Start has
    /// acted before the caller asserts.
    /// </summary>
    static GameOver gameOver(int mode, int length = 0, int kill = 0, int gold = 0, int rank = 0)
    {
        FightManager.mode = mode;
        FightManager.playerLength = length;
        FightManager.kill = kill;
        FightManager.collectGoldNum = gold;
        FightManager.royaleRank = rank;
        GameOver over = Program.gameOver();
        Time.run(0.01f);
        return over;
    }

    static int[] best(string key)
    {
        // For example "pvpFree" becomes "maxPvpFree", read as maxPvpFreeKill and maxPvpFreeLength,
        // returned kill first.
        key = "max" + char.ToUpper(key[0]) + key.Substring(1);
        return new[] { (int)typeof(GameSaveData).GetField(key + "Kill").GetValue(null), (int)typeof(GameSaveData).GetField(key + "Length").GetValue(null) };
    }

    [Theory]
    [InlineData("classic")]
    [InlineData("limit")]
    [InlineData("pvpFree")]
    public void gameOverShowsFiguresSendsRecordsKeepsBestOnlyOnNewRecordAndLengthUnderTenAsTen(string key)
    {
        int mode = (int)typeof(GameConfig).GetField(key + "Mode").GetValue(null);
        // Length 30, kill 4, gold 12 against zeroed bests: a new record, both bests stored and 12
        // gold sent.
        GameOver over = gameOver(mode, 30, 4, 12);
        Assert.Equal(new[] { "30", "4", "30", "+12" }, new[] { over.lengthLabel.text, over.killLabel.text, over.maxLengthLabel.text, over.commMoneyNumLabel.text });
        Assert.True(over.newRecordObj.activeSelf);
        Assert.Equal(new[] { 4, 30 }, best(key));
        Assert.Contains("publicAvatarRPC(addGoldMoney, 12, cell)", sent);
        Assert.Contains("sendUserRecord(" + key + "Kill, 4)", sent);
        Assert.Contains("sendUserRecordToBase(" + key + "Length, 30, Ann)", sent);
        Assert.Contains("interstitial ad asked for", sent);

        // A worse round: length 5 is shown as 5 but sent as 10, negative gold shows and sends 0,
        // and the best length of 30 stays.
        over = gameOver(mode, 5, 2, -3);
        Assert.Equal(new[] { "5", "30", "+0" }, new[] { over.lengthLabel.text, over.maxLengthLabel.text, over.commMoneyNumLabel.text });
        Assert.False(over.newRecordObj.activeSelf);
        Assert.Contains("addGoldMoney, 0, cell", sent);
        Assert.Contains("sendUserRecord(" + key + "Length, 10)", sent);
    }

    [Fact]
    public void royaleRewardsByRankAndChickenOnlyForFirst()
    {
        GameSaveData.maxPveRoyaleChicken = 2;
        // Chicken count 2 before a first place, so 3 is expected to be sent.
        GameOver over = gameOver(GameConfig.pveRoyaleMode, rank: 1);
        Assert.True(over.arrRoyaleShowObj[0].activeSelf);
        Assert.False(over.arrRoyaleHideObj[0].activeSelf);
        Assert.Equal(new[] { "1", "+12", "WINNER WINNER, CHICKEN DINNER!" }, new[] { over.royaleRankNumLabel.text, over.royaleMoneyNumLabel.text, over.royaleTipsLabel.text });
        Assert.Contains("sendUserRecord(pveRoyaleModeRank, 1)", sent);
        Assert.Contains("sendUserRecordToBase(pveRoyaleChicken, 3, Ann)", sent);

        // Cleared so the checks below see only the second game-over.
        output.GetStringBuilder().Clear();
        over = gameOver(GameConfig.pveRoyaleMode, rank: 7);
        Assert.Equal(new[] { "+4", "don't give up, keep on going!" }, new[] { over.royaleMoneyNumLabel.text, over.royaleTipsLabel.text });
        Assert.Contains("sendUserRecord(pveRoyaleModeRank, 7)", sent);
        Assert.DoesNotContain("pveRoyaleChicken", sent);
    }

    [Fact]
    public void gameOverClearsBodiesAFewAtATime()
    {
        GameObject[] bodies = new GameObject[7];
        for (int i = 0; i < 7; i++) FightManager.arrUnloadBody.Add(bodies[i] = new GameObject("body"));
        gameOver(GameConfig.classicMode);
        Time.run(0.2f);
        // b != null uses the stub's equality, which treats destroyed objects as null; after 0.2
        // seconds some but not all seven are gone.
        Assert.InRange(Array.FindAll(bodies, b => b != null).Length, 1, 6);
        Time.run(0.2f);
        Assert.All(bodies, b => Assert.True(b == null));
    }

    [Fact]
    public void backButtonShowsLoadingRemovesBodiesAndLoadsMain()
    {
        LoadingFightMgr loading = new GameObject("loading").AddComponent<LoadingFightMgr>();
        loading.loadingPanel = new GameObject("panel");
        // Hidden first, so the assertion shows the back button turned it on.
        loading.loadingPanel.SetActive(false);
        GameObject body = new GameObject("body");
        FightManager.arrUnloadBody.Add(body);
        gameOver(GameConfig.classicMode).gameObject.SendMessage("jumpBackMain");
        Assert.True(loading.loadingPanel.activeSelf);
        Assert.True(body == null);
        // The body is gone at once but main is not loaded until frames run; 0.06 seconds is
        // enough.
        Assert.Equal("test", scene);
        Time.run(0.06f);
        Assert.Equal("main", scene);
    }

    [Fact]
    public void restartButtonRemovesBodiesAndStartsSameMode()
    {
        GameObject body = new GameObject("body");
        FightManager.arrUnloadBody.Add(body);
        gameOver(GameConfig.limitMode).gameObject.SendMessage("RestartButton");
        Assert.True(body == null);
        Time.run(0.06f);
        Assert.Equal("fight", scene);
        // Restarting keeps the limit mode for the new fight.
        Assert.Equal(GameConfig.limitMode, FightManager.mode);
    }

    [Fact]
    public void testSendDataSendsRecordWithPlayerName()
    {
        GameOver.testSendData("classicKill", 9);
        Assert.Contains("sendUserRecord(classicKill, 9)", sent);
        Assert.Contains("sendUserRecordToBase(classicKill, 9, Ann)", sent);
    }

    [Fact]
    public void saveDataFirstStartSavesGuestAndDeviceIdLaterStartLoadsThemElseRandomId()
    {
        // The static device id is kept and restored before the last assertion, so later tests see
        // the real one even if it fails.
        string device = SystemInfo.deviceUniqueIdentifier;
        SystemInfo.deviceUniqueIdentifier = "device-7";
        new GameObject("save").AddComponent<GameSaveData>();
        string name = GameSaveData.cPlayerName;
        Assert.StartsWith("遊客", name);
        // Clearing the statics makes the second GameSaveData load the name and id saved by the
        // first.
        GameSaveData.cPlayerName = GameSaveData.cUniqId = string.Empty;
        new GameObject("save").AddComponent<GameSaveData>();
        Assert.Equal(new[] { name, "device-7" }, new[] { GameSaveData.cPlayerName, GameSaveData.cUniqId });

        // A new empty folder and an empty device id leave nothing to load or copy, so an id of R
        // and 17 digits is expected.
        ES2.folder += "-new";
        SystemInfo.deviceUniqueIdentifier = GameSaveData.cUniqId = string.Empty;
        new GameObject("save").AddComponent<GameSaveData>();
        SystemInfo.deviceUniqueIdentifier = device;
        Assert.Matches("^R[0-9]{17}$", GameSaveData.cUniqId);
    }

    [Fact]
    public void enemyNamesAskedForAndAddedOnceOnlyForThePlayer()
    {
        GameSaveData.arrEnemyNameData.Add("Bo");
        GameSaveData save = new GameObject("save").AddComponent<GameSaveData>();
        Time.run(0.01f);
        Assert.Contains("fireIn: reqEnemyName()", sent);
        // Bo is already known, Cy is added once, and the reply for a non-player entity (Di) is
        // ignored.
        KBEngine.Event.fireOut("onReqEnemyName", new KBEngine.Entity(true), new List<object> { "Cy", "Bo", "Cy" });
        KBEngine.Event.fireOut("onReqEnemyName", new KBEngine.Entity(false), new List<object> { "Di" });
        Assert.Equal(new[] { "Bo", "Cy" }, GameSaveData.arrEnemyNameData);

        output.GetStringBuilder().Clear();
        GameSaveData.checkReqEnemeyName();
        Assert.DoesNotContain("reqEnemyName", sent);
        // After its object is destroyed, which calls OnDestroy in the stub, a further reply must
        // add nothing.
        UnityEngine.Object.Destroy(save.gameObject);
        KBEngine.Event.fireOut("onReqEnemyName", new KBEngine.Entity(true), new List<object> { "Ed" });
        Assert.Equal(2, GameSaveData.arrEnemyNameData.Count);
    }

    [Fact]
    public void rankListsStoredAndReplacedByType()
    {
        List<Dictionary<string, string>> kills = new List<Dictionary<string, string>>();
        GameSaveData.add_rank_data("kill", new List<Dictionary<string, string>>());
        GameSaveData.add_rank_data("kill", kills);
        // The second list for the same type replaces the first; Assert.Same checks it is that very
        // instance.
        Assert.Same(kills, GameSaveData.dicRankData["kill"]);
    }

    [Fact]
    public void grassSeeThroughWhilePlayerInsideOrTelescope()
    {
        GameObject grass = new GameObject("grass");
        SpriteRenderer sprite = grass.AddComponent<SpriteRenderer>();
        grass.AddComponent<Grassland>();
        Collider player = new GameObject("head") { tag = "Player" }.AddComponent<Collider>();
        // Two frames before any trigger leave the grass fully opaque.
        Time.run(0.02f);
        Assert.Equal(1f, sprite.color.a);
        grass.SendMessage("OnTriggerEnter", player);
        Time.run(0.02f);
        Assert.Equal(0.5f, sprite.color.a);
        grass.SendMessage("OnTriggerExit", player);
        Time.run(0.02f);
        Assert.Equal(1f, sprite.color.a);

        grass.GetComponent<Grassland>().useTelescope();
        // At 4.9 seconds the telescope still holds alpha at 0.5; 0.2 seconds later it has ended.
        Time.run(Telescope.iContinueTime - 0.1f);
        Assert.Equal(0.5f, sprite.color.a);
        Time.run(0.2f);
        Assert.Equal(1f, sprite.color.a);
    }

    [Fact]
    public void headNamesPlayersOwnEnemiesFromServerListOverFifteenElseConfigPvpAsGiven()
    {
        FightManager.mode = GameConfig.classicMode;
        // Sixteen server names, over fifteen, so the enemy name is expected to be one of them.
        for (int i = 0; i < 16; i++) GameSaveData.arrEnemyNameData.Add("s" + i);
        TextMesh player = Program.snake("Player");
        TextMesh enemy = Program.snake("enemy");
        Time.run(0.01f);
        Assert.Equal("Ann", player.text);
        Assert.Contains(enemy.text, GameSaveData.arrEnemyNameData);

        // At fifteen names the enemy is expected to take an entry of GameConfig.EnemyNameList;
        // three heads made so far give three used names.
        GameSaveData.arrEnemyNameData.RemoveAt(0);
        enemy = Program.snake("enemy");
        Time.run(0.01f);
        Assert.Contains(enemy.text, GameConfig.EnemyNameList);
        Assert.Equal(3, FightManager.arrUsedEnemyName.Count);

        FightManager.mode = GameConfig.pvpFreeMode;
        enemy = Program.snake("enemy");
        enemy.GetComponent<HeadName>().setPvpName("Zed");
        Time.run(0.01f);
        Assert.Equal("Zed", enemy.text);
    }

    [Theory]
    [InlineData("used")]
    [InlineData(" ")]
    public void enemyNeverGetsAUsedOrBlankName(string serverName)
    {
        // Every server name is "used" or blank, yet the enemy must still end with a name that is
        // neither.
        FightManager.mode = GameConfig.limitMode;
        FightManager.arrUsedEnemyName.Add("used");
        for (int i = 0; i < 16; i++) GameSaveData.arrEnemyNameData.Add(serverName);
        TextMesh enemy = Program.snake("enemy");
        Time.run(0.01f);
        Assert.NotEqual("used", enemy.text);
        Assert.NotEmpty(enemy.text.Trim());
    }

    [Fact]
    public void helpBackLoadsMainAfterPointFourSeconds()
    {
        GameObject help = new GameObject("help");
        help.AddComponent<Help>();
        help.SendMessage("jumpBackMain");
        // Still in test at 0.35 seconds, in main by 0.45.
        Time.run(0.35f);
        Assert.Equal("test", scene);
        Time.run(0.1f);
        Assert.Equal("main", scene);
    }

    [Fact]
    public void startFightSetsModeClearsLastFightAndLoadsFightScene()
    {
        // Set to 8 so the assertions show startFight zeroing them.
        FightManager.kill = FightManager.playerLength = 8;
        FightManager.arrUsedEnemyName.Add("Bo");
        SceneMgr.GetInstance().startFight(GameConfig.pveRoyaleMode);
        Assert.Equal(new[] { GameConfig.pveRoyaleMode, 0, 0 }, new[] { FightManager.mode, FightManager.kill, FightManager.playerLength });
        Assert.Empty(FightManager.arrUsedEnemyName);
        Assert.Equal("fight", scene);
    }
}
