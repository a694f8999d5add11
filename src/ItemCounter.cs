/*
 * Runs an in-game item button for fireball or freeze. It shows whether the next use is free, comes
 * from owned stock or costs _price diamonds, and a click spends from those sources in that order.
 * Update sets the button's interactable state from the game each frame. The display is rebuilt on
 * enable, after each click and whenever diamonds change through the PlayerInfo delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCounter : MonoBehaviour {

    private enum ItemType { ITEM_FIREBALL, ITEM_FREEZE };

    [SerializeField]
    private ItemType _type;
    [SerializeField]
    private Button _btnItem;
    [SerializeField]
    private int _price;

    [SerializeField]
    private Text _txtCount;
    [SerializeField]
    private Text _txtPrice;
    [SerializeField]
    private Image _iconDia;
    [SerializeField]
    private Image _iconFree;
    [SerializeField]
    private Sprite _sprFreeJa;

    /// <summary>
    /// Japanese gets its own "free" sprite, resized to the sprite's native size.
    /// </summary>
    void Awake() {
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _iconFree.sprite = _sprFreeJa;
            _iconFree.SetNativeSize();
        }
    }

    void OnEnable() {
        refreshCount();
        // The delegate binds the refreshCount(int) overload, which ignores the amount and redraws
        // from PlayerInfo.
        PlayerInfo.Instance.diamondDelegate += refreshCount;
    }

    void OnDisable() {
        PlayerInfo.Instance.diamondDelegate -= refreshCount;
    }

    void Update() {
        switch (_type) {
            case ItemType.ITEM_FIREBALL:
                // Fireball is blocked while already active, or when the current side has no balls
                // left and a shot is in flight. Side 0 is used on the player's turn and side 1
                // otherwise.
                if (Game.Instance.isFireball) {
                    _btnItem.interactable = false;
                } else {
                    if (Game.Instance.ballManager.getLeftBall(Game.Instance.isMyTurn ? 0 : 1) == 0 && Game.Instance.ballManager.isShootingBall()) {
                        _btnItem.interactable = false;
                    } else {
                        _btnItem.interactable = true;
                    }
                }
                break;
            case ItemType.ITEM_FREEZE:
                // Freeze is blocked only while it is already active.
                if (Game.Instance.isFreeze) {
                    _btnItem.interactable = false;
                } else {
                    _btnItem.interactable = true;
                }
                break;
        }
    }

    private void refreshCount() {
        int count = 0;
        int countFree = 0;
        int diamond = PlayerInfo.Instance.diamond;
        switch (_type) {
            case ItemType.ITEM_FIREBALL:
            // default shares the fireball branch, so any other type value acts as fireball.
            default:
                count = PlayerInfo.Instance.itemFireball;
                countFree = PlayerInfo.Instance.itemFireballFree;
                break;
            case ItemType.ITEM_FREEZE:
                count = PlayerInfo.Instance.itemFreeze;
                countFree = PlayerInfo.Instance.itemFreezeFree;
                break;
        }

        bool isFreeItem = countFree > 0;
        bool isDiamondUse = count > 0;
        bool isDiamondEnough = diamond >= _price;

        // Exactly one display shows: the free icon when free uses remain, otherwise the count when
        // owned stock remains, otherwise the price with the diamond icon.
        _txtCount.gameObject.SetActive(!isFreeItem && isDiamondUse);
        _txtPrice.gameObject.SetActive(!isFreeItem && !isDiamondUse);
        _iconDia.gameObject.SetActive(!isFreeItem && !isDiamondUse);
        _iconFree.gameObject.SetActive(isFreeItem);

        if (isFreeItem) {

        } else if (isDiamondUse) {
            // <B> is rich-text bold markup in Unity UI Text.
            _txtCount.text = string.Format("<B>x {0}</B>", count);
        } else {
            _txtPrice.text = string.Format("<B>{0}</B>", _price);

            // Forces a canvas update so preferredWidth reflects the new price text before it is
            // measured.
            Canvas.ForceUpdateCanvases();
            var diffX = 0.0f;
            var totalWidth = _txtPrice.preferredWidth;
            totalWidth += _iconDia.preferredWidth;
            // Both x positions are set to the icon width minus half the combined width. Text 60
            // wide plus icon 40 wide gives a total of 100 and x = 40 - 50 = -10.
            var gapWidth = _iconDia.preferredWidth - totalWidth * 0.5f;

            var v = _iconDia.rectTransform.anchoredPosition;
            v.x = gapWidth + diffX;
            _iconDia.rectTransform.anchoredPosition = v;

            v = _txtPrice.rectTransform.anchoredPosition;
            v.x = gapWidth + diffX;
            _txtPrice.rectTransform.anchoredPosition = v;
        }
    }

    public void onClick() {
        int count = 0;
        int countFree = 0;
        int diamond = PlayerInfo.Instance.diamond;
        switch (_type) {
            case ItemType.ITEM_FIREBALL:
            default:
                count = PlayerInfo.Instance.itemFireball;
                countFree = PlayerInfo.Instance.itemFireballFree;
                break;
            case ItemType.ITEM_FREEZE:
                count = PlayerInfo.Instance.itemFreeze;
                countFree = PlayerInfo.Instance.itemFreezeFree;
                break;
        }

        bool isFreeItem = countFree > 0;
        bool isDiamondUse = count > 0;
        bool isDiamondEnough = diamond >= _price;

        // Free uses are spent first, then owned stock, then diamonds. Only when none apply is the
        // not-enough-diamond popup shown, with a separate popup type in two-player mode.
        if (isFreeItem) {
            switch (_type) {
                case ItemType.ITEM_FIREBALL:
                default:
                    Game.Instance.itemFireball();
                    PlayerInfo.Instance.itemFireballFree--;
                    break;
                case ItemType.ITEM_FREEZE:
                    Game.Instance.itemFreeze();
                    PlayerInfo.Instance.itemFreezeFree--;
                    break;
            }
        } else if (isDiamondUse) {
            switch (_type) {
                case ItemType.ITEM_FIREBALL:
                default:
                    Game.Instance.itemFireball();
                    PlayerInfo.Instance.itemFireball--;
                    break;
                case ItemType.ITEM_FREEZE:
                    Game.Instance.itemFreeze();
                    PlayerInfo.Instance.itemFreeze--;
                    break;
            }
        } else if (isDiamondEnough) {
            switch (_type) {
                case ItemType.ITEM_FIREBALL:
                default:
                    // The live balance is checked again right before deducting, so diamonds never
                    // go below zero here.
                    if (PlayerInfo.Instance.diamond >= _price) {
                        PlayerInfo.Instance.diamond -= _price;
                        Game.Instance.itemFireball();
                    }
                    break;
                case ItemType.ITEM_FREEZE:
                    if (PlayerInfo.Instance.diamond >= _price) {
                        PlayerInfo.Instance.diamond -= _price;
                        Game.Instance.itemFreeze();
                    }
                    break;
            }
        } else {
            if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER) {
                UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.NOT_ENUF_DIAMOND, true);
            } else {
                UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.NOT_ENUF_DIAMOND_INGAME, true);
            }
        }

        // Redraws so the display matches the counts that were just changed.
        refreshCount();
    }

    /// <summary>
    /// Has the signature diamondDelegate needs; the amount is ignored because refreshCount reads
    /// PlayerInfo directly.
    /// </summary>
    private void refreshCount(int diamond) {
        refreshCount();
    }
}
