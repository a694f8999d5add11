using System;
using UnityEngine;

/// <summary>
/// The main screen with the stage list. The back key asks whether to quit; its first showing on a
/// new day opens the attendance popup.
/// </summary>
public class MainScene : UIScreen
{
    // lastTimeReward holds the local time of the last attendance gift in DateTime ticks.
    void OnEnable()
    {
        if (new DateTime(PlayerInfo.Instance.lastTimeReward).Date < DateTime.Now.Date)
        {
            PlayerInfo.Instance.attendanceDay++;
            PlayerInfo.Instance.lastTimeReward = DateTime.Now.Ticks;
            UIManager.Instance.showPopup(UIScreens.POPUP_ATTENDANCE);
        }
    }

    public override bool backkey()
    {
        UIManager.Instance.showPopup(UIScreens.POPUP_QUIT_APPLICATION);
        return true;
    }

    /// <summary>
    /// Starts a two-player game on one device: 3 balls each and the numbered panel at (0, 1, 13),
    /// set up as the two-player retry does.
    /// </summary>
    public void startTwoPlayer()
    {
        SoundManager.PlaySound(_soundButton);
        GameManager.Instance.gameMode = GameManager.GameMode.TWO_PLAYER;
        PlayerInfo.Instance.isFirstTwoPlay = true;
        Game.Instance.resetData();
        Game.Instance.mapTool.clearObstalce();
        Game.Instance.ballManager.reset();
        Game.Instance.isInfinityBall = false;
        Game.Instance.ballManager.setBall(0, 3);
        Game.Instance.ballManager.setBall(1, 3);
        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.mapTool.setTheme(GameManager.GameType.PANEL);
        Game.Instance.mapTool.setGround(GameManager.GameType.PANEL);
        GameObject multiPanel = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.MULTI_PANEL, new Vector3(0.0f, 1.0f, 13.0f), Vector3.zero, Vector3.one, Vector3.zero, 0, 0.0f, 0.0f);
        Game.Instance._multiPanel = multiPanel.GetComponent<MultiPanel>();
        Adapter.Instance.send(MESSAGE.HIDE_ADMOB_BANNER);
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
}
