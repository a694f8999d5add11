/*
 * Quit confirmation popup: it swaps the yes/no button art when the language is "ja", shows the
 * middle ad while it is enabled and hides it when disabled, and then either quits the app or opens
 * more games.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPopup : UIScreen {
    [SerializeField] private Image _imgYes;
    [SerializeField] private Image _imgNo;
    [SerializeField] private Sprite _sprYesJa;
    [SerializeField] private Sprite _sprNoJa;

    private void Awake ()
    {
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _imgYes.sprite = _sprYesJa;
            _imgYes.SetNativeSize();
            _imgNo.sprite = _sprNoJa;
            _imgNo.SetNativeSize();
        }
    }

    private void OnEnable() {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_MIDDLE);
    }

    private void OnDisable() {
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
    }

    public void quit() {
        SoundManager.PlaySound(_soundButton);
        Application.Quit();
    }
    public void moregames() {
        SoundManager.PlaySound(_soundButton);
        // Opens the more-games scene when MoreManager reports that it can be shown; otherwise it
        // sends MOREGAMES_DEV to the adapter instead.
        if (MoreManager.Instance.isMoreViewOk()) UIManager.Instance.changeScene(Def.SCENE_MORE);
        else { Adapter.Instance.send(MESSAGE.MOREGAMES_DEV); }
    }
}
