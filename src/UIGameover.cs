/*
 * Drives the end-of-game screen. On enable it shows one result panel, chosen by GameManager's game
 * mode and the sign of Game.isWin. Its button handlers lead back to the main screen, into a
 * replay, or on to the next stage. Each of these paths plays the button sound and starts a
 * coroutine that sends ad messages through Adapter and waits 0.4 seconds of real time. It then
 * resets or loads Game state before switching UIManager to the main or in-game screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGameover : UIScreen
{
#pragma warning disable 0649
    [SerializeField]
    private GameObject _btnShare;
    [SerializeField]
    private GameObject _stageClear;
    [SerializeField]
    private GameObject _stageFail;
    [SerializeField]
    private GameObject _challenge;
    [SerializeField]
    private GameObject _multi;
    [SerializeField]
    private GameObject _twoPlayer;
    [SerializeField]
    private GameObject _reviewPopup;

    [SerializeField]
    private Image _imgYes;
    [SerializeField]
    private Image _imgNo;
    [SerializeField]
    private Sprite _sprYes;
    [SerializeField]
    private Sprite _sprNo;
#pragma warning restore 0649

    void Awake()
    {
        // Awake runs once per object, so when myLanguage is "ja" the yes/no sprites are swapped
        // only on first activation. SetNativeSize resizes each Image to fit its new sprite.
        if (GameManager.Instance.myLanguage.Equals("ja"))
        {
            _imgYes.sprite = _sprYes;
            _imgYes.SetNativeSize();
            _imgNo.sprite = _sprNo;
            _imgNo.SetNativeSize();
        }
    }
    
    void OnEnable()
    {
        // Panels are recomputed from the current mode each time the screen is enabled. Stage mode
        // splits on the sign of isWin: positive shows the clear panel, negative shows the fail
        // panel, and zero shows neither.
        _btnShare.SetActive(GameManager.Instance.gameMode != GameManager.GameMode.MULTI);
        _stageClear.SetActive(GameManager.Instance.gameMode == GameManager.GameMode.STAGE &&
                              Game.Instance.isWin > 0);
        _stageFail.SetActive(GameManager.Instance.gameMode == GameManager.GameMode.STAGE &&
                             Game.Instance.isWin < 0);
        _challenge.SetActive(GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE);
        _multi.SetActive(GameManager.Instance.gameMode == GameManager.GameMode.MULTI);
        _twoPlayer.SetActive(GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER);
    }

    /// <summary>
    /// Both branches return true, so this screen always reports the back press as handled. An open
    /// review popup is closed first and does not lead to the main screen.
    /// </summary>
    public override bool backkey()
    {
        if (_reviewPopup.activeSelf)
        {
            SoundManager.PlaySound(_soundButton);
            _reviewPopup.SetActive(false);
            return true;
        }

        gotoMain();
        return true;
    }

    public void gotoMain()
    {
        SoundManager.PlaySound(_soundButton);

        // In multiplayer the room is left before the return to the main screen begins.
        if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI)
        {
            Adapter.Instance.send(MESSAGE.LEFT_ROOM);
        }

        StartCoroutine(gotoMainWithAdmob());
    }

    IEnumerator gotoMainWithAdmob()
    {
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_BANNER);
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        // WaitForSecondsRealtime counts unscaled time, so the delay still ends while
        // Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.4f);

        // Clears round data, the map's obstacles and the balls, then closes every popup before
        // switching to the main screen.
        Game.Instance.resetData();
        Game.Instance.mapTool.clearObstalce();
        Game.Instance.ballManager.reset();

        UIManager.Instance.closeAllPopup();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_MAIN);
    }

    public void retry()
    {
        SoundManager.PlaySound(_soundButton);

        // Any mode other than STAGE and TWO_PLAYER falls through to the challenge retry.
        if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE)
        {
            StartCoroutine(retryStageWithAdmob());
        }
        else if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER)
        {
            StartCoroutine(retryTwoPlayer());
        }
        else
        {
            StartCoroutine(retryChallenge());
        }
    }

    IEnumerator retryStageWithAdmob()
    {
        // The interstitial is sent only once gamePlayCount reaches 2, and the counter is then
        // reset to 0. With a count of 3 the ad is sent and the count becomes 0. With a count of 1
        // nothing is sent, but the 0.4 second wait still happens.
        if (GameManager.Instance.gamePlayCount >= 2)
        {
            GameManager.Instance.gamePlayCount = 0;
            Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        }
        yield return new WaitForSecondsRealtime(0.4f);

        // Reloads the map for PlayerInfo.level without changing the level, so the same stage is
        // replayed.
        Game.Instance.mapTool.load(PlayerInfo.Instance.level);

        closeWithoutSound();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }

    IEnumerator retryChallenge() 
    {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        yield return new WaitForSecondsRealtime(0.4f);

        // The mode is set explicitly because the final else in retry sends every unmatched mode
        // here.
        GameManager.Instance.gameMode = GameManager.GameMode.CHALLENGE;

        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.resetData();
        // 첫 도전모드는 1레벨에서 시작
        PlayerInfo.Instance.level = 1;

        // The map is loaded from the challenge index for level 1, not from the level number
        // itself.
        Game.Instance.mapTool.load(GameManager.Instance.getChallengeIndex(PlayerInfo.Instance.level));

        closeWithoutSound();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }

    IEnumerator retryTwoPlayer()
    {
        Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        yield return new WaitForSecondsRealtime(0.4f);

        // Rebuilds a two-player round. Infinite balls are turned off and setBall gives 3 to each
        // of indices 0 and 1. Player 1 starts, and the panel theme and ground are applied before
        // the panel obstacle is created.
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
        // A MULTI_PANEL obstacle is placed at (0, 1, 13). Its MultiPanel component is stored in
        // Game._multiPanel, which UIGameoverMulti later uses through setRandomNumber.
        var multiPanel = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.MULTI_PANEL,
                                                                      new Vector3(0, 1, 13),
                                                                      Vector3.zero, Vector3.one,
                                                                      Vector3.zero, 0, 0, 0);
        Game.Instance._multiPanel = multiPanel.GetComponent<MultiPanel>();

        closeWithoutSound();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }

    public void rematch()
    {
        SoundManager.PlaySound(_soundButton);
        // Only sends the rematch request with this player's multi info; the screen does not change
        // here.
        Adapter.Instance.send(MESSAGE.REMATCH, GameManager.Instance.myMultiInfo);
    }

    public void next()
    {
        SoundManager.PlaySound(_soundButton);
        StartCoroutine(nextWithAdmob());
    }

    IEnumerator nextWithAdmob()
    {
        if (GameManager.Instance.gamePlayCount >= 2)
        {
            GameManager.Instance.gamePlayCount = 0;
            Adapter.Instance.send(MESSAGE.SHOW_ADMOB_INTER);
        }
        yield return new WaitForSecondsRealtime(0.4f);

        // Advances to the next level and resets Game before the in-game screen opens. The same ad
        // rule as the stage retry applies above.
        PlayerInfo.Instance.level++;

        Game.Instance.reset();

        closeWithoutSound();
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }

    public void share()
    {
        SoundManager.PlaySound(_soundButton);
        Adapter.Instance.send(MESSAGE.SHARE);
    }
}
