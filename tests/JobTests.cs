/*
 * Walks the game through its main jobs, one per test. Each case launches the game with Host.Start
 * or StartAt, feeds it key, click, axis, wait and game-event commands through Play, and then
 * checks which screens are open, which object has focus, the game's statics and the files under
 * the data folder. Some cases call a game component directly, such as the billing handler of
 * MMPurchase.
 */
using System.IO;
using System.Linq;
using cn.bmob.io;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of DESIGN.md's list.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// A fresh launch shows both screens at once and writes exactly one row to
    /// bmob/PlatformInfo.txt.
    /// </summary>
    [Fact]
    public void Launch_ShowsBackgroundAndInfoScreenAndSendsTheInstallRow()
    {
        Host.Start();
        Assert.True(Open("BackGround_0") && Open("GameInfo"));
        Assert.Single(Rows("PlatformInfo"));
    }

    /// <summary>
    /// A joystick button leaves the info screen open; only Escape replaces it with the main menu.
    /// </summary>
    [Fact]
    public void InfoScreen_LeadsToTheMenuOnEscapeOnly()
    {
        Host.Start();
        Play("key JoystickButton1");
        Assert.True(Open("GameInfo"));
        Play("key Escape");
        Assert.False(Open("GameInfo"));
        Assert.True(Open("GameMenu"));
    }

    /// <summary>
    /// Exit must leave both UserData.xml and PlayerPrefs.txt in the data folder as well as ending
    /// the run.
    /// </summary>
    [Fact]
    public void MainMenu_ButtonsOpenTheirScreensAndExitSavesBothStoresAndQuits()
    {
        Host.Start();
        Play("key Escape", "click StartGame");
        Assert.True(Open("GameLevel"));
        Play("click Close", "click Help");
        Assert.True(Open("GameHelp"));
        Play("click Close", "click ExitGame");
        Assert.True(Engine.HasQuit);
        Assert.True(File.Exists(DataFile("UserData.xml")) && File.Exists(DataFile("PlayerPrefs.txt")));
    }

    /// <summary>
    /// Every case must close Help and bring back the menu. The last case passes a number, not a
    /// KeyCode name.
    /// </summary>
    [Theory]
    [InlineData("click Close")]
    [InlineData("key Escape")]
    [InlineData("key JoystickButton1")]
    [InlineData("key 10")]
    public void Help_LeadsBackToTheMenu(string command)
    {
        Host.Start();
        Play("key Escape", "click Help", command);
        Assert.False(Open("GameHelp"));
        Assert.True(Open("GameMenu"));
    }

    /// <summary>
    /// With level 1 passed up to stage 3, the label reads 2, flags 1 and 2 are open and flag 3 is
    /// locked. Only the first stage of Level_2 is open, and it starts with the focus. Clicking it
    /// loads the "Game" level with ids (2, 1).
    /// </summary>
    [Fact]
    public void LevelPicker_ShowsProgressAndEntersAnOpenStage()
    {
        StartAt(1, 3);
        Assert.Equal("2", Host.Find("NextLevelLabel").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "flag_unlocked", "flag_unlocked", "flag_locked" }, new[] { 1, 2, 3 }.Select(i => Sprite($"Level_{i}/Flag")));
        Assert.Equal("sublevel_unlocked", Sprite("Level_2/SubLevel_1/Background"));
        Assert.Equal("sublevel_locked", Sprite("Level_2/SubLevel_2/Background"));
        Assert.Equal("SubLevel_1", UICamera.selectedObject.name);
        Play("click Level_2/SubLevel_1");
        Assert.True(Open("GameScene"));
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal((2, 1), (GameLevel.current_level_id, GameLevel.current_sub_level_id));
    }

    /// <summary>
    /// Focus starts on Level_2/SubLevel_1. RightArrow keeps it in Level_2, whose second stage is
    /// locked, and LeftArrow moves it back to Level_1/SubLevel_3. Two scale readings 0.1 s apart
    /// differ, which shows the pulse is running. Pushing the stick to 1 and back to 0 moves the
    /// focus right like the arrow key.
    /// </summary>
    [Fact]
    public void StageNavigation_MovesTheFocusBetweenOpenStagesWithThePulse()
    {
        StartAt(1, 3, "key RightArrow");
        Assert.Equal("Level_2", UICamera.selectedObject.transform.parent.name);
        Play("key LeftArrow", "wait 0.5");
        Assert.Equal("Level_1/SubLevel_3", UICamera.selectedObject.transform.parent.name + "/" + UICamera.selectedObject.name);
        float scale = UICamera.selectedObject.transform.localScale.x;
        Play("wait 0.1");
        Assert.NotEqual(scale, UICamera.selectedObject.transform.localScale.x);
        Play("axis LeftStickHorizontal 1", "axis LeftStickHorizontal 0");
        Assert.Equal("Level_2", UICamera.selectedObject.transform.parent.name);
    }

    /// <summary>
    /// Pausing sets timeScale to 0 and the state to pause; Continue closes the panel and restores
    /// both.
    /// </summary>
    [Fact]
    public void Pause_FreezesTimeAndContinueResumes()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(UIManager.GameState.pause, UIManager.gameState);
        Play("click Continue");
        Assert.False(Open("GamePause"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(UIManager.GameState.run, UIManager.gameState);
    }

    /// <summary>
    /// Winning stage 1/1 writes sub level 1 into UserData.xml. The waits let the result panel tween
    /// finish before NextLevel is clicked and the next stage, (1, 2), loads.
    /// </summary>
    [Fact]
    public void RoundEnd_WinIsRecordedAndSavedAndNextLevelLoadsTheNextStage()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "win");
        Assert.Equal("win_bg", Sprite("GameOver(Clone)/Result"));
        Assert.Contains("<max_passed_sub_level_id>1<", File.ReadAllText(DataFile("UserData.xml")));
        Play("wait 1", "click NextLevel", "wait 1");
        Assert.True(Open("GameScene"));
        Assert.False(Open("GameOver"));
        Assert.Equal((1, 2), (GameLevel.current_level_id, GameLevel.current_sub_level_id));
    }

    /// <summary>
    /// Two launches with a quit each: Single shows that the install row is written once, while
    /// usr_log gains one row for each quit. Both rows are read back through BmobInput and carry
    /// platform 101, and the session row also carries the device id.
    /// </summary>
    [Fact]
    public void Statistics_InstallRowOnceAndASessionRowAtEachQuit()
    {
        Host.Start();
        Play("quit");
        Engine.Reset();
        Host.Start();
        Play("quit");
        var install = new ActiveInfo();
        install.readFields(new BmobInput(Rows("PlatformInfo").Single()));
        Assert.Equal(101, install.platform_id.Get());
        Assert.Equal(2, Rows("usr_log").Length);
        var session = new UserInfo();
        session.readFields(new BmobInput(Rows("usr_log")[1]));
        Assert.Equal((101, SystemInfo.deviceUniqueIdentifier), (session.platformId.Get(), session.device_id));
    }

    /// <summary>
    /// The gold-shop result message, built with paycode_list[1], raises progress from (1, 0) to (1,
    /// 3), saves it and closes the shop after a short wait. The three money-shop messages are then
    /// checked only by their effects: 1000 gold, 4 of prop 11, and the Resurrection player state.
    /// </summary>
    [Fact]
    public void BillingResult_GrantsByMoneyGoldIdSavesAndClosesTheShop()
    {
        StartAt(1, 0, "click GoldShop");
        MMPurchase purchase = Host.Find("MMPurchase").GetComponent<MMPurchase>();
        purchase.onMMBillingFinish("code:104|OrderId:1|Paycode:" + MMPurchase.paycode_list[1]);
        Play("wait 0.1");
        Assert.False(Open("GoldShop"));
        Assert.Equal((1, 3), (UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id));
        Assert.Contains("<max_passed_level_id>1<", File.ReadAllText(DataFile("UserData.xml")));
        Play("click MoneyShop");
        purchase.onMMBillingFinish("code:102|OrderId:2|TradeID:3|OrderType:0|Paycode:000002");
        purchase.onMMBillingFinish("code:104|OrderId:4|Paycode:000011");
        purchase.onMMBillingFinish("code:104|OrderId:5|Paycode:000010");
        Assert.Equal(1000, UserData.Instance.gold);
        Assert.Equal(4, UserData.Instance.props.Single(p => p.id == 11).count);
        Assert.Equal(PlayerManager.PlayerState.Resurrection, PlayerManager.playerState);
        Assert.Equal(2, MMPurchase.getMoneyGoldIdByPayCode("000002"));
        Assert.Equal(10, MMPurchase.getMoneyCodeByPayCode("000010"));
    }

    /// <summary>
    /// The fragment is still present at 2.9 s and gone at 3.1 s, so it is returned close to the 3 s
    /// mark.
    /// </summary>
    [Fact]
    public void Fragment_GoesBackToTheBufferThreeSecondsAfterItAppears()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "wait 2.9");
        Assert.True(Host.Find("Fragment"));
        Play("wait 0.2");
        Assert.False(Host.Find("Fragment"));
    }

    /// <summary>
    /// A hit sets _Color1 to white at once and to 0.6 grey within 0.2 s; ChangeColor(1) sets _Color
    /// to red.
    /// </summary>
    [Fact]
    public void MaterialFlash_FlashesOnHitAndChangesColour()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "hit");
        GameObject enemy = Host.Find("Enemy");
        Material material = enemy.GetComponent<MeshRenderer>().material;
        Assert.Equal(Color.white, material.GetColor("_Color1"));
        Play("wait 0.2");
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1f), material.GetColor("_Color1"));
        enemy.GetComponent<MaterialFlash>().ChangeColor(1);
        Assert.Equal(Color.red, material.GetColor("_Color"));
    }

    /// <summary>
    /// Sorting the shuffled list must give back exactly 0 to 19. LoadConfig returns null for a file
    /// that does not exist.
    /// </summary>
    [Fact]
    public void Utils_ShuffleKeepsEveryElementAndConfigsLoadFromResources()
    {
        var list = Enumerable.Range(0, 20).ToList();
        list.Shuffle();
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        Assert.Equal(Application.persistentDataPath, Utils.getDataPath());
        Assert.Contains("max_sub_level_num", Utils.LoadConfig("LevelConfig.xml"));
        Assert.Null(Utils.LoadConfig("Missing.xml"));
    }
}
