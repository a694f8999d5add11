/*
 * Covers three start and exit paths. The consent screen is shown for an Italian locale: its detail
 * button records a Java call, and both disagree and back request quitting. The quit popup opens on
 * back from the main screen, with the middle ad shown and hidden alongside it. The promotion
 * screen appears on later starts when a "more" folder holds bg.png and packages.txt.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ConsentAndQuitTests : GameTest
{
    [Fact]
    public void ConsentScreenOpensThePolicyAndQuitsOnDisagreeOrBack()
    {
        Host.Locale = "it_IT.UTF-8";
        Boot();
        var consent = Object.FindObjectOfType<GdprScene>();
        consent.viewDetail();
        Assert.Single(Host.JavaCalls, c => c.method == "openGdprDetail");
        consent.setDisagree();
        Assert.True(Application.quitRequested);

        // Cleared so the next assertion shows that the back key alone requests quitting, while the
        // scene stays on the consent screen.
        Application.quitRequested = false;
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);
        Assert.Equal("GdprScene", Host.CurrentScene);
    }

    [Fact]
    public void BackKeyOnTheMainScreenAsksToQuitWithTheMiddleAd()
    {
        Boot();
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        var quit = (QuitPopup)Player.Screen("QuitPopup");
        Assert.True(quit.gameObject.activeSelf);
        Assert.Single(Host.Sent((int)MESSAGE.SHOW_ADMOB_MIDDLE));

        quit.moregames();
        Assert.Single(Host.Sent((int)MESSAGE.MOREGAMES_DEV));
        // No promotion files exist in this test, so the more-games button only sends its message
        // and the scene stays.
        Assert.Equal("GameScene", Host.CurrentScene);
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(quit.gameObject.activeSelf);
        Assert.Single(Host.Sent((int)MESSAGE.HIDE_ADMOB_MIDDLE));

        // A third back opens the popup again so that quit can be pressed.
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        quit.quit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LaterStartsAndTheQuitPopupOpenThePromotionWhenItsFilesAreThere()
    {
        Boot();
        Assert.Equal("GameScene", Host.CurrentScene);
        string folder = Directory.CreateDirectory(Path.Combine(dataDir, "more")).FullName;
        File.WriteAllBytes(Path.Combine(folder, "bg.png"), new byte[0]);
        // The blank second line becomes Game2's empty packageInfo, and the third line is what
        // Game1 sends.
        File.WriteAllLines(Path.Combine(folder, "packages.txt"), new[] { "com.example.first", "", "com.example.third" });

        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.Equal("MoreScene", Host.CurrentScene);
        var buttons = Object.FindObjectsOfType<MoreButton>();
        // The second button of the first row shows icon 2.
        buttons.First(b => b.name == "Game1").OnClick();
        Assert.Equal("com.example.third", Host.Sent((int)MESSAGE.MOREGAMES_GAME).Single().args[1]);
        Assert.Equal("", buttons.First(b => b.name == "Game2").packageInfo);
        buttons.First(b => b.name == "More").OnClick();
        Assert.Single(Host.Sent((int)MESSAGE.MOREGAMES_DEV));
        buttons.First(b => b.name == "Start").OnClick();
        Host.Frame();
        Assert.Equal("GameScene", Host.CurrentScene);

        Host.Seconds(0.2f);
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        ((QuitPopup)Player.Screen("QuitPopup")).moregames();
        Host.Frame();
        Assert.Equal("MoreScene", Host.CurrentScene);
        Host.TapKey(KeyCode.Escape);
        // Back on the promotion screen needs two frames before the game scene is current again.
        Host.Frames(2);
        Assert.Equal("GameScene", Host.CurrentScene);
    }
}
