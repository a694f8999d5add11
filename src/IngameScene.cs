using UnityEngine;

/// <summary>
/// The in-game screen. Each switch to it starts a play: the game runs while it is shown, the play
/// count rises, and stage mode opens with the mission popup.
/// </summary>
public class IngameScene : UIScreen
{
    public override void setExtraValue(int extraValue)
    {
        Game.Instance.isIngame = true;
        GameManager.Instance.gamePlayCount++;
        if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE)
        {
            UIManager.Instance.showPopup("MissionPopup");
        }
    }

    void OnDisable()
    {
        Game.Instance.isIngame = false;
    }
}
