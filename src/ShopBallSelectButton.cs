/*
 * Handles one ball slot in the shop. It shows equipped or owned state from PlayerInfo and
 * refreshes whenever the ball-change delegate fires. A click equips an owned ball, buys an unowned
 * one for 30000 gold, or opens the need-gold popup when gold is short.
 */
using UnityEngine;

public class ShopBallSelectButton : MonoBehaviour {
    private const int BALL_PRICE = 30000;

    [SerializeField]
    private UnityEngine.UI.Image _imgUse;
    [SerializeField]
    private UnityEngine.UI.Image _imgSelect;
    [SerializeField]
    private int _index;
    [SerializeField]
    private UIShopPopup _shop;

    [SerializeField]
    private AudioClip _soundButton;

    enum BallState { NONE, OWNED, EQUIP};
    private BallState _state;

    void OnEnable() {
        PlayerInfo.Instance.ballChange += setButton;

        var equipBallIndex = PlayerInfo.Instance.equipBall;
        setButton(equipBallIndex);
    }

    void OnDisable() {
        PlayerInfo.Instance.ballChange -= setButton;
    }

    private void setButton(int equipBallIndex) {
        bool isOwnedBall = PlayerInfo.Instance.isOwnedBall(_index);
        // Equipped takes priority over owned. Only OWNED shows the select image and only EQUIP
        // shows the use image, so an unowned ball shows neither.
        if (_index == equipBallIndex) {
            _state = BallState.EQUIP;
        } else if (isOwnedBall) {
            _state = BallState.OWNED;
        } else {
            _state = BallState.NONE;
        }

        _imgSelect.enabled = _state == BallState.OWNED;
        _imgUse.enabled = _state == BallState.EQUIP;
    }

    public void onClick() {
        SoundManager.PlaySound(_soundButton, 1.0f);
        switch (_state) {
            case BallState.EQUIP:
            default:

                break;
            case BallState.OWNED:
                PlayerInfo.Instance.equipBall = _index;
                break;
            case BallState.NONE:
                // A purchase goes through only when gold covers BALL_PRICE; it then marks the ball
                // owned and deducts the price.
                if (PlayerInfo.Instance.gold < BALL_PRICE) {
                    _shop.showNeedGoldPopup();
                } else {
                    PlayerInfo.Instance.setOwnedBall(_index);
                    PlayerInfo.Instance.gold -= BALL_PRICE;
                }
                break;
        }
    }
}
