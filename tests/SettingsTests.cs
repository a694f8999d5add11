/*
 * Drives the settings popup through its public handlers and checks what each one changes: the
 * sound flags and the mute state of the sound manager's AudioSource, the labels and buttons that
 * are shown, the requests sent to the host, the reward-code answers and the slide and drag
 * gestures. OpenSettings is the shared entry point, and every test boots first so that PlayerInfo,
 * UIManager and SoundManager instances exist. Some tests reset the host and boot again to prove
 * that a value was saved and not just held in memory.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class SettingsTests : GameTest
{
    SettingPopup OpenSettings()
    {
        // The 0.3 second wait lets the slide-in finish; the drag test shows the panel is still
        // moving two frames after showPopup.
        UIManager.Instance.showPopup("SettingPopup");
        Host.Seconds(0.3f);
        return (SettingPopup)Player.Screen("SettingPopup");
    }

    /// <summary>
    /// Each played clip is appended to Speaker.played, so comparing its count before and after a
    /// tap shows whether a click sound was played.
    /// </summary>
    static AudioSource Speaker { get { return SoundManager.Instance.GetComponent<AudioSource>(); } }

    static bool Shown(Component owner, string field)
    {
        // Find returns null for an unknown child name, so a misspelt field fails the test with a
        // null reference rather than a false assertion.
        return owner.transform.Find(field).gameObject.activeSelf;
    }

    [Fact]
    public void SoundSwitchesChangeTheSoundAndAreSaved()
    {
        Boot();
        var settings = OpenSettings();
        settings.setBgm();
        Assert.False(PlayerInfo.Instance.isBgm);
        Assert.True(Speaker.mute);

        // Turning effects off is checked by the click sound and not by mute: showShare adds
        // nothing to played while effects are off.
        int played = Speaker.played.Count;
        settings.setEffect();
        Assert.False(PlayerInfo.Instance.isEffect);
        settings.showShare();
        Assert.Equal(played, Speaker.played.Count);
        settings.setEffect();
        // Still muted after effects come back on, because the music switch is still off.
        Assert.True(Speaker.mute);
        settings.showShare();
        // Two new entries: one from turning effects on and one from the share button.
        Assert.Equal(played + 2, Speaker.played.Count);
        settings.setEffect();

        // After the reset and reboot, both flags must come back off and the speaker must start
        // muted; switching the music on then unmutes it.
        Host.Reset();
        Scenes.Register();
        Boot();
        Assert.False(PlayerInfo.Instance.isBgm);
        Assert.False(PlayerInfo.Instance.isEffect);
        Assert.True(Speaker.mute);
        OpenSettings().setBgm();
        Assert.False(Speaker.mute);
    }

    [Fact]
    public void PanelShowsTheIdAndVersionAndSendsItsRequests()
    {
        Boot();
        var settings = OpenSettings();
        // The id is 12 characters long and is shown unchanged in _txtUuid.
        Assert.Equal(12, PlayerInfo.Instance.userUUID.Length);
        Assert.Equal(PlayerInfo.Instance.userUUID, Player.Label(settings.gameObject, "_txtUuid"));
        Assert.Equal(Application.version, Player.Label(settings.gameObject, "_txtVersion"));
        Assert.False(Shown(settings, "_btnGdpr"));
        Assert.True(Shown(settings, "_btnFacebook"));
        Assert.False(Shown(settings, "_btnYoutube"));

        // showReview sends MOREGAMES_GAME with the app's package name as its second argument, and
        // each other button sends its own message exactly once.
        settings.showReview();
        settings.showHelp();
        settings.showShare();
        settings.showYoutube();
        settings.showFacebook();
        Assert.Equal("com.velrovo.throwball", Host.Sent((int)MESSAGE.MOREGAMES_GAME).Single().args[1]);
        foreach (var m in new[] { MESSAGE.ZENDESK, MESSAGE.SHARE, MESSAGE.SHOW_YOUTUBE, MESSAGE.SHOW_FACEBOOK })
            Assert.Single(Host.Sent((int)m));

        settings.backkey();
        Host.Seconds(0.3f);
        Assert.False(settings.gameObject.activeSelf);
        settings = OpenSettings();
        // Facebook and YouTube swap on each opening: Facebook shows the first time and YouTube the
        // second.
        Assert.False(Shown(settings, "_btnFacebook"));
        Assert.True(Shown(settings, "_btnYoutube"));
    }

    [Fact]
    public void ConsentButtonShowsWhereConsentApplies()
    {
        // A German locale is one where consent applies, so once the GDPR scene is agreed to, the
        // settings panel offers _btnGdpr, and that button opens GdprPopup.
        Host.Locale = "de_DE.UTF-8";
        Boot();
        Object.FindObjectOfType<GdprScene>().setAgree();
        Host.Seconds(0.2f);
        var settings = OpenSettings();
        Assert.True(Shown(settings, "_btnGdpr"));
        settings.showGdpr();
        Assert.True(Player.IsOpen("GdprPopup"));
    }

    [Fact]
    public void RewardCodeAnswerPaysThroughTheRewardPopupOrShowsTheFailure()
    {
        Boot();
        var settings = OpenSettings();
        settings.getReward();
        // The request carries the player's id as its second argument, and the answer comes back
        // later through the Adapter's receiveInt.
        Assert.Equal(PlayerInfo.Instance.userUUID, Host.Sent((int)MESSAGE.REWARD).Single().args[1]);

        // An answer of 50 adds 50 diamonds, which gives 230 here. It also shows the RewardPopup
        // child and sets PlayerInfo.reward back to -1, so the same reward can't be paid twice.
        Host.SendMessage("Adapter", "receiveInt", "39|50");
        Host.Frames(2);
        Assert.Equal(230, PlayerInfo.Instance.diamond);
        Assert.True(Shown(settings, "RewardPopup"));
        Assert.Equal(-1, PlayerInfo.Instance.reward);
        // The back key closes only the nested reward popup; the settings panel stays open.
        settings.backkey();
        Assert.False(Shown(settings, "RewardPopup"));
        Assert.True(settings.gameObject.activeSelf);

        // An answer of 0 opens the failure alert and leaves the diamonds at 230.
        Host.SendMessage("Adapter", "receiveInt", "39|0");
        Host.Frames(2);
        Assert.True(Player.IsOpen("AlertPopup"));
        Assert.Equal("This reward code is not valid or was already used.", Player.Label(Player.Screen("AlertPopup").gameObject, "_txtDescription"));
        Assert.Equal(230, PlayerInfo.Instance.diamond);
    }

    [Fact]
    public void PanelSlidesInAndClosesOnADragOfAHundredPixels()
    {
        Boot();
        UIManager.Instance.showPopup("SettingPopup");
        var settings = (SettingPopup)Player.Screen("SettingPopup");
        var panel = (RectTransform)settings.transform.Find("_panel");
        Host.Frames(2);
        // Two frames after opening, the panel is still right of its resting place; 0.3 seconds
        // later it is at x = 0.
        Assert.True(panel.anchoredPosition.x > 0);
        Host.Seconds(0.3f);
        Assert.Equal(0f, panel.anchoredPosition.x);

        // The close check uses the distance from the press point: dragging to x = 350 (50 pixels)
        // keeps the panel open, and dragging to x = 400 (100 pixels) closes it.
        settings.OnPointerDown(new PointerEventData { position = new Vector2(300, 500) });
        settings.OnDrag(new PointerEventData { position = new Vector2(350, 500) });
        Host.Seconds(0.3f);
        Assert.True(settings.gameObject.activeSelf);
        settings.OnDrag(new PointerEventData { position = new Vector2(400, 500) });
        Host.Seconds(0.3f);
        Assert.False(settings.gameObject.activeSelf);

        // OpenSettings reuses the same popup object, so the earlier reference can check that
        // Escape closes it.
        OpenSettings();
        Host.TapKey(KeyCode.Escape);
        Host.Seconds(0.3f);
        Assert.False(settings.gameObject.activeSelf);
    }
}
