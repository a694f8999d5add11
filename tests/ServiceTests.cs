using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests : GameTest
{
    [Fact]
    public void GooglePanelSignsInFirstThenOpensAchievementsAndLeaderboards()
    {
        PlayerInfo.Instance.setClearGrade(1, 3);
        PlayerInfo.Instance.setClearGrade(2, 3);
        PlayerInfo.Instance.setClearGrade(3, 3);
        PlayerInfo.Instance.setClearGrade(4, 3);
        Boot();
        Host.JavaCalls.Clear();
        UIManager.Instance.showPopup("GooglePopup");
        var google = (GooglePopup)Player.Screen("GooglePopup");
        Host.Seconds(0.3f);
        var signButton = google.transform.Find("_imgSignin").GetComponent<Image>();
        Assert.Equal("_sprSignIn_en", signButton.sprite.name);

        google.showAchievement();
        Assert.Equal(31, Host.Sent((int)MESSAGE.SIGNIN).Single().args[1]);
        Assert.Empty(Host.Sent((int)MESSAGE.SHOW_ACHIEVEMENTS));
        Host.Frames(2);
        Assert.True(GameManager.Instance.isSignin);
        Assert.Equal("_sprSignOut_en", signButton.sprite.name);
        Assert.Single(Host.JavaCalls, c => c.method == "opened" && (int)c.args[0] == 31);
        Assert.Equal(4, Host.Sent((int)MESSAGE.LEADER_UPLOAD).Count());
        Assert.Single(Host.Sent((int)MESSAGE.ACHI_UNLOCK), c => (string)c.args[1] == "ACHIEVEMENT_STAR_10_ID");

        google.showLeaderboards();
        Assert.Single(Host.Sent((int)MESSAGE.SHOW_LEADERBOARDS));
        google.signIn();
        Host.Frames(2);
        Assert.False(GameManager.Instance.isSignin);
        Assert.Equal("_sprSignIn_en", signButton.sprite.name);

        google.multiplay();
        Assert.True(Player.IsOpen("MultiPopup"));
    }

    [Fact]
    public void CloudSaveUploadsChangesAndTakesANewerSaveFromTheCloud()
    {
        Boot();
        PlayerInfo.Instance.gold = 100;
        Assert.Empty(Host.Sent((int)MESSAGE.SAVE_SAVEDGAME));

        Host.SendMessage("Adapter", "receiveString", "29|{\"save_version\":500,\"gold\":999,\"owned_ball\":\"1|0|1\"}");
        Host.Frame();
        Assert.Equal(999, PlayerInfo.Instance.gold);
        Assert.True(PlayerInfo.Instance.isOwnedBall(2));
        Assert.Single(Host.Sent((int)MESSAGE.SAVE_SAVEDGAME));
        PlayerInfo.Instance.diamond += 5;
        Assert.Equal(2, Host.Sent((int)MESSAGE.SAVE_SAVEDGAME).Count());
        Assert.Contains("\"diamond\":185", (string)Host.Sent((int)MESSAGE.SAVE_SAVEDGAME).Last().args[1]);

        Host.SendMessage("Adapter", "receiveString", "29|{\"save_version\":3,\"gold\":1}");
        Host.Frame();
        Assert.Equal(999, PlayerInfo.Instance.gold);
    }

    [Fact]
    public void RewardVideoAndAttendancePayDiamonds()
    {
        Host.Locale = "ko_KR.UTF-8";
        PlayerInfo.Instance.isAgreeInfo = true;
        Boot();
        var reward = Object.FindObjectOfType<RewardAd>();
        var button = reward.transform.Find("_btnRewrad").GetComponent<Button>();
        Assert.False(button.interactable);
        Host.SendMessage("Adapter", "receive", "61");
        Host.Frame();
        UIManager.Instance.switchScreen("IngameScene");
        UIManager.Instance.switchScreen("MainScene");
        Assert.True(button.interactable);
        Assert.Equal("_sprReward" + (int)GameManager.Ads.KOREAN, reward.transform.Find("_imgReward").GetComponent<Image>().sprite.name);

        reward.onClick();
        Assert.Single(Host.Sent((int)MESSAGE.SHOW_ADMOB_REWARD));
        Assert.False(button.interactable);
        Host.SendMessage("Adapter", "receive", "60");
        Host.Frame();
        Assert.Equal(210, PlayerInfo.Instance.diamond);

        UIManager.Instance.showPopup("AttendancePopup");
        Assert.Equal(220, PlayerInfo.Instance.diamond);
    }

    [Theory]
    [InlineData("ja_JP.UTF-8", XmlLocalization.Language.ja)]
    [InlineData("xx_YY.UTF-8", XmlLocalization.Language.en)]
    public void LanguageComesFromTheJavaSideAndTextsFromTheTable(string locale, XmlLocalization.Language language)
    {
        Host.Locale = locale;
        Boot();
        Assert.Equal(language, XmlLocalization.Instance.m_GameLanguage);

        Assert.Equal("Version", Player.Label(Player.Screen("MainScene").gameObject, "Version"));
        UIManager.Instance.showPopup("AlertPopup", (int)UIAlertPopup.POPUP_TYPE.REQUIRE_GAMECENTER);
        Assert.Equal("Please sign in to Google Play Games first.", Player.Label(Player.Screen("AlertPopup").gameObject, "_txtDescription"));
        UIManager.Instance.showPopup("ChoicePopup", (int)UIChoicePopup.POPUP_TYPE.NOT_ENUF_DIAMOND);
        Assert.Equal("Not enough diamonds. Go to the shop?", Player.Label(Player.Screen("ChoicePopup").gameObject, "_txtDescription"));

        foreach (var report in new[] { "USER_CANCEL", "CONNECT_FAIL", "CONNECTED", "WAIT_RESPONSE" })
            Host.SendMessage("Adapter", "receiveString", "62|" + report);
        Host.Frame();
        Assert.Equal(new[] { "Sign-in was cancelled.", "Could not connect. Please try again.", "Connected.", "No response from the match server. Please try again." },
            Host.Sent((int)MESSAGE.TOAST).Select(c => (string)c.args[1]));
    }
}
