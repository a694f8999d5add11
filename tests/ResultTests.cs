using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ResultTests : GameTest
{
    UIGameover ClearStageOne()
    {
        while (Game.Instance.getCanCount() > 0)
        {
            Player.FlickAt(Object.FindObjectsOfType<Can>()[0].transform.position);
            Host.Seconds(1.5f);
        }
        Host.Frame();
        Assert.NotNull(Object.FindObjectOfType<UIGameoverStageClear>());
        return Object.FindObjectOfType<UIGameover>();
    }

    [Fact]
    public void MainGoesBackToTheStageListWithTheFieldCleared()
    {
        StartStage(1);
        var result = ClearStageOne();
        result.share();
        Assert.Single(Host.Sent((int)MESSAGE.SHARE));

        result.gotoMain();
        Host.Seconds(0.5f);

        Assert.Equal(new[] { "MainScene" }, Object.FindObjectsOfType<UIScreen>().Select(s => s.name));
        Assert.Empty(Object.FindObjectsOfType<Obstacle>());
        Assert.Empty(Game.Instance.ballManager._balls);
        Assert.False(Game.Instance.isIngame);
        Assert.True(Player.StageButton(2).GetComponent<Button>().enabled);
    }

    [Fact]
    public void RetryReplaysTheStageAndNextLoadsTheFollowingOne()
    {
        StartStage(1);
        ClearStageOne().retry();
        Host.Seconds(0.5f);
        Assert.Equal(1, PlayerInfo.Instance.level);
        Assert.Equal(3, Game.Instance.getCanCount());
        Assert.Equal(0, Game.Instance.score);
        Assert.True(Player.IsOpen("MissionPopup"));
        Assert.Equal(2, GameManager.Instance.gamePlayCount);
        Player.Screen("MissionPopup").close();
        Host.Frame();

        ClearStageOne().next();
        Host.Seconds(0.5f);
        Assert.Equal(1, GameManager.Instance.gamePlayCount);
        Assert.Equal(2, PlayerInfo.Instance.level);
        Assert.Equal(GameManager.GameType.PANEL, GameManager.Instance.gameType);
        Assert.True(Player.IsOpen("IngameScene"));
        Assert.True(Player.IsOpen("MissionPopup"));
    }

    [Fact]
    public void ChoicePopupGoesHomeOrRetries()
    {
        StartStage(1);
        ThrowAway();
        UIManager.Instance.showPopup("ChoicePopup", (int)UIChoicePopup.POPUP_TYPE.RETRY);
        var choice = (UIChoicePopup)Player.Screen("ChoicePopup");
        Assert.Equal("Play this stage again?", Player.Label(choice.gameObject, "_txtDescription"));
        choice.btnYes();
        Host.Seconds(0.5f);
        Assert.Equal(4, Game.Instance.ballManager.getLeftBall(0));
        Assert.Equal(0, Game.Instance.ballManager.throwBallCount);

        UIManager.Instance.showPopup("ChoicePopup", (int)UIChoicePopup.POPUP_TYPE.GOTO_MAIN);
        Assert.Equal("Go back to the main screen?", Player.Label(choice.gameObject, "_txtDescription"));
        choice.btnNo();
        Assert.False(Player.IsOpen("ChoicePopup"));
        UIManager.Instance.showPopup("ChoicePopup", (int)UIChoicePopup.POPUP_TYPE.GOTO_MAIN);
        choice.btnYes();
        Host.Seconds(0.5f);
        Assert.Equal(new[] { "MainScene" }, Object.FindObjectsOfType<UIScreen>().Select(s => s.name));
    }
}
