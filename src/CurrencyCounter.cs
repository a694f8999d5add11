/*
 * Shows the player's gold or diamond count and keeps it current by subscribing to the matching
 * PlayerInfo delegate while enabled. Clicking opens the shop on the tab for that currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyCounter : MonoBehaviour {
    public enum CurrencyType { GOLD, DIAMOND };

    [SerializeField]
    private CurrencyType _type;

    [SerializeField]
    private Text _txtCount;

    /// <summary>
    /// Subscribes, then writes the current value at once, so the text is right before any change
    /// arrives.
    /// </summary>
    private void OnEnable() {
        switch (_type) {
            case CurrencyType.DIAMOND:
                PlayerInfo.Instance.diamondDelegate += refreshCount;
                refreshCount(PlayerInfo.Instance.diamond);
                break;
            case CurrencyType.GOLD:
                PlayerInfo.Instance.goldDelegate += refreshCount;
                refreshCount(PlayerInfo.Instance.gold);
                break;
        }
    }

    /// <summary>
    /// Removes the same handler OnEnable added, so a disabled counter is no longer called by
    /// PlayerInfo.
    /// </summary>
    private void OnDisable() {
        switch (_type) {
            case CurrencyType.DIAMOND:
                PlayerInfo.Instance.diamondDelegate -= refreshCount;
                break;
            case CurrencyType.GOLD:
                PlayerInfo.Instance.goldDelegate -= refreshCount;
                break;
        }
    }

    private void refreshCount(int count) {
        _txtCount.text = string.Format("{0}", count);
    }

    /// <summary>
    /// Diamonds open the shop with argument 0 and gold with argument 1.
    /// </summary>
    public void onClick() {
        switch (_type) {
            case CurrencyType.DIAMOND:
                UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 0, true);
                break;
            case CurrencyType.GOLD:
                UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 1, true);
                break;
        }
    }
}
