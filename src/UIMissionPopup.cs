/*
 * Shows the mission briefing before a stage and freezes play while it is open. On enable it picks
 * the normal or hard start sound, fills in the stage number, target count and ball or time limit,
 * and sets Time.timeScale to 0. On disable it restores the time scale, plays the game-start sound
 * and opens the first tutorial on the two tutorial levels. Update fades the press-any-key text
 * using unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionPopup : UIScreen
{
#pragma warning disable 0649
    [SerializeField]
    private Image _imgPanel;
    [SerializeField]
    private Sprite _sprPanelJa;
    [SerializeField]
    private Image _imgHard;
    [SerializeField]
    private Sprite _sprHardJa;
    [SerializeField]
    private Text _txtStage;

    [SerializeField]
    private Image _iconPoint;
    [SerializeField]
    private Image _iconBall;
    [SerializeField]
    private Image _iconTime;

    [SerializeField]
    private Text _txtPoint;
    [SerializeField]
    private Text _txtBall;
    [SerializeField]
    private Text _txtTime;

    [SerializeField]
    private Image _imgBallInfinity;
    [SerializeField]
    private Image _imgTimeInfinity;

    [SerializeField]
    private Text _pressAnyKey;

    /// <summary>
    /// Alpha bounds for the fade (0.3 to 1) and the number of seconds each half of the cycle takes.
    /// </summary>
    private const float PRESSKEY_FADE_MIN = 0.3f;
    private const float PRESSKEY_FADE_MAX = 1.0f;
    private const float PRESSKEY_FADE_DURATION = 2;
    private float _duration;
    bool _isPingpong;

    [SerializeField]
    private AudioClip _soundMissionStart;
    [SerializeField]
    private AudioClip _soundMissionStartHard;
    [SerializeField]
    private AudioClip _soundGameStart;
#pragma warning restore 0649

    void Awake()
    {
        if (GameManager.Instance.myLanguage.Equals("ja"))
        {
            _imgPanel.sprite = _sprPanelJa;
            _imgPanel.SetNativeSize();
            _imgHard.sprite = _sprHardJa;
            _imgHard.SetNativeSize();
        }
    }

    void OnEnable()
    {
        // The hard flag picks both the start sound and the visibility of the hard marker.
        bool isHardmode = Game.Instance.mapTool.isHardmode(PlayerInfo.Instance.level);
        if (isHardmode)
        {
            SoundManager.PlaySound(_soundMissionStartHard);
        }
        else
        {
            SoundManager.PlaySound(_soundMissionStart);
        }

        _imgHard.gameObject.SetActive(isHardmode);

        _txtStage.text = string.Format("{0}", PlayerInfo.Instance.level);

        _txtPoint.gameObject.SetActive(true);
        _txtPoint.text = string.Format("{0}", Game.Instance.getTargetCount());

        // With infinite balls, the limit is shown as a time next to the ball infinity marker.
        // Otherwise the limit is shown as a ball count next to the time infinity marker.
        if (Game.Instance.isInfinityBall)
        {
            _txtBall.gameObject.SetActive(false);
            _txtTime.gameObject.SetActive(true);
            _txtTime.text = string.Format("{0}", Game.Instance.mapTool._limit);

            _iconBall.gameObject.SetActive(false);
            _iconTime.gameObject.SetActive(true);

            _imgBallInfinity.gameObject.SetActive(true);
            _imgTimeInfinity.gameObject.SetActive(false);
        }
        else
        {
            _txtBall.gameObject.SetActive(true);
            _txtBall.text = string.Format("{0}", Game.Instance.mapTool._limit);
            _txtTime.gameObject.SetActive(false);

            _iconBall.gameObject.SetActive(true);
            _iconTime.gameObject.SetActive(false);

            _imgBallInfinity.gameObject.SetActive(false);
            _imgTimeInfinity.gameObject.SetActive(true);
        }

        // The fade restarts from full alpha, fading out, each time the popup opens.
        _duration = 0;
        _isPingpong = false;
        // A timeScale of 0 pauses scaled-time gameplay until OnDisable sets it back to 1, so
        // closing this popup is what resumes play.
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
        SoundManager.PlaySound(_soundGameStart);

        if (PlayerInfo.Instance.level == Def.TUTORIAL_THROW
            || PlayerInfo.Instance.level == Def.TUTORIAL_POWER)
        {
            UIManager.Instance.showPopup(UIScreens.POPUP_TUTORIAL, (int)GameManager.TutorialType.FIRST, true);
        }

        StopAllCoroutines();
    }

    void Update()
    {
        // unscaledDeltaTime is needed because timeScale is 0 while the popup is open; scaled delta
        // would stay 0 and the fade would never advance.
        _duration += Time.unscaledDeltaTime;
        var ratio = _duration / PRESSKEY_FADE_DURATION;
        var alpha = 1.0f;
        // The fade alternates every 2 seconds, going out from 1 to 0.3 and then back in. For
        // example, 1 second into a fade-out the ratio is 0.5 and alpha is 0.65. When the ratio
        // reaches 1, the direction flips and the timer resets.
        if (_isPingpong)
        {
            alpha = Mathf.Lerp(PRESSKEY_FADE_MIN, PRESSKEY_FADE_MAX, ratio);
            if (ratio >= 1)
            {
                _isPingpong = !_isPingpong;
                alpha = 1;
                _duration = 0;
            }
        }
        else
        {
            alpha = Mathf.Lerp(PRESSKEY_FADE_MAX, PRESSKEY_FADE_MIN, ratio);
            if (ratio >= 1)
            {
                _isPingpong = !_isPingpong;
                alpha = PRESSKEY_FADE_MIN;
                _duration = 0;
            }
        }

        _pressAnyKey.color = new Color(1, 1, 1, alpha);
    }
}
