/*
 * Pauses the game and plays a clear sound. After one real second it closes, advances the challenge
 * level, loads that level's map and returns to the in-game screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIChallengeClearPopup : UIScreen {
    [SerializeField] private AudioClip _soundClear;
    
    private void OnEnable()
    {
        Time.timeScale = 0.0f;
        SoundManager.PlaySound(_soundClear);
        StartCoroutine(closePopup());
    }

    private void OnDisable()
    {
        Time.timeScale = 1.0f;
    }

    override public bool backkey()
    {
        // Does not close the popup, so back presses leave the one-second sequence running.
        return true;
    }

    private IEnumerator closePopup()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        closeWithoutSound();
        PlayerInfo.Instance.level++;
        Game.Instance.mapTool.load(GameManager.Instance.getChallengeIndex(PlayerInfo.Instance.level));
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME);
    }
}
