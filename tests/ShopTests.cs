/*
 * Checks the shop popup: the currency counters open it on their own tab, horizontal drags move
 * between tabs, ball skins are bought with gold and then equipped, prices come from the host's
 * string answer, and a purchase answer adds diamonds. The helpers find objects by name, and Drag
 * presses, moves and releases the simulated mouse over three frames so that the popup's swipe
 * handling sees a full gesture.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    UIShopPopup shop { get { return (UIShopPopup)Player.Screen("ShopPopup"); } }

    static CurrencyCounter Counter(string name)
    {
        // Counters are told apart only by object name ("Gold", "Diamond"); First throws if none
        // matches.
        return Object.FindObjectsOfType<CurrencyCounter>().First(c => c.name == name);
    }

    static Image Mark(int ball, string field)
    {
        // Passing true to GetComponentsInChildren includes inactive images, so hidden marks are
        // still found and their enabled flag can be checked.
        return Player.Screen("ShopPopup").GetComponentsInChildren<ShopBallSelectButton>().First(b => b.name == "BallButton" + ball)
            .GetComponentsInChildren<Image>(true).First(i => i.name == field);
    }

    void Drag(float dx, float dy)
    {
        Host.Mouse(true, 400, 600);
        Host.Frame();
        Host.Mouse(true, 400 + dx, 600 + dy);
        Host.Frame();
        Host.Mouse(false, 400 + dx, 600 + dy);
        Host.Frame();
    }

    [Fact]
    public void CountersOpenTheShopOnTheirTabAndSwipesChangeTabs()
    {
        Boot();
        Counter("Gold").onClick();
        Assert.True(shop.gameObject.activeSelf);
        Assert.True(shop._tabGold.activeSelf);
        Assert.False(shop._tabDiamond.activeSelf);
        Counter("Diamond").onClick();
        Assert.True(shop._tabDiamond.activeSelf);
        // The second argument of showPopup picks the tab; 2 opens the ball tab.
        UIManager.Instance.showPopup("ShopPopup", 2);
        Assert.True(shop._tabBall.activeSelf);

        // A mostly vertical drag leaves the tab unchanged. Each 200-pixel swipe right moves ball →
        // gold → diamond, and a swipe left moves back. A 10-pixel vertical drift on a left swipe
        // still counts.
        Drag(0, 200);
        Assert.True(shop._tabBall.activeSelf);
        Drag(200, 0);
        Assert.True(shop._tabGold.activeSelf);
        Drag(200, 0);
        Assert.True(shop._tabDiamond.activeSelf);
        Drag(-200, 0);
        Assert.True(shop._tabGold.activeSelf);
        Drag(-200, 10);
        Assert.True(shop._tabBall.activeSelf);
    }

    [Fact]
    public void BallSkinIsBoughtForGoldThenEquipped()
    {
        Boot();
        UIManager.Instance.showPopup("ShopPopup", 2);
        var skin = shop.GetComponentsInChildren<ShopBallSelectButton>().First(b => b.name == "BallButton1");
        Assert.True(Mark(0, "_imgUse").enabled);
        Assert.False(Mark(1, "_imgSelect").enabled);

        // Without enough gold, tapping an unowned skin buys nothing and asks through ChoicePopup;
        // answering yes moves the shop to the gold tab.
        skin.onClick();
        Assert.False(PlayerInfo.Instance.isOwnedBall(1));
        var choice = (UIChoicePopup)Player.Screen("ChoicePopup");
        Assert.True(choice.gameObject.activeSelf);
        choice.btnYes();
        Assert.True(shop._tabGold.activeSelf);

        // The gold counter reads the value straight away, so setting gold updates _txtCount
        // without a frame.
        PlayerInfo.Instance.gold = 40000;
        Assert.Equal("40000", Player.Label(Counter("Gold").gameObject, "_txtCount"));
        shop.showBallTab();
        // This skin costs 30000: 40000 drops to 10000. The first tap buys and selects the ball,
        // and the second tap equips it.
        skin.onClick();
        Assert.True(PlayerInfo.Instance.isOwnedBall(1));
        Assert.Equal(10000, PlayerInfo.Instance.gold);
        Assert.Equal("10000", Player.Label(Counter("Gold").gameObject, "_txtCount"));
        Assert.True(Mark(1, "_imgSelect").enabled);

        skin.onClick();
        Assert.Equal(1, PlayerInfo.Instance.equipBall);
        Assert.True(Mark(1, "_imgUse").enabled);
        // Equipping moves _imgUse from ball 0 to ball 1, and ball 0 goes back to showing
        // _imgSelect.
        Assert.False(Mark(0, "_imgUse").enabled);
        Assert.True(Mark(0, "_imgSelect").enabled);
    }

    [Fact]
    public void PricesComeFromTheJavaSideAndPurchasesAddDiamonds()
    {
        Boot();
        UIManager.Instance.showPopup("ShopPopup");
        // Before any price answer arrives, each price label shows "BUY".
        Assert.Equal("BUY", Player.Label(shop.gameObject, "_prices0"));
        shop.close();
        // The answer lists one price per label in order, and labels are only read when the shop
        // opens, so the shop is closed and reopened to see them.
        Host.SendMessage("Adapter", "receiveString", "48|$1|$2|$3|$4|$5|$6");
        Host.Frame();
        UIManager.Instance.showPopup("ShopPopup");
        Assert.Equal("$1", Player.Label(shop.gameObject, "_prices0"));
        Assert.Equal("$6", Player.Label(shop.gameObject, "_prices5"));
        shop.close();
        // A shorter list puts "BUY" back on the labels it leaves out, so stale prices are not
        // kept.
        Host.SendMessage("Adapter", "receiveString", "48|$1|$2");
        Host.Frame();
        UIManager.Instance.showPopup("ShopPopup");
        Assert.Equal("BUY", Player.Label(shop.gameObject, "_prices3"));

        // After boot the balance settles at 180 diamonds. A purchase answer of 2 adds 1100, giving
        // 1280, and the diamond counter shows it.
        Host.Seconds(1f);
        Assert.Equal(180, PlayerInfo.Instance.diamond);
        Host.SendMessage("Adapter", "receiveInt", "49|2");
        Host.Frame();
        Assert.Equal(1280, PlayerInfo.Instance.diamond);
        Assert.Equal("1280", Player.Label(Counter("Diamond").gameObject, "_txtCount"));
    }
}
