/*
 * Checks multiplayer rules without a real opponent: where the computer aims, what a finished match
 * pays, and what the debug keys do.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineRulesTests : GameTest
{
    /// <summary>
    /// Boots, taps E, the debug key that switches to a match against the computer, and deals plate
    /// numbers with setRandomNumber.
    /// </summary>
    void FakeMatch()
    {
        Boot();
        Host.Seconds(0.2f);
        Host.TapKey(KeyCode.E);
        Host.Frame();
        byte[] info = GameManager.Instance.myMultiInfo;
        Game.Instance._multiPanel.setRandomNumber();
    }

    [Theory]
    [InlineData(4, 3)]
    [InlineData(2, 2)]
    [InlineData(1, 1)]
    public void ComputerAimsAtTheHighestPlateByLevelAndBallsLeft(int level, int ballsLeft)
    {
        FakeMatch();
        Game.Instance.currentPlayer = 2;
        Game.Instance.ballManager.setPlayer(1);
        // Disables balls until ballsLeft of 3 remain: ballsLeft 2 disables one, ballsLeft 1
        // disables two.
        for (int i = ballsLeft; i < 3; i++) Game.Instance.ballManager.setDisableBall(1);
        Game.Instance.computer._level = level;
        Game.Instance.playTime = 3f;

        Game.Instance.computer.checkAI();

        // At every level and ball count tried, the only target recorded is the plate with the
        // highest number.
        Assert.Equal(new[] { Game.Instance._multiPanel.getHighNumberIndex() }, ReplaySystem.Instance._targetIndex);
        Assert.True(Game.Instance.ballManager.isShootingBall());
    }

    [Theory]
    [InlineData(1, false, 200)]
    [InlineData(1, true, 400)]
    [InlineData(0, false, 100)]
    [InlineData(-1, false, 0)]
    public void MatchPaysTwiceTheStakeForAWinAndTheStakeBackForADraw(int isWin, bool eventBet, int paid)
    {
        FakeMatch();
        Game.Instance.bettingPrice = 100;
        Game.Instance.isEventBetting = eventBet;
        Game.Instance.isWin = isWin;
        int gold = PlayerInfo.Instance.gold;
        UIManager.Instance.showPopup("GameoverPopup", 0, true);

        // With a stake of 100: a win pays 200, an event-bet win 400, a draw 100 and a loss
        // nothing.
        Assert.Equal(gold + paid, PlayerInfo.Instance.gold);
        var result = Object.FindObjectOfType<UIGameoverMulti>();
        Assert.Equal(isWin == 1, result.transform.Find("_win").gameObject.activeSelf);
        Assert.Equal(isWin == 0, result.transform.Find("_draw").gameObject.activeSelf);
    }

    [Fact]
    public void DebugKeysDoWhatTheySay()
    {
        StartStage(1);
        Host.TapKey(KeyCode.Alpha3);
        Host.Frame();
        Assert.Equal(3, Game.Instance.ballManager.power);
        Host.TapKey(KeyCode.RightBracket);
        Host.Frame();
        // StartStage(1) set clearLevel to 0; RightBracket raises it to 1 and LeftBracket leaves it
        // there.
        Assert.Equal(1, PlayerInfo.Instance.clearLevel);
        Host.TapKey(KeyCode.LeftBracket);
        Host.Frame();
        Assert.Equal(1, PlayerInfo.Instance.clearLevel);

        Host.TapKey(KeyCode.E);
        Host.Frame();
        Assert.Equal(GameManager.GameMode.MULTI, GameManager.Instance.gameMode);
        Assert.True(GameManager.Instance.isComputer);
        Game.Instance.currentPlayer = 2;
        Game.Instance.ballManager.setPlayer(1);
        // R makes the computer throw on player 1's balls, and Y adds exactly one multiData entry.
        Host.TapKey(KeyCode.R);
        Host.Frame();
        Assert.True(Game.Instance.ballManager.isShootingBall());

        Host.TapKey(KeyCode.Y);
        Host.Frame();
        Assert.Single(GameManager.Instance.multiData);
    }
}
