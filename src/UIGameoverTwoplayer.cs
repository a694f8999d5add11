/*
 * Each time it is enabled it shows the two-player result: one of the win, lose or draw objects
 * based on Game.isWin, a result sound, and both scores.
 */
using UnityEngine;
using UnityEngine.UI;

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
        _win.SetActive(Game.Instance.isWin == Def.WIN);
        _lose.SetActive(Game.Instance.isWin == Def.LOSE);
        _draw.SetActive(Game.Instance.isWin == Def.DRAW);

        if (Game.Instance.isWin == Def.WIN)
        {
            SoundManager.PlaySound(_soundTwoWin);
        }
        else if (Game.Instance.isWin == Def.LOSE)
        {
            SoundManager.PlaySound(_soundTwoWin);
        }
        else
        {
            SoundManager.PlaySound(_soundTwoDraw);
        }

        // score is shown as the first player's total and enemyScore as the other player's.
        _myScore.text = string.Format("{0}", Game.Instance.score);
        _enemyScore.text = string.Format("{0}", Game.Instance.enemyScore);
    }
}
