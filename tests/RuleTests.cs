/*
 * Checks the rules and edge cases behind the jobs: where progress puts the focus, what replaying
 * an old stage keeps, which inputs screens ignore, how keys move through the menus, which billing
 * messages are refused, and how a failed statistics write is handled. Each case launches the game
 * the way GameTest provides and then asserts on screens, statics, files or the error log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Focus goes to the stage after the furthest one passed: (1, 1) gives Level_1/SubLevel_2, and
    /// (1, 3) rolls over to Level_2/SubLevel_1. At (8, 3) there is no later stage, so the focus
    /// stays on Level_8/SubLevel_3.
    /// </summary>
    [Theory]
    [InlineData(1, 0, "Level_1/SubLevel_1")]
    [InlineData(1, 1, "Level_1/SubLevel_2")]
    [InlineData(1, 3, "Level_2/SubLevel_1")]
    [InlineData(8, 3, "Level_8/SubLevel_3")]
    public void Progress_ThePickerFocusesTheStageAfterTheFurthestPassed(int level, int subLevel, string focused)
    {
        StartAt(level, subLevel);
        Assert.Equal(focused, UICamera.selectedObject.transform.parent.name + "/" + UICamera.selectedObject.name);
    }

    /// <summary>
    /// Winning stage 1/1 with progress at (2, 1) leaves the furthest stage unchanged, yet NextLevel
    /// follows the stage just played and loads (1, 2).
    /// </summary>
    [Fact]
    public void Progress_ReplayingAnOldStageKeepsTheFurthestAndNextLevelFollowsIt()
    {
        StartAt(2, 1, "click Level_1/SubLevel_1", "win");
        Assert.Equal((2, 1), (UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id));
        Play("wait 1", "click NextLevel", "wait 1");
        Assert.Equal((1, 2), (GameLevel.current_level_id, GameLevel.current_sub_level_id));
    }

    /// <summary>
    /// A click on a locked stage leaves the picker open. The money shop comes with BackGround_1,
    /// and after Close, Escape goes from the picker back to the menu.
    /// </summary>
    [Fact]
    public void LevelPicker_IgnoresLockedStagesOpensShopsAndClosesToTheMenu()
    {
        StartAt(1, 0, "click Level_1/SubLevel_2");
        Assert.True(Open("GameLevel"));
        Play("click MoneyShop");
        Assert.True(Open("MoneyShop") && Open("BackGround_1"));
        Play("click Close", "key Escape");
        Assert.False(Open("MoneyShop"));
        Assert.True(Open("GameMenu"));
    }

    /// <summary>
    /// The second Escape comes in the menu's first moments and is ignored. After 0.3 s, Escape
    /// shows the ad, and the game quits between 2.9 s and 3.1 s later.
    /// </summary>
    [Fact]
    public void MainMenu_IgnoresBackInItsFirstMomentsThenShowsTheAdAndQuits()
    {
        Host.Start();
        Play("key Escape", "key Escape");
        Assert.False(Host.Find("Ad"));
        Play("wait 0.3", "key Escape");
        Assert.True(Host.Find("Ad"));
        Play("wait 2.9");
        Assert.False(Engine.HasQuit);
        Play("wait 0.2");
        Assert.True(Engine.HasQuit);
    }

    /// <summary>
    /// RightArrow then Return opens Help from the menu. After returning with Escape, pushing the
    /// stick left and releasing it, then pressing KeypadEnter, reaches ExitGame.
    /// </summary>
    [Fact]
    public void MainMenu_ArrowsStickAndEnterPickAButton()
    {
        Host.Start();
        Play("key Escape", "key RightArrow", "key Return");
        Assert.True(Open("GameHelp"));
        Play("key Escape", "axis LeftStickHorizontal -1", "axis LeftStickHorizontal 0", "key KeypadEnter");
        Assert.True(Engine.HasQuit);
    }

    /// <summary>
    /// In the pause panel, two DownArrows and Return open the gold shop, and Close brings the panel
    /// back with time still frozen. Retry reloads the stage and restores timeScale. One DownArrow
    /// and Return leaves for the level picker, also with time running again.
    /// </summary>
    [Fact]
    public void Pause_KeysReachTheGoldShopAndBackThenRetryAndReturn()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "pause", "key DownArrow", "key DownArrow", "key Return");
        Assert.True(Open("GoldShop"));
        Assert.False(Open("GamePause"));
        Play("click Close");
        Assert.True(Open("GamePause"));
        Assert.Equal(0, Time.timeScale);
        Play("click Retry", "wait 0.1");
        Assert.False(Open("GamePause"));
        Assert.True(Open("GameScene"));
        Assert.Equal(1, Time.timeScale);
        Play("pause", "key DownArrow", "key Return", "wait 0.1");
        Assert.True(Open("GameLevel"));
        Assert.False(Open("GameScene"));
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// The first Return click lands while the result panel is still tweening in and has no effect;
    /// the same click after the tween closes the panel.
    /// </summary>
    [Fact]
    public void RoundEnd_IgnoresClicksUntilThePanelTweenHasFinished()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "win", "click Return", "wait 1");
        Assert.True(Open("GameOver"));
        Play("click Return", "wait 1");
        Assert.False(Open("GameOver"));
        Assert.True(Open("GameLevel"));
    }

    /// <summary>
    /// A loss shows lose_bg, and KeypadEnter restarts without changing progress. After a win,
    /// LeftArrow puts the focus on NextLevel, so KeypadEnter loads (1, 2). After a loss, Escape
    /// leads to the picker.
    /// </summary>
    [Fact]
    public void RoundEnd_LoseRestartsOnEnterAndWinMovesFocusToNextLevel()
    {
        StartAt(1, 0, "click Level_1/SubLevel_1", "lose");
        Assert.Equal("lose_bg", Sprite("GameOver(Clone)/Result"));
        Play("key KeypadEnter");
        Assert.False(Open("GameOver"));
        Assert.Equal((1, 0), (UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id));
        Play("win", "key LeftArrow", "key KeypadEnter", "wait 0.1");
        Assert.Equal((1, 2), (GameLevel.current_level_id, GameLevel.current_sub_level_id));
        Play("lose", "key Escape", "wait 0.1");
        Assert.True(Open("GameLevel"));
    }

    /// <summary>
    /// Winning the last stage leaves no NextLevel button, so after LeftArrow the pulse stays on
    /// Restart.
    /// </summary>
    [Fact]
    public void RoundEnd_TheLastStageHasNoNextLevelToFocus()
    {
        StartAt(8, 2, "click Level_8/SubLevel_3", "win", "key LeftArrow");
        Assert.True(Open("GameOver"));
        Assert.False(Host.Find("NextLevel"));
        Assert.True(Host.Find("Restart").GetComponent<TweenScale>().enabled);
    }

    /// <summary>
    /// A code of 101, or a 104 message without an OrderId, is refused: the shop stays open, gold
    /// stays 0 and UserData.xml is never written.
    /// </summary>
    [Theory]
    [InlineData("code:101|OrderId:1|TradeID:2|OrderType:0|Paycode:000002")]
    [InlineData("code:104|TradeID:2|OrderType:0|Paycode:000002")]
    public void BillingResult_OtherwiseChangesNothing(string message)
    {
        StartAt(1, 0, "click GoldShop");
        Host.Find("MMPurchase").GetComponent<MMPurchase>().onMMBillingFinish(message);
        Play("wait 0.1");
        Assert.True(Open("GoldShop"));
        Assert.Equal(0, UserData.Instance.gold);
        Assert.False(File.Exists(DataFile("UserData.xml")));
    }

    /// <summary>
    /// A plain file named bmob blocks the statistics folder, so writing the install row fails. The
    /// error log is captured through Console.Error, which is where the stub's Debug.Log writes, and
    /// must hold the game's failure message. Once the blocker is removed, a relaunch still writes
    /// no install row, which shows the write is not retried.
    /// </summary>
    [Fact]
    public void Statistics_AnInstallRowThatCannotBeStoredIsReportedAndNotRetried()
    {
        File.WriteAllText(DataFile("bmob"), "");
        var log = new StringWriter();
        Console.SetError(log);
        Host.Start();
        Play("quit");
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.Contains("保存失败", log.ToString());
        File.Delete(DataFile("bmob"));
        Engine.Reset();
        Host.Start();
        Assert.False(File.Exists(DataFile("bmob/PlatformInfo.txt")));
    }
}
