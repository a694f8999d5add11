using UnityEngine;

/// <summary>
/// The main screen with the stage list. The back key asks whether to quit.
/// </summary>
public class MainScene : UIScreen
{
    public override bool backkey()
    {
        UIManager.Instance.showPopup("QuitPopup");
        return true;
    }
}
