/*
 * Shows for one real-time second with the game paused, then closes itself and opens the turn alert
 * popup; disabling it restores the normal time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeoverPopup : UIScreen {

	private void OnEnable() {
        Time.timeScale = 0.0f;
        StartCoroutine(closePopup());
    }

    private void OnDisable()
    {
        Time.timeScale = 1.0f;
    }

    private IEnumerator closePopup() {
        yield return new WaitForSecondsRealtime(1.0f);
        closeWithoutSound();
        UIManager.Instance.showPopup(UIScreens.POPUP_TURN_ALERT, 0, true);
    }
}
