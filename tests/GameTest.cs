using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a reset engine with the scenes registered, an English US locale and an
// empty persistent data folder.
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

    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(field);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        Directory.Delete(dataDir, true);
    }
}
