/*
 * Checks where boot leads: the scene chosen by the host locale, and whether a consent or agreement
 * given once is kept after the host is reset and rebooted. Host.Reset followed by Scenes.Register
 * stands for a fresh launch. PlayerInfo values saved before the reset survive it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Theory]
    [InlineData("en_US.UTF-8", "GameScene")]
    [InlineData("de_DE.UTF-8", "GdprScene")]
    [InlineData("ko_KR.UTF-8", "AgreeScene")]
    [InlineData("C.UTF-8", "GdprScene")]
    public void BootGoesToTheSceneForTheLocale(string locale, string scene)
    {
        // Gold is set before the reset to show that saved data outlives a restart. Each boot sends
        // INAPP_INIT once.
        Host.Locale = locale;
        PlayerInfo.Instance.gold = 777;
        Host.Reset();
        Scenes.Register();

        Boot();

        Assert.Equal(scene, Host.CurrentScene);
        Assert.Equal(777, PlayerInfo.Instance.gold);
        Assert.Single(Host.Sent((int)MESSAGE.INAPP_INIT));
    }

    [Fact]
    public void ConsentGivenOnceIsKept()
    {
        Host.Locale = "fr_FR.UTF-8";
        Boot();
        Assert.Equal("GdprScene", Host.CurrentScene);
        // Agreeing moves to GameScene, and after a restart the GDPR scene is skipped.
        Object.FindObjectOfType<GdprScene>().setAgree();
        Host.Frame();
        Assert.Equal("GameScene", Host.CurrentScene);

        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal("GameScene", Host.CurrentScene);
    }

    [Fact]
    public void KoreanAgreementQuitsOnBackAndIsKeptOnceGiven()
    {
        Host.Locale = "ko_KR.UTF-8";
        Boot();
        Assert.Equal("AgreeScene", Host.CurrentScene);
        // Escape on the Korean agreement scene requests quit instead of going on to the game.
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);

        Host.Reset();
        Scenes.Register();
        Boot();
        Object.FindObjectOfType<AgreeScene>().setAgree();
        Host.Frame();
        Assert.Equal("GameScene", Host.CurrentScene);

        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal("GameScene", Host.CurrentScene);
    }
}
