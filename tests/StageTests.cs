/*
 * Plays whole stages through the stage list. Target picks an object to aim at according to
 * GameManager.gameType, and the tests flick balls at it until the game-over popup opens.
 * StageListShowsLocksGradesAndTheNextStage sets PlayerInfo before Boot and then changes clearLevel
 * again, which shows that the stage buttons follow the saved progress as it changes. The win test
 * loops over stages 2 to 8 with a fixed cap on its steps, so a stage that can't be won fails the
 * test instead of hanging.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StageTests : GameTest
{
    static Vector3? Target()
    {
        Component target = null;
        switch (GameManager.Instance.gameType)
        {
            // Returns null when the stage has no object of the chosen kind yet. The caller then
            // waits and asks again.
            case GameManager.GameType.PANEL: target = Object.FindObjectsOfType<PanelPlate>().FirstOrDefault(); break;
            case GameManager.GameType.PLATE: target = Object.FindObjectsOfType<Plate>().FirstOrDefault(); break;
            case GameManager.GameType.RTARGET: target = Object.FindObjectsOfType<RTarget>().FirstOrDefault(); break;
            case GameManager.GameType.HTARGET: target = Object.FindObjectsOfType<HTargetManager>().FirstOrDefault(); break;
            // Parachutes are used only while their height is between 4 and 7, and drums only when
            // ready and above 6.
            case GameManager.GameType.PARASUIT: target = Object.FindObjectsOfType<Parasuit>().FirstOrDefault(p => p.transform.position.y < 7 && p.transform.position.y > 4); break;
            case GameManager.GameType.DRUM: target = Object.FindObjectsOfType<Drum>().FirstOrDefault(d => d.isReady && d.transform.position.y > 6); break;
            default: target = Object.FindObjectsOfType<Can>().FirstOrDefault(); break;
        }
        if (target == null) return null;
        Vector3 pos = target.transform.position;
        // For these two moving kinds, the aim is lowered by _extraValue times 0.6.
        if (target is Parasuit || target is Drum) pos.y -= target.GetComponent<Obstacle>()._extraValue * 0.6f;
        return pos;
    }

    static Image Part(ButtonManager button, string field)
    {
        return button.GetComponentsInChildren<Image>(true).First(i => i.name == field);
    }

    [Fact]
    public void StageListShowsLocksGradesAndTheNextStage()
    {
        PlayerInfo.Instance.clearLevel = 2;
        PlayerInfo.Instance.setClearGrade(1, 3);
        PlayerInfo.Instance.setClearGrade(2, 1);
        Boot();

        // Each of the STAGE_ROWS rows holds five stage buttons.
        Assert.Equal(Scenes.STAGE_ROWS * 5, Object.FindObjectsOfType<ButtonManager>().Length);
        // The open sprite's name carries the saved grade: grade 3 gives _spriteOpen3 and grade 1
        // gives _spriteOpen1.
        Assert.Equal("_spriteOpen3", Player.StageButton(1).GetComponent<Image>().sprite.name);
        Assert.Equal("_spriteOpen1", Player.StageButton(2).GetComponent<Image>().sprite.name);
        // With clearLevel 2, stage 3 is the next stage: it is selected and clickable, while stage
        // 4 is locked and shows _spriteLock.
        Assert.True(Part(Player.StageButton(3), "_select").enabled);
        Assert.False(Part(Player.StageButton(2), "_select").enabled);
        Assert.True(Player.StageButton(3).GetComponent<Button>().enabled);
        Assert.False(Player.StageButton(4).GetComponent<Button>().enabled);
        Assert.Equal("_spriteLock", Player.StageButton(4).GetComponent<Image>().sprite.name);
        Assert.True(Part(Player.StageButton(5), "_hardMode").enabled);
        Assert.False(Part(Player.StageButton(4), "_hardMode").enabled);

        // Raising clearLevel unlocks and selects stage 4 at once, without a reboot.
        PlayerInfo.Instance.clearLevel = 3;
        Assert.True(Player.StageButton(4).GetComponent<Button>().enabled);
        Assert.True(Part(Player.StageButton(4), "_select").enabled);
    }

    [Fact]
    public void StageOneIsPlayedToItsResult()
    {
        Boot();
        Host.Seconds(0.2f);
        Player.StageButton(1).startGame();
        Host.Frame();

        // Stage 1 has no wind and uses the normal ground with the outside theme.
        Assert.Equal(0f, Game.Instance.wind);
        Assert.True(Game.Instance.mapTool._normalGround.activeSelf);
        Assert.True(Game.Instance.mapTool._themeOutside.activeSelf);
        Assert.False(Game.Instance.mapTool._themeCircus.activeSelf);
        Assert.Equal(4, Game.Instance.ballManager.getLeftBall(0));
        Assert.Equal(3, Game.Instance.getCanCount());
        var mission = Player.Screen("MissionPopup");
        Assert.True(mission.gameObject.activeSelf);
        Assert.Equal("3", Player.Label(mission.gameObject, "_txtPoint"));
        Assert.Equal("5", Player.Label(mission.gameObject, "_txtBall"));
        // The mission popup pauses the game with timeScale 0, and closing it sets timeScale back
        // to 1.
        Assert.Equal(0f, Time.timeScale);
        mission.close();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);

        Player.FlickAt(Object.FindObjectsOfType<Can>()[0].transform.position);
        Host.Seconds(1.5f);
        Assert.True(Game.Instance.getCanCount() < 3);
        // Each flick aims at whichever can is still standing, with a 1.5 second wait for it to
        // fall, until none are left.
        while (Game.Instance.getCanCount() > 0)
        {
            Player.FlickAt(Object.FindObjectsOfType<Can>()[0].transform.position);
            Host.Seconds(1.5f);
        }
        Host.Frame();

        Assert.True(Player.IsOpen("GameoverPopup"));
        var clear = Object.FindObjectOfType<UIGameoverStageClear>();
        Assert.Equal(3, clear.GetComponentsInChildren<StampEffect>().Length);
        Assert.Equal("+50", Player.Label(clear.gameObject, "_txtReward"));
        // The stage pays its +50, which makes 5050 gold. clearLevel becomes 1, so stage 2 opens
        // next.
        Assert.Equal(5050, PlayerInfo.Instance.gold);
        Assert.Equal(3, PlayerInfo.Instance.getClearGrade(1));
        Assert.Equal(1, PlayerInfo.Instance.clearLevel);
    }

    [Theory]
    [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)] [InlineData(8)]
    public void EveryStageTypeCanBeWon(int level)
    {
        StartStage(level);
        // Each step flicks when both a target and a ball are ready, otherwise it waits a quarter
        // second; after 400 steps the loop stops and the win assertion decides the result.
        for (int i = 0; i < 400 && !Player.IsOpen("GameoverPopup"); i++)
        {
            var target = Target();
            if (target != null && Player.NextBall() != null) { Player.FlickAt(target.Value); Host.Seconds(1f); }
            else Host.Seconds(0.25f);
        }
        Assert.Equal(1, Game.Instance.isWin);
        Assert.NotNull(Object.FindObjectOfType<UIGameoverStageClear>());
    }
}
