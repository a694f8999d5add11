/*
 * Checks the map editor's file round trip and the empty case. save writes a level file under
 * Resources/Map in Application.dataPath, and load reads it back into MapTool fields and obstacles.
 * Loading a level that has no file leaves no balls or obstacles.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapToolTests : GameTest
{
    /// <summary>
    /// These tests write map files for this level, and Dispose removes them by this prefix.
    /// </summary>
    const int LEVEL = 9001;
    string MapDir { get { return Path.Combine(Application.dataPath, "Resources", "Map"); } }

    public override void Dispose()
    {
        // Runs before base.Dispose because that one asserts no logged errors and would throw,
        // skipping the cleanup; the pattern matches every file whose name starts with 9001.
        foreach (var f in Directory.GetFiles(MapDir, LEVEL + "*")) File.Delete(f);
        base.Dispose();
    }

    [Fact]
    public void EditorSaveThenLoadGivesTheStageBack()
    {
        // save is exercised with isPlaying false, as in the editor.
        Application.isPlaying = false;
        Scenes.BuildGameScene();
        Directory.CreateDirectory(MapDir);
        var map = Game.Instance.mapTool;
        map._level = LEVEL;
        map._type = GameManager.GameType.DRUM;
        map._star2 = 4; map._star3 = 6; map._windMin = 1; map._windMax = 2;
        map._limit = 30; map._missionValue = 12; map._drumBig = 40; map._drumDurationA = 1.5f; map._drumGravityTic = 0.25f;
        map._isHardMode = true;
        var manager = Game.Instance.obstacleManager;
        // Arguments in the order the assertions read them back: type, position, euler rotation,
        // scale, _extPos position and the three extra values.
        manager.createObstacle(Obstacle.ObstacleType.CAN, new Vector3(1, 1, 13), Vector3.zero, Vector3.one, new Vector3(2, 1, 13), 3, 4, 5);
        manager.createObstacle(Obstacle.ObstacleType.PILLAR, new Vector3(-1, 0, 13), new Vector3(0, 90, 0), new Vector3(1, 2, 1), Vector3.zero, 1, 1, 1);
        map.save();

        // Zeroing the saved fields makes the later assertions prove that load restored them.
        map._limit = 0; map._missionValue = 0; map._drumBig = 0; map._drumDurationA = 0; map._isHardMode = false; map._type = GameManager.GameType.CAN;
        map.load(LEVEL);

        Assert.Equal(GameManager.GameType.DRUM, map._type);
        Assert.Equal(new[] { 4, 6, 30, 12, 40 }, new[] { map._star2, map._star3, map._limit, map._missionValue, map._drumBig });
        Assert.Equal(1.5f, map._drumDurationA);
        Assert.Equal(0.25f, map._drumGravityTic);
        Assert.True(map._isHardMode);
        var obstacles = manager.GetComponentsInChildren<Obstacle>();
        Assert.Equal(2, obstacles.Length);
        Assert.Equal(Obstacle.ObstacleType.CAN, obstacles[0]._obstacleType);
        Assert.Equal(new Vector3(1, 1, 13), obstacles[0].transform.position);
        Assert.Equal(new Vector3(2, 1, 13), obstacles[0]._extPos.transform.position);
        Assert.Equal(new[] { 3f, 4f, 5f }, new[] { obstacles[0]._extraValue, obstacles[0]._extraValue2, obstacles[0]._extraValue3 });
        Assert.Equal(new Vector3(0, 90, 0), obstacles[1].transform.eulerAngles);
        Assert.Equal(new Vector3(1, 2, 1), obstacles[1].transform.localScale);
    }

    [Fact]
    public void MissingStageLeavesTheFieldEmpty()
    {
        Scenes.BuildGameScene();
        Game.Instance.mapTool.load(1);
        // One frame after each load lets its removals and creations take effect before anything is
        // counted.
        Host.Frame();
        Assert.NotEmpty(Object.FindObjectsOfType<Obstacle>());

        Game.Instance.mapTool.load(LEVEL);
        Host.Frame();

        Assert.Empty(Game.Instance.ballManager._balls);
        Assert.Empty(Object.FindObjectsOfType<Obstacle>());
    }
}
