/*
 * Shows the multiplayer bet choices and starts matchmaking. On enable it fills each price label
 * from the matching _bettingPrices entry, and the event label and timer follow Game.isMultiEvent.
 * Every frame the timer counts down to PlayerInfo.multiEventLimitTime and ends the event once that
 * time passes. startMatching checks gold, stores the chosen level, bet and event flag on Game,
 * sends the match request and opens the match popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMultiPopup : UIScreen
{
#pragma warning disable 0649
    [SerializeField]
    private GameObject _eventTime;
    [SerializeField]
    private Text _txtEventTime;
    [SerializeField]
    private int[] _bettingPrices;
    [SerializeField]
    private Text[] _prices;
    [SerializeField]
    private GameObject _eventLabel;
    [SerializeField]
    private Image _imgPanel;
    [SerializeField]
    private Sprite _sprPanelJa;
#pragma warning restore 0649

    void Awake()
    {
        if (GameManager.Instance.myLanguage.Equals("ja"))
        {
            _imgPanel.sprite = _sprPanelJa;
            _imgPanel.SetNativeSize();
        }
    }
    
    void OnEnable()
    {
        // The loop runs over _prices, so _bettingPrices needs at least as many entries. The "#,#"
        // format groups thousands, so 10000 shows as 10,000, and a price of 0 shows as an empty
        // string.
        for (int i = 0; i < _prices.Length; i++)
        {
            int price = _bettingPrices[i];
            _prices[i].text = string.Format("{0:#,#}", price);
        }

        _eventLabel.SetActive(Game.Instance.isMultiEvent);
        _eventTime.SetActive(Game.Instance.isMultiEvent);
        setMultiEventTime();
    }

    void Update()
    {
        setMultiEventTime();
    }

    public void setMultiEventTime()
    {
        if (_eventTime.activeSelf)
        {
            // multiEventLimitTime is in DateTime ticks. The remaining ticks become a TimeSpan and
            // are shown as mm:ss, so 125 seconds left displays as 02:05.
            TimeSpan elapsedSpan = new TimeSpan(PlayerInfo.Instance.multiEventLimitTime - DateTime.Now.Ticks);

            // Once the limit time is reached, the event ends for the session and both event
            // widgets are hidden, which also stops further updates.
            if (PlayerInfo.Instance.multiEventLimitTime - DateTime.Now.Ticks <= 0)
            {
                Game.Instance.isMultiEvent = false;
                _eventTime.SetActive(false);
                _eventLabel.SetActive(false);
                return;
            }

            long min = (long)elapsedSpan.TotalSeconds / 60;
            long sec = (long)elapsedSpan.TotalSeconds % 60;

            _txtEventTime.text = string.Format("{0:00}:{1:00}",
                                               min, sec);
        }
    }

    public void startMatching(int index)
    {
        SoundManager.PlaySound(_soundButton);

        // Without enough gold for the chosen bet, a not-enough-gold choice popup opens and no
        // match starts.
        if (PlayerInfo.Instance.gold < _bettingPrices[index])
        {
            UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.NOT_ENUF_GOLD);

            return;
        }

        // The chosen index also becomes the computer level, which UIGameoverMulti turns into wind
        // strength when a match starts.
        Game.Instance.computer._level = index;
        Game.Instance.bettingPrice = _bettingPrices[index];
        Game.Instance.isEventBetting = Game.Instance.isMultiEvent;

        if (GameManager.Instance.isSignin)
        { 
            Adapter.Instance.send(MESSAGE.MULTIPLAY, GameManager.Instance.myMultiInfo);
        }
        else
        {
            // When signed out, the request goes through sign-in with the MULTIPLAY code and this
            // player's multi info.
            Adapter.Instance.send(MESSAGE.SIGNIN, (int)MESSAGE.MULTIPLAY, GameManager.Instance.myMultiInfo);
        }
        UIManager.Instance.showPopup(UIScreens.POPUP_MATCH);
    }
}
