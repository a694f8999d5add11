/*
 * Plays a two-player match from the main scene: each side gets three balls, turns pass after a
 * throw or after an idle timeout, and the match ends in the two-player result popup.
 * StartTwoPlayer boots and waits for the main scene before switching modes. BestPlate and
 * WaitForTurn come from the GameTest base and keep the throws and turn changes in step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TwoPlayerTests : GameTest
{
    void StartTwoPlayer()
    {
        Boot();
        Host.Seconds(0.2f);
        ((MainScene)Player.Screen("MainScene")).startTwoPlayer();
        Host.Frame();
    }

    [Fact]
    public void PlayersTakeTurnsUntilTheBallsRunOut()
    {
        StartTwoPlayer();
        Assert.Equal(GameManager.GameMode.TWO_PLAYER, GameManager.Instance.gameMode);
        Assert.True(PlayerInfo.Instance.isFirstTwoPlay);
        Assert.Equal(3, Game.Instance.ballManager.getLeftBall(0));
        Assert.Equal(3, Game.Instance.ballManager.getLeftBall(1));
        Assert.Equal(25, Object.FindObjectsOfType<MultiPanelPlate>().Length);
        Assert.True(Player.IsOpen("IngameScene"));

        // A hit on the best plate scores 5 for player 0, and the turn then passes to player 1 with
        // a TurnPopup.
        Player.FlickAt(BestPlate());
        Host.Seconds(0.5f);
        Assert.Equal(5, Game.Instance.score);
        WaitForTurn(1);
        Assert.True(Player.IsOpen("TurnPopup"));

        Player.FlickAt(BestPlate());
        Host.Seconds(0.5f);
        Assert.Equal(5, Game.Instance.enemyScore);
        WaitForTurn(0);

        // Idling past the turn time costs player 0 a ball (one is left) and passes the turn to
        // player 1 after TimeoverPopup.
        Host.Seconds(10.2f);
        Assert.Equal(1, Game.Instance.currentPlayer);
        Assert.Equal(1, Game.Instance.ballManager.getLeftBall(0));
        Assert.True(Player.IsOpen("TimeoverPopup"));
        Host.Seconds(1.1f);
        Assert.True(Player.IsOpen("TurnPopup"));

        // The remaining balls are thrown away, so both scores stay at 5 and the match ends drawn:
        // isWin is 0 and _draw is shown.
        for (int i = 0; i < 40 && !Player.IsOpen("GameoverPopup"); i++)
        {
            if (Player.NextBall() != null && !Game.Instance.ballManager.isShootingBall()) ThrowAway();
            else Host.Seconds(0.5f);
        }
        var result = Object.FindObjectOfType<UIGameoverTwoplayer>();
        Assert.NotNull(result);
        Assert.Equal(0, Game.Instance.isWin);
        Assert.True(result.transform.Find("_draw").gameObject.activeSelf);
        Assert.False(result.transform.Find("_win").gameObject.activeSelf);

        // The achievement for a first two-player game is sent only once the player is signed in,
        // and exactly once.
        GameManager.Instance.isSignin = true;
        Assert.Single(Host.JavaCalls, c => c.args.Contains("ACHIEVEMENT_TWO_PLAY_ID"));

        // Retry clears the score, gives three balls back and returns the turn to player 0.
        Object.FindObjectOfType<UIGameover>().retry();
        Host.Seconds(0.5f);
        Assert.Equal(0, Game.Instance.score);
        Assert.Equal(3, Game.Instance.ballManager.getLeftBall(0));
        Assert.Equal(0, Game.Instance.currentPlayer);
    }
}
