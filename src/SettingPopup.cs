/*
 * Settings panel that slides in from the right and picks label sprites for the current language,
 * where "ko" and "ja" have their own sets and any other language uses the _en set. It toggles the
 * music and effect flags stored on PlayerInfo, and most buttons play the click sound and forward a
 * MESSAGE to Adapter. Update polls PlayerInfo.reward and shows either the reward popup or a
 * failure alert, once per value. The back key, a close button or a rightward drag can close the
 * panel, but only after slide-in has finished, which _closeAble tracks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingPopup : UIScreen, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    [SerializeField] private RectTransform _panel;
    [SerializeField] private Image _imgBgm;
    [SerializeField] private Image _imgEffect;
    [SerializeField] private Sprite _sprBgmOn_en;
    [SerializeField] private Sprite _sprBgmOn_ko;
    [SerializeField] private Sprite _sprBgmOn_ja;
    [SerializeField] private Sprite _sprBgmOff_en;
    [SerializeField] private Sprite _sprBgmOff_ko;
    [SerializeField] private Sprite _sprBgmOff_ja;
    [SerializeField] private Sprite _sprEffectOn_en;
    [SerializeField] private Sprite _sprEffectOn_ko;
    [SerializeField] private Sprite _sprEffectOn_ja;
    [SerializeField] private Sprite _sprEffectOff_en;
    [SerializeField] private Sprite _sprEffectOff_ko;
    [SerializeField] private Sprite _sprEffectOff_ja;
    [SerializeField] private GameObject _btnFacebook;
    [SerializeField] private GameObject _btnYoutube;
    [SerializeField] private Image _imgReward;
    [SerializeField] private Sprite _sprReward_en;
    [SerializeField] private Sprite _sprReward_ko;
    [SerializeField] private Sprite _sprReward_ja;
    [SerializeField] private Text _txtUuid;
    [SerializeField] private Image _imgReview;
    [SerializeField] private Sprite _sprReview_en;
    [SerializeField] private Sprite _sprReview_ko;
    [SerializeField] private Sprite _sprReview_ja;
    [SerializeField] private Image _imgHelp;
    [SerializeField] private Sprite _sprHelp_en;
    [SerializeField] private Sprite _sprHelp_ko;
    [SerializeField] private Sprite _sprHelp_ja;
    [SerializeField] private Image _imgShare;
    [SerializeField] private Sprite _sprShare_en;
    [SerializeField] private Sprite _sprShare_ko;
    [SerializeField] private Sprite _sprShare_ja;
    [SerializeField] private GameObject _btnGdpr;
    [SerializeField] private Text _txtVersion;
    [SerializeField] private UIRewardPopup _rewardPopup;
    /// <summary>
    /// Screen x of the last pointer-down, which OnDrag uses as the origin when it measures the
    /// swipe distance.
    /// </summary>
    private float _touchBeganX;
    /// <summary>
    /// True only from the end of slideIn until the start of slideOut. closePopup does nothing while
    /// it is false, so a close cannot begin mid-animation and cannot run twice.
    /// </summary>
    private bool _closeAble;

    private void OnEnable() {
        // Resets the panel before slideIn copies its position, so y stays 0 and only x is
        // animated.
        _panel.anchoredPosition = new Vector2(0.0f, 0.0f);

        if(GameManager.Instance.myLanguage.Equals("ko")) {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_ko : _sprBgmOff_ko;
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_ko : _sprEffectOff_ko;

            _imgReward.sprite = _sprReward_ko;
            _imgReview.sprite = _sprReview_ko;
            _imgHelp.sprite = _sprHelp_ko;
            _imgShare.sprite = _sprShare_ko;
        } else if (GameManager.Instance.myLanguage.Equals("ja")) {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_ja : _sprBgmOff_ja;
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_ja : _sprEffectOff_ja;

            _imgReward.sprite = _sprReward_ja;
            _imgReview.sprite = _sprReview_ja;
            _imgHelp.sprite = _sprHelp_ja;
            _imgShare.sprite = _sprShare_ja;
        } else {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_en : _sprBgmOff_en;
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_en : _sprEffectOff_en;

            _imgReward.sprite = _sprReward_en;
            _imgReview.sprite = _sprReview_en;
            _imgHelp.sprite = _sprHelp_en;
            _imgShare.sprite = _sprShare_en;
        }
        _txtUuid.text = PlayerInfo.Instance.userUUID;
        

        // isYoutubeButton is flipped on every enable, so the Facebook and YouTube buttons
        // alternate each time the panel opens. If it is false now, Facebook shows now and YouTube
        // shows on the next opening.
        _btnFacebook.SetActive(!GameManager.Instance.isYoutubeButton);
        _btnYoutube.SetActive(GameManager.Instance.isYoutubeButton);
        GameManager.Instance.isYoutubeButton = !GameManager.Instance.isYoutubeButton;

        _btnGdpr.SetActive(GdprManager.Instance.isGDPROptionBtnOn);
        _txtVersion.text = Application.version;

        StartCoroutine(slideIn());
    }
    private void Update() {
        // reward works as a one-shot signal: a positive amount opens the reward popup with that
        // amount, and 0 shows the REWARD_FAIL alert. Both cases then set it to -1, so nothing
        // repeats on later frames.
        if(PlayerInfo.Instance.reward > 0) {
            _rewardPopup.reward = PlayerInfo.Instance.reward;
            _rewardPopup.gameObject.SetActive(true);
            PlayerInfo.Instance.reward = -1;
        } else if (PlayerInfo.Instance.reward == 0) {
            UIManager.Instance.showPopup(UIScreens.POPUP_ALERT, (int)UIAlertPopup.POPUP_TYPE.REWARD_FAIL);
            PlayerInfo.Instance.reward = -1;
        }
    }

    public override bool backkey()
    {
        // An open reward popup is closed first, so one back press dismisses it and a second press
        // starts the slide-out. True is returned in both cases.
        if(_rewardPopup.gameObject.activeSelf) {
            _rewardPopup.close();
            return true;
        }
        closePopup();
        return true;
    }

    /// <summary>
    /// Moves the panel's x from its full width to 0 over 0.2 seconds. percent is clamped at 1, so
    /// the last frame lands exactly on 0; for example, after 0.1 s percent is 0.5 and x is half the
    /// width.
    /// </summary>
    private IEnumerator slideIn() {
        float time = 0.0f;
        float percent = 0.0f;
        Vector2 position = _panel.anchoredPosition;

        while (time <= 0.2f) {
            time += Time.deltaTime;
            percent = time / 0.2f;
            if(percent > 1.0f) { percent = 1.0f; }

            position.x = Mathf.Lerp(_panel.rect.width, 0.0f, percent);
            _panel.anchoredPosition = position;

            yield return new WaitForEndOfFrame();
        }

        _closeAble = true;
    }

    private IEnumerator slideOut() {
        // Cleared first so that drags and back presses during the 0.2-second slide are ignored;
        // close runs only after the panel has moved out by its own width.
        _closeAble = false;
        float time = 0.0f;
        float percent = 0.0f;
        Vector2 position = _panel.anchoredPosition;

        while (time <= 0.2f) {
            time += Time.deltaTime;
            percent = time / 0.2f;
            if (percent > 1.0f) { percent = 1.0f; }

            position.x = Mathf.Lerp(0.0f, _panel.rect.width, percent);
            _panel.anchoredPosition = position;

            yield return new WaitForEndOfFrame();
        }

        close();
    }

    public void closePopup() {
        if(!_closeAble) {
            return;
        }

        StartCoroutine(slideOut());
    }

    public void setBgm() {
        // Flips the stored flag, then shows the on or off sprite for the new value in the current
        // language, with the same fallback to _en as OnEnable.
        PlayerInfo.Instance.isBgm = !PlayerInfo.Instance.isBgm;
        if (GameManager.Instance.myLanguage.Equals("ko")) {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_ko : _sprBgmOff_ko;
        } else if (GameManager.Instance.myLanguage.Equals("ja")) {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_ja : _sprBgmOff_ja;
        } else {
            _imgBgm.sprite = PlayerInfo.Instance.isBgm ? _sprBgmOn_en : _sprBgmOff_en;
        }
        SoundManager.PlaySound(_soundButton);
    }
    public void setEffect() {
        // Same flow as setBgm, applied to the effect flag.
        PlayerInfo.Instance.isEffect = !PlayerInfo.Instance.isEffect;
        if (GameManager.Instance.myLanguage.Equals("ko")) {
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_ko : _sprEffectOff_ko;
        } else if (GameManager.Instance.myLanguage.Equals("ja")) {
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_ja : _sprEffectOff_ja;
        } else {
            _imgEffect.sprite = PlayerInfo.Instance.isEffect ? _sprEffectOn_en : _sprEffectOff_en;
        }
        SoundManager.PlaySound(_soundButton);
    }

    public void showYoutube() {
        SoundManager.PlaySound(_soundButton);
        Adapter.Instance.send(MESSAGE.SHOW_YOUTUBE);
    }
    public void showFacebook() {
        SoundManager.PlaySound(_soundButton);
        Adapter.Instance.send(MESSAGE.SHOW_FACEBOOK);
    }

    public void getReward() {
        SoundManager.PlaySound(_soundButton);
        // Sends the player's UUID along with the reward request.
        Adapter.Instance.send(MESSAGE.REWARD, PlayerInfo.Instance.userUUID);
    }

    public void showReview() {
        SoundManager.PlaySound(_soundButton);
        // The review button uses the MOREGAMES_GAME message with this game's own package name.
        Adapter.Instance.send(MESSAGE.MOREGAMES_GAME, Def.PACKAGE_NAME);
    }

    public void showHelp() {
        SoundManager.PlaySound(_soundButton);
        Adapter.Instance.send(MESSAGE.ZENDESK);
    }

    public void showShare() {
        SoundManager.PlaySound(_soundButton);
        Adapter.Instance.send(MESSAGE.SHARE);
    }

    public void showGdpr() {
        SoundManager.PlaySound(_soundButton);
        // Opens the GDPR popup; the button is active only when GdprManager.isGDPROptionBtnOn was
        // true at enable.
        UIManager.Instance.showPopup(UIScreens.POPUP_GDPR, 0, true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _touchBeganX = eventData.position.x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Distance moved to the right since pointer-down; leftward drags give negative values and
        // never close the panel. Example: a press at x 300 dragged to 420 gives 120, which reaches
        // 100 and starts the close.
        float range = eventData.position.x - _touchBeganX;
        if (range >= 100) // 100 pixel
        {
            closePopup();
        }
    }
}
