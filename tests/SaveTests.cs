using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    string SavePath { get { return Path.Combine(dataDir, "player.dat"); } }

    [Fact]
    public void SaveFileIsReadBackOnTheNextStart()
    {
        PlayerInfo.Instance.gold = 1234;
        PlayerInfo.Instance.setClearGrade(3, 2);
        PlayerInfo.Instance.clearLevel = 3;

        byte[] file = File.ReadAllBytes(SavePath);
        int length = BitConverter.ToInt32(file, 0);
        string json = Encoding.UTF8.GetString(file, 4, length);
        Assert.Contains("\"gold\":1234", json);
        Assert.Equal(file.Skip(4).Take(length).Sum(b => (long)b), BitConverter.ToInt64(file, 4 + length));
        Assert.Equal(4 + length + 8, file.Length);

        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal(1234, PlayerInfo.Instance.gold);
        Assert.Equal(2, PlayerInfo.Instance.getClearGrade(3));
        Assert.Equal(3, PlayerInfo.Instance.clearLevel);
    }

    [Fact]
    public void FileWhoseSumDoesNotMatchOrThatIsCutShortIsIgnored()
    {
        PlayerInfo.Instance.gold = 1234;
        byte[] file = File.ReadAllBytes(SavePath);
        string text = Encoding.UTF8.GetString(file);
        int at = text.IndexOf("1234", StringComparison.Ordinal);
        file[at] = (byte)'9';
        File.WriteAllBytes(SavePath, file);

        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal(5000, PlayerInfo.Instance.gold);

        // A save that never finished: the start goes on with the defaults.
        PlayerInfo.Instance.gold = 1234;
        file = File.ReadAllBytes(SavePath);
        File.WriteAllBytes(SavePath, file.Take(file.Length / 2).ToArray());
        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal("GameScene", Host.CurrentScene);
        Assert.Equal(5000, PlayerInfo.Instance.gold);
    }

    [Fact]
    public void OlderSaveIsRefusedAndNewerOneTaken()
    {
        PlayerInfo.Instance.gold = 100;
        PlayerInfo.Instance.gold = 200;
        string older = "{\"save_version\":1,\"gold\":1}";
        PlayerInfo.Instance.jsonParse(older);
        Assert.Equal(200, PlayerInfo.Instance.gold);

        PlayerInfo.Instance.jsonParse("{\"save_version\":1000,\"gold\":42}");
        Assert.Equal(42, PlayerInfo.Instance.gold);
    }
}
