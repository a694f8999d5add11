using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a reset engine with the scenes registered, an English US locale and a
// persistent data folder that holds only today's attendance gift.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        Host.Locale = "en_US.UTF-8";
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        // Today's attendance gift counts as given, so its popup does not cover the main screen.
        PlayerInfo.Instance.lastTimeReward = DateTime.Now.Ticks;
    }

    // Boots from the first scene, the way the app starts, and waits out the splash.
    protected void Boot()
    {
        Scenes.BuildStartScene();
        Host.Seconds(3.2f);
    }

    // Boots with stages up to level - 1 cleared, taps that stage and taps the mission popup away.
    protected void StartStage(int level)
    {
        PlayerInfo.Instance.clearLevel = level - 1;
        Boot();
        Host.Seconds(0.2f);
        Player.StageButton(level).startGame();
        Host.Frame();
        Player.Screen("MissionPopup").close();
        Host.Frame();
    }

    // Throws the next ball well wide of every target.
    protected void ThrowAway()
    {
        Player.FlickAt(new Vector3(4, 1, 13));
        Host.Seconds(1f);
    }

    protected static Vector3 BestPlate()
    {
        return UnityEngine.Object.FindObjectsOfType<MultiPanelPlate>().OrderByDescending(p => p.num).First().transform.position;
    }

    // Waits out a thrown ball (3 s after it leaves the field) until the turn changes.
    protected static void WaitForTurn(int player)
    {
        for (int i = 0; i < 60 && Game.Instance.currentPlayer != player; i++) Host.Seconds(0.25f);
        Assert.Equal(player, Game.Instance.currentPlayer);
    }

    public virtual void Dispose()
    {
        // An exception inside a script is logged by the engine and the frame goes on; none is expected.
        var errors = Host.Errors.Distinct().ToList();
        Host.Reset();
        Directory.Delete(dataDir, true);
        Assert.Empty(errors);
    }
}
