/*
 * Plays challenge mode through the game's own screens. Clearing every can moves the challenge to
 * the next level with the score kept. Running out of balls and declining to continue shows the
 * score, best score and gold paid. A retry restarts from level 1 with score 0 but keeps the best
 * score. A second test gives a stage a map that is not a can stage and checks that loading it
 * jumps to the next stage.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ChallengeTests : GameTest
{
    /// <summary>
    /// Flicks at the first can left until none remain or the clear popup shows. The 1.5 seconds let
    /// each throw land before the count is read again.
    /// </summary>
    void ClearCans()
    {
        while (Game.Instance.getCanCount() > 0 && !Player.IsOpen("ChallengeClearPopup"))
        {
            Player.FlickAt(Object.FindObjectsOfType<Can>()[0].transform.position);
            Host.Seconds(1.5f);
        }
    }

    /// <summary>
    /// Throws away every ball left, waits for the continue offer and declines it, which leads to
    /// the game-over result.
    /// </summary>
    void RunOutOfBallsAndDecline()
    {
        while (Player.NextBall() != null) ThrowAway();
        Host.Seconds(3.5f);
        ((UIContinuePopup)Player.Screen("ContinuePopup")).closePopup();
        Host.Frame();
    }

    [Fact]
    public void ChallengeGoesFromStageToStageAndPaysItsScore()
    {
        Boot();
        Host.Seconds(0.2f);
        UIManager.Instance.showPopup("ChallengePopup");
        ((UIChallengePopup)Player.Screen("ChallengePopup")).startChallenge();
        Host.Frame();
        Assert.Equal(GameManager.GameMode.CHALLENGE, GameManager.Instance.gameMode);
        Assert.True(Player.IsOpen("IngameScene"));
        Assert.False(Player.IsOpen("MissionPopup"));
        Assert.Equal(3, Game.Instance.getCanCount());

        ClearCans();
        Assert.True(Player.IsOpen("ChallengeClearPopup"));
        int score = Game.Instance.score;
        // With 3 throws used, for example, the expected score is 3 * (5 - 3) = 6.
        Assert.Equal(3 * (5 - Game.Instance.ballManager.throwBallCount), score);
        Host.Seconds(1.2f);
        // After 1.2 seconds on the clear popup, the next stage is loaded with two cans and the
        // same score.
        Assert.Equal(2, PlayerInfo.Instance.level);
        Assert.Equal(2, Game.Instance.getCanCount());
        Assert.Equal(score, Game.Instance.score);

        RunOutOfBallsAndDecline();
        var result = Object.FindObjectOfType<UIGameoverChallenge>();
        Assert.Equal(score.ToString(), Player.Label(result.gameObject, "_txtScore"));
        Assert.Equal(score.ToString(), Player.Label(result.gameObject, "_txtBestScore"));
        Assert.Equal(score, PlayerInfo.Instance.challengeBestScore);
        Assert.Equal(5000 + score, PlayerInfo.Instance.gold);

        Object.FindObjectOfType<UIGameover>().retry();
        Host.Seconds(0.5f);
        Assert.Equal(1, PlayerInfo.Instance.level);
        Assert.Equal(3, Game.Instance.getCanCount());
        Assert.Equal(0, Game.Instance.score);
        RunOutOfBallsAndDecline();
        Assert.Equal(score.ToString(), Player.Label(Object.FindObjectOfType<UIGameoverChallenge>().gameObject, "_txtBestScore"));
    }

    [Fact]
    public void NonCanChallengeStageIsSkipped()
    {
        string map = Path.Combine(Application.dataPath, "Resources", "Map");
        // Stage 2003 gets stage 2's map, and stage 2004 a copy of stage 2001 with its _ob file.
        // The finally block deletes the copies so the map folder is left as found.
        File.Copy(Path.Combine(map, "2.bytes"), Path.Combine(map, "2003.bytes"), true);
        File.Copy(Path.Combine(map, "2001.bytes"), Path.Combine(map, "2004.bytes"), true);
        File.Copy(Path.Combine(map, "2001_ob.bytes"), Path.Combine(map, "2004_ob.bytes"), true);
        try
        {
            Boot();
            GameManager.Instance.gameMode = GameManager.GameMode.CHALLENGE;
            PlayerInfo.Instance.level = 3;
            Game.Instance.mapTool.load(2003);
            Host.Frame();
            Assert.Equal(4, PlayerInfo.Instance.level);
            Assert.Equal(GameManager.GameType.CAN, GameManager.Instance.gameType);
            Assert.Equal(3, Game.Instance.getCanCount());
        }
        finally
        {
            foreach (var f in new[] { "2003.bytes", "2004.bytes", "2004_ob.bytes" }) File.Delete(Path.Combine(map, f));
        }
    }
}
