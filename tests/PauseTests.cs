/*
 * Checks the Back key: pausing a stage and retrying it, and pausing, resuming or leaving a
 * two-player game.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PauseTests : GameTest
{
    /// <summary>
    /// TapKey holds only for the next frame, so each Back steps exactly one.
    /// </summary>
    static void Back()
    {
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
    }

    [Fact]
    public void BackPausesAStageWhichRetryReplaysFromItsStart()
    {
        StartStage(2);
        int limit = Game.Instance.ballManager.getLeftBall(0);
        ThrowAway();
        ThrowAway();
        Host.Seconds(3f);
        Assert.Equal(limit - 1, Game.Instance.ballManager.getLeftBall(0));
        Back();
        var pause = Player.Screen("PausePopup");
        Assert.True(pause.gameObject.activeSelf);
        // Pausing shows the middle ad once, and a further 60 frames leave Time.time unchanged.
        Assert.Single(Host.Sent((int)MESSAGE.SHOW_ADMOB_MIDDLE));
        float time = Time.time;
        Host.Seconds(1f);
        Assert.Equal(time, Time.time);

        ((PausePopup)pause).gotoMain();
        Host.Frame();
        ((UIChoicePopup)Player.Screen("ChoicePopup")).btnNo();
        Host.Frame();
        // Answering no to the leave question keeps both the pause popup and the game screen open.
        Assert.True(pause.gameObject.activeSelf);
        Assert.True(Player.IsOpen("IngameScene"));

        ((PausePopup)pause).retry();
        ((UIChoicePopup)Player.Screen("ChoicePopup")).btnYes();
        // 30 frames after a confirmed retry, the stage restarts at its mission popup with the
        // starting ball count.
        Host.Seconds(0.5f);
        Assert.False(pause.gameObject.activeSelf);
        Assert.True(Player.IsOpen("MissionPopup"));
        Assert.Equal(2, PlayerInfo.Instance.level);
        Assert.Equal(limit, Game.Instance.ballManager.getLeftBall(0));
    }

    [Fact]
    public void BackResumesOrGoesHomeFromAnotherPlay()
    {
        Boot();
        Host.Seconds(0.2f);
        ((MainScene)Player.Screen("MainScene")).startTwoPlayer();
        Host.Frame();
        Back();
        // The second Back resumes, so time runs at 1 again and the middle ad is hidden once.
        Back();
        Assert.False(Player.IsOpen("PausePopup"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Single(Host.Sent((int)MESSAGE.HIDE_ADMOB_MIDDLE));

        Back();
        ((PausePopup)Player.Screen("PausePopup")).gotoMain();
        ((UIChoicePopup)Player.Screen("ChoicePopup")).btnYes();
        // The leave is confirmed with no frame between; 30 frames later the main screen is back,
        // the plates are gone and time runs at 1.
        Host.Seconds(0.5f);
        Assert.True(Player.IsOpen("MainScene"));
        Assert.False(Player.IsOpen("IngameScene"));
        Assert.False(Player.IsOpen("PausePopup"));
        Assert.Empty(Object.FindObjectsOfType<MultiPanelPlate>());
        Assert.Equal(1f, Time.timeScale);
    }
}
