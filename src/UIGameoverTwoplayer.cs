using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-player result panel; a loss also plays the win clip, since a human player wins either way.
/// </summary>
public class UIGameoverTwoplayer : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private GameObject _win;
    [SerializeField]
    private GameObject _lose;
    [SerializeField]
    private GameObject _draw;
    [SerializeField]
    private Text _myScore;
    [SerializeField]
    private Text _enemyScore;
    [SerializeField]
    private AudioClip _soundTwoWin;
    [SerializeField]
    private AudioClip _soundTwoDraw;
#pragma warning restore 0649

    void OnEnable()
    {
        _win.SetActive(Game.Instance.isWin == 1);
        _lose.SetActive(Game.Instance.isWin == -1);
        _draw.SetActive(Game.Instance.isWin == 0);

        if (Game.Instance.isWin == 1)
        {
            SoundManager.PlaySound(_soundTwoWin);
        }
        else if (Game.Instance.isWin == -1)
        {
            SoundManager.PlaySound(_soundTwoWin);
        }
        else
        {
            SoundManager.PlaySound(_soundTwoDraw);
        }

        _myScore.text = string.Format("{0}", Game.Instance.score);
        _enemyScore.text = string.Format("{0}", Game.Instance.enemyScore);
    }
}
