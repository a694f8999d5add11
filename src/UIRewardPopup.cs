/*
 * Each time the popup is enabled, it displays the reward and adds it to the player's diamonds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardPopup : MonoBehaviour
{
    [SerializeField] Text _txtReward;

    public int reward;

    void OnEnable()
    {
        _txtReward.text = string.Format("{0}", reward);
        // This runs on every activation, so set reward before enabling the popup.
        PlayerInfo.Instance.diamond += reward;
    }

    public void close()
    {
        gameObject.SetActive(false);
    }
}
