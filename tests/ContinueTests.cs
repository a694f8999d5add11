/*
 * Exercises the continue offer shown when a stage runs out of balls or time: a free continue, paid
 * continues, a continue helped by a shop purchase, declining it, and a timed stage. Each test
 * reaches the offer through the GameTest helpers and steps frames with Host. It then checks popup
 * labels, PlayerInfo counters and Game state.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ContinueTests : GameTest
{
    // Stage 1 has 5 balls and 3 cans: throwing all of them wide ends the balls.
    UIContinuePopup RunOutOfBalls()
    {
        StartStage(1);
        while (Player.NextBall() != null) ThrowAway();
        // 3.5 s is 210 frames at 1/60 s, and the offer is expected to be open only after that
        // wait, not straight after the last throw.
        Host.Seconds(3.5f);
        Assert.True(Player.IsOpen("ContinuePopup"));
        return (UIContinuePopup)Player.Screen("ContinuePopup");
    }

    /// <summary>
    /// Steps 187 frames, 186 for 3.1 s plus one; callers expect the popup gone and play running
    /// again afterward.
    /// </summary>
    void CountDown()
    {
        Host.Seconds(3.1f);
        Host.Frame();
    }

    [Fact]
    public void FreeContinueGivesTwoMoreBalls()
    {
        var popup = RunOutOfBalls();
        // The game stands still while the offer is open; after the countdown timeScale is back at
        // 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("X2", Player.Label(popup.gameObject, "_txtReward"));
        popup.continueGame();
        Assert.Equal(1, PlayerInfo.Instance.itemContinueFree);
        CountDown();

        Assert.False(Player.IsOpen("ContinuePopup"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, Game.Instance.ballManager.getLeftBall(0));
        // 7 is stage 1's 5 balls plus the 2 the free continue adds, and a free continue leaves
        // continueCount at 0.
        Assert.Equal(7, Game.Instance.mapTool._limit);
        Assert.Equal(0, Game.Instance.continueCount);
    }

    [Fact]
    public void PaidContinuesCostMoreEachTime()
    {
        PlayerInfo.Instance.itemContinueFree = 0;
        PlayerInfo.Instance.diamond = 550;
        var popup = RunOutOfBalls();
        // Price trace: 550 - 200 = 350 after the first paid continue, then with continueCount at 1
        // the label reads 300 and 350 - 300 = 50.
        Assert.Equal("200", Player.Label(popup.gameObject, "_txtPrice"));
        popup.continueGame();
        CountDown();
        Assert.Equal(350, PlayerInfo.Instance.diamond);
        Assert.Equal(1, Game.Instance.continueCount);

        while (Player.NextBall() != null) ThrowAway();
        Host.Seconds(3.5f);
        Assert.Equal("300", Player.Label(popup.gameObject, "_txtPrice"));
        popup.continueGame();
        CountDown();
        Assert.Equal(50, PlayerInfo.Instance.diamond);
    }

    [Fact]
    public void ShortageOpensTheShopAboveTheOfferWhichTakesTheBoughtDiamonds()
    {
        PlayerInfo.Instance.itemContinueFree = 0;
        PlayerInfo.Instance.diamond = 180;
        var popup = RunOutOfBalls();
        // 180 is short of the 200 price, so instead of continuing, the popup reveals its
        // _purchasePopup child.
        popup.continueGame();
        Host.Frame();
        Assert.True(popup.transform.Find("_purchasePopup").gameObject.activeSelf);
        popup.showShopPopup();
        // The purchase result is a UnitySendMessage, delivered on the next frame, so two frames
        // are stepped; it adds 300 diamonds, 180 to 480.
        Host.SendMessage("Adapter", "receiveInt", "49|0");
        Host.Frames(2);
        Assert.True(Player.IsOpen("ShopPopup"));
        Assert.Equal(480, PlayerInfo.Instance.diamond);

        // Back closes only the shop and leaves the offer open; continuing then costs 200, so 480 -
        // 200 = 280.
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(Player.IsOpen("ShopPopup"));
        Assert.True(Player.IsOpen("ContinuePopup"));
        popup.continueGame();
        CountDown();
        Assert.Equal(280, PlayerInfo.Instance.diamond);
        Assert.Equal(2, Game.Instance.ballManager.getLeftBall(0));
    }

    [Fact]
    public void DecliningShowsTheStageFailResult()
    {
        var popup = RunOutOfBalls();
        popup.closePopup();
        Host.Frame();

        Assert.True(Player.IsOpen("GameoverPopup"));
        Assert.NotNull(Object.FindObjectOfType<UIGameoverStageFail>());
        Assert.Null(Object.FindObjectOfType<UIGameoverStageClear>());
        // Declining on stage 1 leaves clearLevel at the 0 that StartStage set.
        Assert.Equal(0, PlayerInfo.Instance.clearLevel);
    }

    [Fact]
    public void TimedStageContinuesWithFiveMoreSeconds()
    {
        StartStage(5);
        Host.Seconds(30.8f);
        var popup = (UIContinuePopup)Player.Screen("ContinuePopup");
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("+5sec", Player.Label(popup.gameObject, "_txtReward"));
        popup.continueGame();
        CountDown();

        // 35 matches the +5sec reward; the popup then stays shut for 3 s and is back by 5.5 s,
        // after the added time runs out.
        Assert.Equal(35, Game.Instance.mapTool._limit);
        Host.Seconds(3f);
        Assert.False(Player.IsOpen("ContinuePopup"));
        Host.Seconds(2.5f);
        Assert.True(Player.IsOpen("ContinuePopup"));
    }
}
