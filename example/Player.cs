// The player's side of the engine's part: finding what is on screen and touching it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    public static UIScreen Screen(string name)
    {
        return UIManager.Instance.GetComponentsInChildren<UIScreen>(true).First(s => s.name == name);
    }

    public static bool IsOpen(string name)
    {
        return Object.FindObjectsOfType<UIScreen>().Any(s => s.name == name);
    }

    // The text of a placeholder label, found by the field name it fills.
    public static string Label(GameObject owner, string field)
    {
        var text = owner.GetComponentsInChildren<Text>(true).FirstOrDefault(t => t.name == field);
        return text == null ? "" : text.text;
    }

    public static ButtonManager StageButton(int stage)
    {
        return Object.FindObjectsOfType<ButtonManager>().First(b => Label(b.gameObject, "_stageNumber") == stage.ToString());
    }

    public static Ball NextBall()
    {
        return Game.Instance.ballManager._balls.FirstOrDefault(b => b.gameObject.activeInHierarchy && !b.isShoot);
    }

    // Flicks the next ball from its place in the rack to where the target shows on screen.
    public static void FlickAt(Vector3 target)
    {
        Host.Flick(Host.WorldToScreen(NextBall().transform.position), Host.WorldToScreen(target));
    }
}
