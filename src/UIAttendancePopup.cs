/*
 * Adds 10 diamonds to the player every time this popup is enabled.
 */
using UnityEngine;

public class UIAttendancePopup : UIScreen {
    private void OnEnable()
    {
        PlayerInfo.Instance.diamond += 10;
    }
}
