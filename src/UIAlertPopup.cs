/*
 * Simple alert whose message is chosen by an int passed to setExtraValue; the back key closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAlertPopup : UIScreen {
    public enum POPUP_TYPE {
        REQUIRE_GAMECENTER,
        REWARD_FAIL
    }

    [SerializeField] private Image _imgOk;
    [SerializeField] private Text _txtDescription;
    private POPUP_TYPE _type;

    private void OnEnable()
    {
    }

    public override void setExtraValue(int extraValue) {
        // The int follows enum order: 0 is REQUIRE_GAMECENTER and 1 is REWARD_FAIL, and any other
        // value leaves the previous text in place.
        _type = (POPUP_TYPE)extraValue;
        switch (_type) {
            case POPUP_TYPE.REQUIRE_GAMECENTER:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.ALERT_REQUIRE_GAMECENTER);
                break;
            case POPUP_TYPE.REWARD_FAIL:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.ALERT_REWARD_FAIL);
                break;
            default:
                break;
        }
    }

    public override bool backkey()
    {
        close();
        return true;
    }
}
