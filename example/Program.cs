// The start: does the engine's part (scenes, frames, input) for a player who opens the app, taps
// the day's attendance gift away, taps stage 1 in the stage list, taps the mission popup away and
// flicks balls at the targets until the stage ends, and prints what that player would see at each
// step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Scenes.BuildStartScene();
        Host.Seconds(3.2f);
        Show("after the splash");
        if (Host.CurrentScene == "GdprScene")
        {
            Object.FindObjectOfType<GdprScene>().setAgree();
            Host.Seconds(0.5f);
            Show("tapped agree on the consent screen");
        }
        if (Player.IsOpen("AttendancePopup"))
        {
            Player.Screen("AttendancePopup").close();
            Host.Frame();
            Show("tapped the day's attendance gift away");
        }

        Player.StageButton(1).startGame();
        Host.Frame();
        Show("tapped stage 1");
        Player.Screen("MissionPopup").close();
        Host.Frame();
        Show("tapped the mission popup");

        for (int throws = 0; throws < 10 && !Player.IsOpen("GameoverPopup") && !Player.IsOpen("ContinuePopup"); throws++)
        {
            var target = Object.FindObjectsOfType<Can>().FirstOrDefault();
            if (target == null || Player.NextBall() == null) break;
            Vector3 aim = target.transform.position;
            Player.FlickAt(aim);
            Host.Seconds(1.5f);
            Show("flicked a ball at the can at " + aim);
        }
        Host.Seconds(4f);
        Show("the stage ended");
        var clear = Object.FindObjectOfType<UIGameoverStageClear>();
        if (clear != null)
        {
            int stars = clear.GetComponentsInChildren<StampEffect>().Length;
            Console.WriteLine("  result: stage clear, {0} stars, {1} gold won, gold now {2}, stage 2 {3}",
                stars, Player.Label(clear.gameObject, "_txtReward"), PlayerInfo.Instance.gold,
                PlayerInfo.Instance.clearLevel >= 1 ? "unlocked" : "locked");
        }
        else if (Object.FindObjectOfType<UIGameoverStageFail>() != null || Player.IsOpen("ContinuePopup"))
        {
            Console.WriteLine("  result: stage failed");
        }
    }

    static void Show(string step)
    {
        Console.WriteLine("[{0}] scene {1}", step, Host.CurrentScene);
        if (Host.CurrentScene != "GameScene") return;
        var open = Object.FindObjectsOfType<UIScreen>().Select(s => s.name).ToList();
        Console.WriteLine("  showing: {0}", string.Join(", ", open));
        if (open.Contains("IngameScene"))
            Console.WriteLine("  score {0}, balls left {1}, cans left {2}", Game.Instance.score,
                Game.Instance.ballManager.getLeftBall(0), Game.Instance.getCanCount());
        else
            Console.WriteLine("  gold {0}, diamonds {1}, stages cleared {2}", PlayerInfo.Instance.gold, PlayerInfo.Instance.diamond, PlayerInfo.Instance.clearLevel);
    }
}
