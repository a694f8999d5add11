using UnityEngine;

/// <summary>
/// The in-game screen. Each switch to it starts a play: the game runs while it is shown, the play
/// count rises, and stage mode opens with the mission popup. Back opens the pause popup.
/// </summary>
public class IngameScene : UIScreen
{
    public override void setExtraValue(int extraValue)
    {
        Game.Instance.isIngame = true;
        GameManager.Instance.gamePlayCount++;
        if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE)
        {
            UIManager.Instance.showPopup(UIScreens.POPUP_MISSION);
        }
    }

    /// <summary>
    /// Back pauses every play that can be retried, which is all but an online match.
    /// </summary>
    public override bool backkey()
    {
        if (GameManager.Instance.gameMode != GameManager.GameMode.MULTI)
        {
            UIManager.Instance.showPopup(UIScreens.POPUP_PAUSE);
        }
        return true;
    }

    void OnDisable()
    {
        Game.Instance.isIngame = false;
    }
}
