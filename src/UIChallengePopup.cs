/*
 * Challenge start popup that shows the best challenge score; when the language is "ja", Awake
 * replaces the panel art once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallengePopup : UIScreen {
    [SerializeField] private Text _txtBestScore;
    [SerializeField] private Image _imgPanel;
    [SerializeField] private Sprite _sprPanelJa;

    private void Awake ()
    {
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _imgPanel.sprite = _sprPanelJa;
            _imgPanel.SetNativeSize();
        }
    }

    private void OnEnable() {
        _txtBestScore.text = string.Format("{0}", PlayerInfo.Instance.challengeBestScore);
    }

    /// <summary>
    /// Closes, then starts a challenge from level 1 as player 1 with reset game data, loading the
    /// map that GameManager picks for that level. retryChallenge in UIChoicePopup repeats the same
    /// sequence.
    /// </summary>
    public void startChallenge() {
        close();
        GameManager.Instance.gameMode = GameManager.GameMode.CHALLENGE;
        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.resetData();
        PlayerInfo.Instance.level = 1;
        Game.Instance.mapTool.load(GameManager.Instance.getChallengeIndex(PlayerInfo.Instance.level));
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
}
