using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop with a diamond, a gold and a ball tab, one shown at a time. The diamond packs show the
/// prices the Java side reported.
/// </summary>
public class UIShopPopup : UIScreen
{
    public GameObject _tabDiamond;
    public GameObject _tabGold;
    public GameObject _tabBall;
    [SerializeField] private Text[] _prices;

    void OnEnable()
    {
        for (int i = 0; i < _prices.Length; i++)
        {
            _prices[i].text = GameManager.Instance.getInappPrice(i);
        }
    }

    /// <summary>
    /// 1 opens the gold tab, 2 the ball tab, anything else the diamond tab.
    /// </summary>
    public override void setExtraValue(int extraValue)
    {
        switch (extraValue)
        {
            case 1:
                showGoldTab();
                break;
            case 2:
                showBallTab();
                break;
            default:
                showDiamondTab();
                break;
        }
    }

    public void showDiamondTab()
    {
        showTab(_tabDiamond);
    }

    public void showGoldTab()
    {
        showTab(_tabGold);
    }

    public void showBallTab()
    {
        showTab(_tabBall);
    }

    private void showTab(GameObject tab)
    {
        _tabDiamond.SetActive(tab == _tabDiamond);
        _tabGold.SetActive(tab == _tabGold);
        _tabBall.SetActive(tab == _tabBall);
    }

    public void showNeedGoldPopup()
    {
        UIManager.Instance.showPopup(UIScreens.POPUP_CHOICE, (int)UIChoicePopup.POPUP_TYPE.NOT_ENUF_GOLD);
    }
}
