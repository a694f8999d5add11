/*
 * Offers a continue, paid first with a free continue item, then with diamonds at a price that
 * rises with Game.continueCount; otherwise it opens an inner purchase panel. The game is paused
 * while the popup is enabled and resumed on disable. Accepting hides the panel and shows a 3-2-1
 * countdown in real time, then closes and calls Game.continueGame. Declining closes the popup and
 * opens the game over popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIContinuePopup : UIScreen {
    [SerializeField] private Image _imgPanel;
    [SerializeField] private GameObject _iconBall;
    [SerializeField] private GameObject _iconTime;
    [SerializeField] private Text _txtReward;
    [SerializeField] private Text _txtPrice;
    [SerializeField] private Image _imgCount;
    [SerializeField] private Sprite _sprThree;
    [SerializeField] private Sprite _sprTwo;
    [SerializeField] private Sprite _sprOne;
    [SerializeField] private GameObject _purchasePopup;
    [SerializeField] private AudioClip _soundContinuePopup;
    [SerializeField] private Image _imgContinue;
    [SerializeField] private Sprite _sprContinueJa;
    [SerializeField] private Image _imgPriceFree;
    [SerializeField] private Sprite _sprPriceFreeJa;
    [SerializeField] private Sprite _sprPanelJa;
    [SerializeField] private Image _imgYes;
    [SerializeField] private Image _imgNo;
    [SerializeField] private Sprite _sprYesJa;
    [SerializeField] private Sprite _sprNoJa;

    private void Awake ()
    {
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _imgPanel.sprite = _sprPanelJa;
            _imgPanel.SetNativeSize();
            _imgContinue.sprite = _sprContinueJa;
            _imgContinue.SetNativeSize();
            _imgPriceFree.sprite = _sprPriceFreeJa;
            _imgPriceFree.SetNativeSize();
            _imgYes.sprite = _sprYesJa;
            _imgYes.SetNativeSize();
            _imgNo.sprite = _sprNoJa;
            _imgNo.SetNativeSize();
        }
    }

    private void OnEnable()
    {
        SoundManager.PlaySound(_soundContinuePopup);
        closePurchasePopup();
        _imgPanel.gameObject.SetActive(true);
        _imgCount.gameObject.SetActive(false);
        // In infinity-ball mode the reward reads +5sec next to the time icon; otherwise it reads
        // X2 next to the ball icon.
        _iconBall.SetActive(!Game.Instance.isInfinityBall);
        _iconTime.SetActive(Game.Instance.isInfinityBall);

        if (Game.Instance.isInfinityBall)
        {
            _txtReward.text = "+5sec";
        }
        else
        {
            _txtReward.text = "X2";
        }


        // The free label replaces the price whenever at least one free continue is held, which
        // matches the order in which continueGame spends them.
        if (PlayerInfo.Instance.itemContinueFree > 0)
        {
            _imgPriceFree.enabled = true;
            _txtPrice.enabled = false;
        }
        else
        {
            _imgPriceFree.enabled = false;
            _txtPrice.enabled = true;
            _txtPrice.text = string.Format("{0}", getContinuePrice(Game.Instance.continueCount));
        }
        
        Time.timeScale = 0.0f;
    }

    private void OnDisable()
    {
        Time.timeScale = 1.0f;
    }

    public override bool backkey()
    {
        // While the countdown image is visible, the back key is ignored, so a continue already
        // paid for cannot be cancelled. Otherwise the back key closes the purchase panel first,
        // then the popup.
        if (_imgCount.gameObject.activeSelf) {
            return true;
        }
        if(_purchasePopup.activeSelf) {
            closePurchasePopup();
            return true;
        }
        closePopup();
        return true;
    }

    public void continueGame()
    {
        SoundManager.PlaySound(_soundButton);
        int price = getContinuePrice(Game.Instance.continueCount);
        // Free continues are spent before diamonds. If there are none and too few diamonds,
        // nothing is deducted and the purchase panel opens.
        if (PlayerInfo.Instance.itemContinueFree > 0)
        {
            StartCoroutine(countDown(true));
            PlayerInfo.Instance.itemContinueFree -= 1;
        }
        else if (PlayerInfo.Instance.diamond >= price)
        {
            StartCoroutine(countDown(false));
            PlayerInfo.Instance.diamond -= price;
        }
        else
        {
            showPurchasePopup();
        }
    }
    public void closePopup()
    {
        close();
        UIManager.Instance.showPopup(UIScreens.POPUP_GAMEOVER, 0, true);
    }

    private int getContinuePrice(int continueCount) {
        // Price by continue count, capped at the last entry: 0 gives 200, 2 gives 400, and 7 or
        // more gives 1000.
        int[] prices = { 200, 300, 400, 500, 600, 700, 800, 1000 };
        if (continueCount < prices.Length - 1) {
            return prices[continueCount];
        } else {
            return prices[prices.Length - 1];
        }
    }

    /// <summary>
    /// Each step swaps the sprite, resizes it to native size and waits one real second, since
    /// timeScale is 0 while the popup is up. isFree is passed on to Game.continueGame after
    /// closing.
    /// </summary>
    private IEnumerator countDown(bool isFree) {
        _imgPanel.gameObject.SetActive(false);
        _imgCount.sprite = _sprThree;
        _imgCount.SetNativeSize();
        _imgCount.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(1.0f);
        _imgCount.sprite = _sprTwo;
        _imgCount.SetNativeSize();
        _imgCount.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(1.0f);
        _imgCount.sprite = _sprOne;
        _imgCount.SetNativeSize();
        _imgCount.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(1.0f);

        close();
        Game.Instance.continueGame(isFree);
    }

    private void showPurchasePopup() {
        _purchasePopup.SetActive(true);
    }

    public void closePurchasePopup() {
        SoundManager.PlaySound(_soundButton);
        _purchasePopup.SetActive(false);
    }

    public void showShopPopup()
    {
        SoundManager.PlaySound(_soundButton);
        UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 3);
    }
}
