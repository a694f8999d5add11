using UnityEngine;

/// <summary>
/// Pop-up opened by the back key during play; play is paused and the middle ad is shown only while
/// it is active. Home and retry ask first through the choice pop-up, which opens above this one.
/// </summary>
public class PausePopup : UIScreen {
    private void OnEnable() {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_MIDDLE);
        Time.timeScale = 0.0f;
    }

    private void OnDisable() {
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
        Time.timeScale = 1.0f;
    }

    public void gotoMain() {
        SoundManager.PlaySound(_soundButton);
        UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.GOTO_MAIN);
    }

    public void retry() {
        SoundManager.PlaySound(_soundButton);
        UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.RETRY);
    }
}
