/*
 * Yes/no dialog whose meaning is set by setExtraValue: go to main, retry, or one of three shortage
 * prompts that lead to the shop. btnYes branches on the stored type, while btnNo and the back key
 * just close the dialog. The two diamond-shortage types pause the game when set, and OnDisable
 * resumes it, so for those types the pause lasts until the popup is disabled. The navigation
 * coroutines show an interstitial ad, wait 0.4 real seconds, then reset game state and switch
 * screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChoicePopup : UIScreen {
    public enum POPUP_TYPE {
        GOTO_MAIN,RETRY, NOT_ENUF_DIAMOND, NOT_ENUF_DIAMOND_INGAME, NOT_ENUF_GOLD
    }

    [SerializeField] private Image _imgYes;
    [SerializeField] private Image _imgNo;
    [SerializeField] private Sprite _sprYesJa;
    [SerializeField] private Sprite _sprNoJa;
    [SerializeField] private Text _txtDescription;
    /// <summary>
    /// Defaults to GOTO_MAIN (value 0) until setExtraValue runs; it decides the text and also what
    /// btnYes and OnDisable do.
    /// </summary>
    private POPUP_TYPE _type;

    private void Awake ()
    {
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _imgYes.sprite = _sprYesJa;
            _imgYes.SetNativeSize();
            _imgNo.sprite = _sprNoJa;
            _imgNo.SetNativeSize();
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable() {
        // Resumes time only for the diamond types, which matches the pause set in setExtraValue;
        // the other types never change timeScale here.
        switch (_type) {
            case POPUP_TYPE.NOT_ENUF_DIAMOND:
            case POPUP_TYPE.NOT_ENUF_DIAMOND_INGAME:
                Time.timeScale = 1.0f;
                break;
            default:
                break;
        }
    }

    public override void setExtraValue(int extraValue) {
        // The int follows enum order: 0 GOTO_MAIN, 1 RETRY, 2 NOT_ENUF_DIAMOND, 3
        // NOT_ENUF_DIAMOND_INGAME, 4 NOT_ENUF_GOLD.
        _type = (POPUP_TYPE)extraValue;
        switch (_type)
        { 
            case POPUP_TYPE.GOTO_MAIN:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.GOHOME_BODY);
                break;
            case POPUP_TYPE.RETRY:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.RETRY_BODY);
                break;
            case POPUP_TYPE.NOT_ENUF_DIAMOND:
            case POPUP_TYPE.NOT_ENUF_DIAMOND_INGAME:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.SHOP_SHORTAGE);
                Time.timeScale = 0.0f;
                break;
            case POPUP_TYPE.NOT_ENUF_GOLD:
                _txtDescription.text = XmlLocalization.GetValue((int)XmlLocalization.ID.SHOP_SHORTAGE2);
                break;
            default:
                break;
        }
    }

    public override bool backkey() {
        btnNo();
        return true;
    }

    public void btnYes() {
        SoundManager.PlaySound(_soundButton);
        switch (_type)
        {
            case POPUP_TYPE.GOTO_MAIN:
                StartCoroutine(gotoMain());
                break;
            case POPUP_TYPE.RETRY:
                retry();
                break;
            case POPUP_TYPE.NOT_ENUF_DIAMOND:
                // Each shortage type closes this popup and opens the shop with its own extra
                // value: 0, 3 or 1 respectively.
                closeWithoutSound();
                UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 0, true);
                break;
            case POPUP_TYPE.NOT_ENUF_DIAMOND_INGAME:
                closeWithoutSound();
                UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 3, true);
                break;
            case POPUP_TYPE.NOT_ENUF_GOLD:
                closeWithoutSound();
                UIManager.Instance.showPopup(UIScreens.POPUP_SHOP, 1, true);
                break;
            default:
                break;
        }
    }

    public void btnNo() {
        close();
    }

    private IEnumerator gotoMain() {
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        // A real-time wait, so the delay still passes while timeScale is 0.
        yield return new WaitForSecondsRealtime(0.4f);
        Game.Instance.resetData();
        Game.Instance.mapTool.clearObstalce();
        Game.Instance.ballManager.reset();
        UIManager.Instance.closeAllPopup();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_MAIN);
    }
    public void retry() {
        SoundManager.PlaySound(_soundButton);
        // Chooses the retry path from the game mode; any mode other than STAGE and TWO_PLAYER
        // falls through to the challenge retry.
        if(GameManager.Instance.gameMode == GameManager.GameMode.STAGE) {
            StartCoroutine(retryStageWithAdmob());            
        } else if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER) {
            StartCoroutine(retryTwoPlayer());
        } else {
            StartCoroutine(retryChallenge());
        }
    }

    private IEnumerator retryStageWithAdmob() {
        // Stage retries show an interstitial only once gamePlayCount reaches 2, and then reset it.
        // For example, a count of 2 shows the ad and sets the count to 0, while a count of 1 skips
        // the ad; the 0.4-second wait runs either way.
        if(GameManager.Instance.gamePlayCount >= 2) {
            GameManager.Instance.gamePlayCount = 0;
            Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        }        
        yield return new WaitForSecondsRealtime(0.4f);
        UIManager.Instance.closeAllPopup();
        // Reloads the map for the current PlayerInfo.level, so the same stage is replayed.
        Game.Instance.mapTool.load(PlayerInfo.Instance.level);
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_BANNER);
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
    private IEnumerator retryChallenge() {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        yield return new WaitForSecondsRealtime(0.4f);
        // Sets up a fresh challenge the same way startChallenge in UIChallengePopup does: player
        // 1, reset data, level 1 and that level's challenge map.
        GameManager.Instance.gameMode = GameManager.GameMode.CHALLENGE;
        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.resetData();
        PlayerInfo.Instance.level = 1;
        Game.Instance.mapTool.load(GameManager.Instance.getChallengeIndex(PlayerInfo.Instance.level));
        UIManager.Instance.closeAllPopup();
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_BANNER);
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
    private IEnumerator retryTwoPlayer() {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        yield return new WaitForSecondsRealtime(0.4f);
        // Two-player retry rebuilds the board from scratch. It clears obstacles, turns off
        // infinity ball, gives each of the two players 3 balls, starts with player 1, applies the
        // PANEL theme and ground, and creates a new multi panel whose component is stored on Game.
        Game.Instance.resetData();
        Game.Instance.mapTool.clearObstalce();
        Game.Instance.ballManager.reset();
        Game.Instance.isInfinityBall = false;
        Game.Instance.ballManager.setBall(0, 3);
        Game.Instance.ballManager.setBall(1, 3);
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.mapTool.setTheme(GameManager.GameType.PANEL);
        Game.Instance.mapTool.setGround(GameManager.GameType.PANEL);
        GameObject multiPanel = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.MULTI_PANEL, new Vector3(0.0f, 1.0f, 13.0f), Vector3.zero, Vector3.one, Vector3.zero, 0, 0.0f, 0.0f);
        Game.Instance._multiPanel = multiPanel.GetComponent<MultiPanel>();
        UIManager.Instance.closeAllPopup();
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_MIDDLE);
        // Unlike the other retries, this path hides the banner instead of showing it.
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_BANNER);
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
}
