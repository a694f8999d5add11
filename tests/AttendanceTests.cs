/*
 * Checks that the attendance gift comes once per day. A new player's first boot opens the
 * attendance popup with the day-1 gift, and a trip through a stage and back to the main screen
 * gives nothing more. Moving the saved reward time back a day and booting again opens the popup
 * with the day-2 gift.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class AttendanceTests : GameTest
{
    [Fact]
    public void TheFirstMainScreenOfADayGivesTheAttendanceGift()
    {
        // A new player: no gift taken yet.
        Host.Reset();
        // Without player.dat the boot starts from a new player.
        File.Delete(Path.Combine(dataDir, "player.dat"));
        Scenes.Register();
        Boot();
        Assert.True(Player.IsOpen("AttendancePopup"));
        Assert.Equal(190, PlayerInfo.Instance.diamond);
        Assert.Equal(1, PlayerInfo.Instance.attendanceDay);

        Player.Screen("AttendancePopup").close();
        Player.StageButton(1).startGame();
        Host.Frame();
        Player.Screen("MissionPopup").close();
        Host.Frame();
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        ((PausePopup)Player.Screen("PausePopup")).gotoMain();
        ((UIChoicePopup)Player.Screen("ChoicePopup")).btnYes();
        Host.Seconds(0.5f);
        Assert.True(Player.IsOpen("MainScene"));
        Assert.False(Player.IsOpen("AttendancePopup"));
        Assert.Equal(190, PlayerInfo.Instance.diamond);

        // The saved gift a day back, as a start on the next day finds it.
        JsonData save = JsonMapper.ToObject(PlayerInfo.Instance.getJsonSaveData());
        // lastTimeReward counts ticks, so subtracting TimeSpan.TicksPerDay makes the reward look a
        // day old. Passing it through jsonParse and save carries it into the second boot.
        save["lastTimeReward"] = PlayerInfo.Instance.lastTimeReward - TimeSpan.TicksPerDay;
        PlayerInfo.Instance.jsonParse(save.ToJson());
        PlayerInfo.Instance.save();
        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.True(Player.IsOpen("AttendancePopup"));
        // The day-2 gift adds 10 diamonds to the 190 left after day 1.
        Assert.Equal(200, PlayerInfo.Instance.diamond);
        Assert.Equal(2, PlayerInfo.Instance.attendanceDay);
    }
}
