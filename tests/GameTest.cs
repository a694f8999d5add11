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

    public virtual void Dispose()
    {
        Host.Reset();
        Directory.Delete(dataDir, true);
    }
}
