/*
 * Sets up a rewarded-ad button. On enable it is interactable only if GameManager reports an ad
 * ready, and its image is a per-language sprite picked from _sprReward through the Ads enum. A
 * click clears the ready flag, disables the button and sends the show-reward message to Adapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardAd : MonoBehaviour {

    [SerializeField]
    private Button _btnRewrad;
    [SerializeField]
    private Image _imgReward;
    [SerializeField]
    private Sprite[] _sprReward;

    void OnEnable() {
        _btnRewrad.interactable = GameManager.Instance.isRewardAdReady;

        // The enum value cast to int is used as the array index, so _sprReward must be ordered
        // like GameManager.Ads and hold an entry for every value used. Any language code not
        // listed falls through to the ENGLISH sprite.
        if (GameManager.Instance.myLanguage.CompareTo("ko") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.KOREAN];
        } else if (GameManager.Instance.myLanguage.CompareTo("ja") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.JAPANESE];
        } else if (GameManager.Instance.myLanguage.CompareTo("zhs") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.CHINA_CN];
        } else if (GameManager.Instance.myLanguage.CompareTo("zht") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.CHINA_TW];
        } else if (GameManager.Instance.myLanguage.CompareTo("de") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.GERMANY];
        } else if (GameManager.Instance.myLanguage.CompareTo("it") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.ITALIAN];
        } else if (GameManager.Instance.myLanguage.CompareTo("es") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.SPANISH];
        } else if (GameManager.Instance.myLanguage.CompareTo("fr") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.FRENCH];
        } else if (GameManager.Instance.myLanguage.CompareTo("id") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.INDONESIA];
        } else if (GameManager.Instance.myLanguage.CompareTo("pt") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.PORTUGUESE];
        } else if (GameManager.Instance.myLanguage.CompareTo("vi") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.VIETNAM];
        } else if (GameManager.Instance.myLanguage.CompareTo("tr") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.TURKISH];
        } else if (GameManager.Instance.myLanguage.CompareTo("th") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.THAI];
        } else if (GameManager.Instance.myLanguage.CompareTo("ru") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.RUSSIAN];
        } else if (GameManager.Instance.myLanguage.CompareTo("hi") == 0) {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.HINDI];
        } else {
            _imgReward.sprite = _sprReward[(int)GameManager.Ads.ENGLISH];
        }
    }

    public void onClick() {
        // The shared flag is cleared first, so this button and any other reading it stay disabled
        // on re-enable until GameManager sets it again.
        GameManager.Instance.isRewardAdReady = false;
        _btnRewrad.interactable = false;
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_REWARD);
    }
}
