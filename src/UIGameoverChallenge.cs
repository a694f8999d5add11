/*
 * Fills the challenge result panel each time it is enabled. It plays the result sound, shows the
 * score, raises the stored best score when it is beaten, shows the hit count and adds the score to
 * gold as the reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameoverChallenge : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private Image _imgPanel;
    [SerializeField]
    private Sprite _sprPanelJa;
    [SerializeField]
    private Text _txtScore;
    [SerializeField]
    private Text _txtBestScore;
    [SerializeField]
    private Text _txtHit;
    [SerializeField]
    private Text _txtReward;
    [SerializeField]
    private AudioClip _soundChallenge;
#pragma warning restore 0649

    void Awake()
    {
        if (GameManager.Instance.myLanguage.Equals("ja"))
        {
            _imgPanel.sprite = _sprPanelJa;
            _imgPanel.SetNativeSize();
        }
    }
    
    void OnEnable()
    {
        SoundManager.PlaySound(_soundChallenge);

        _txtScore.text = string.Format("{0}", Game.Instance.score);

        // The best score is updated before it is displayed, so a new record shows as the best
        // right away.
        if (PlayerInfo.Instance.challengeBestScore < Game.Instance.score)
        {
            PlayerInfo.Instance.challengeBestScore = Game.Instance.score;
        }

        _txtBestScore.text = string.Format("{0}", PlayerInfo.Instance.challengeBestScore);
        _txtHit.text = string.Format("{0}", Game.Instance.ballManager.hitCount);

        // The reward equals the score one to one. For example, a score of 35 adds 35 gold and
        // displays "+35".
        int rewardGold = Game.Instance.score;
        PlayerInfo.Instance.gold += rewardGold;
        _txtReward.text = string.Format("+{0}", rewardGold);
    }
}
