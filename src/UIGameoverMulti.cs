/*
 * Shows the multiplayer result and handles waiting for a rematch. On enable it compares Game.isWin
 * with Def.WIN, LOSE and DRAW to pick the panel and sound and to raise the matching record count.
 * It also loads both flags, shows the name and scores, pays gold from the bet and starts the coin
 * animations. Update then watches GameManager flags: isEnemyLeft disables rematch, and isMatching
 * while the enemy is still present takes the bet again, rolls wind from the computer level and
 * opens the in-game screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameoverMulti : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private GameObject _win;
    [SerializeField]
    private GameObject _lose;
    [SerializeField]
    private GameObject _draw;
    [SerializeField]
    private Image _myFlag;
    [SerializeField]
    private Image _enemyFlag;
    [SerializeField]
    private Text _enemyName;
    [SerializeField]
    private Text _myScore;
    [SerializeField]
    private Text _enemyScore;
    [SerializeField]
    private Text _reward;
    [SerializeField]
    private Button _btnRematch;
    [SerializeField]
    private CoinMove[] _coins;
    [SerializeField]
    private AudioClip _soundMultiWin;
    [SerializeField]
    private AudioClip _soundMultiLose;
    [SerializeField]
    private AudioClip _soundMultiDraw;
#pragma warning restore 0649

    void OnEnable()
    {
        _win.SetActive(Game.Instance.isWin == Def.WIN);
        _lose.SetActive(Game.Instance.isWin == Def.LOSE);
        _draw.SetActive(Game.Instance.isWin == Def.DRAW);
        // Rematch is re-enabled first so the checks at the end start from a known state each time
        // the panel opens.
        _btnRematch.interactable = true;

        if (Game.Instance.isWin == Def.WIN)
        {
            SoundManager.PlaySound(_soundMultiWin);
            PlayerInfo.Instance.win++;
        }
        else if (Game.Instance.isWin == Def.LOSE)
        {
            SoundManager.PlaySound(_soundMultiLose);
            PlayerInfo.Instance.lose++;
        }
        else
        {
            SoundManager.PlaySound(_soundMultiDraw);
            PlayerInfo.Instance.draw++;
        }

        string path = string.Format("Flag/{0}", GameManager.Instance.myNational);
        // Flag sprites are loaded from Resources by nationality under the Flag folder.
        _myFlag.sprite = Resources.Load<Sprite>(path);

        path = string.Format("Flag/{0}", GameManager.Instance.enemyNational);
        _enemyFlag.sprite = Resources.Load<Sprite>(path);
        _enemyName.text = GameManager.Instance.enemyName;
        _myScore.text = string.Format("{0}", Game.Instance.score);
        _enemyScore.text = string.Format("{0}", Game.Instance.enemyScore);

        // Payout is computed from bettingPrice. A win pays double the bet, doubled again for an
        // event bet; a draw returns the bet; a loss pays 0. For example, a bet of 100 wins 200, or
        // 400 with isEventBetting.
        int rewardGold = 0;
        if (Game.Instance.isWin == Def.WIN)
        {
            rewardGold = Game.Instance.bettingPrice * 2;
            if (Game.Instance.isEventBetting)
            {
                rewardGold *= 2;
            }
        }
        else if (Game.Instance.isWin == Def.DRAW)
        {
            rewardGold = Game.Instance.bettingPrice;
        }

        _reward.text = string.Format("{0}", 0);

        if (Game.Instance.isWin == Def.WIN) 
        {
            PlayerInfo.Instance.gold += rewardGold;
        } 
        else if (Game.Instance.isWin == Def.DRAW) 
        {
            // A draw adds bettingPrice directly, which equals rewardGold in that branch.
            PlayerInfo.Instance.gold += Game.Instance.bettingPrice;
        }

        if (Game.Instance.isWin != Def.LOSE)
        {
            // Each coin i gets its index and the value (rewardGold / 10) * (i + 1), using integer
            // division. A reward of 200 gives 20, 40, 60 and so on. Any reward below 10 gives 0
            // for every coin.
            for (int i = 0; i < _coins.Length; i++)
            {
                _coins[i].gameObject.SetActive(true);
                _coins[i].setMove(i, (rewardGold / 10) * (i + 1));
            }
        }

        // Rematch stays enabled only if the enemy is still present and the player's gold covers
        // another bet of the same price.
        _btnRematch.interactable = !GameManager.Instance.isEnemyLeft;
        if (_btnRematch.IsInteractable())
        {
            _btnRematch.interactable = PlayerInfo.Instance.gold >= Game.Instance.bettingPrice;
        }
    }

    void Update() 
    {
        if (_btnRematch.IsInteractable() && GameManager.Instance.isEnemyLeft)
        {
            _btnRematch.interactable = false; // 상대방이 나감
        }

        // Runs once per match found. isMatching is cleared at once so the block does not repeat on
        // the next frame. The bet is deducted here, not when the rematch is requested.
        if (GameManager.Instance.isMatching && GameManager.Instance.isEnemyLeft == false)
        {
            GameManager.Instance.isMatching = false;
            UIManager.Instance.closeAllPopup();
            Game.Instance.playTime = 0;
            Game.Instance._multiPanel.setRandomNumber();

            PlayerInfo.Instance.gold -= Game.Instance.bettingPrice;

            float windMin = 0;
            float windMax = 0;
            // Wind range by computer level: 2 gives 0.1 to 1, 3 gives 1 to 3, and 4 gives 3 to 5.
            // Any other level keeps the range 0 to 0.
            switch (Game.Instance.computer._level)
            {
                case 0:
                case 1:
                    // 초급, 중급
                    break;
                case 2:
                    windMin = 0.1f;
                    windMax = 1;
                    break;
                case 3:
                    windMin = 1;
                    windMax = 3;
                    break;
                case 4:
                    windMin = 3;
                    windMax = 5;
                    break;
            }

            // The float Random.Range with both bounds at 0 returns 0. The int overload
            // Random.Range(0, 2) returns 0 or 1, so the sign flips half the time; at level 3 this
            // can give a wind such as -2.4.
            float power = Random.Range(windMin, windMax);
            if (Random.Range(0, 2) == 0)
            {
                power *= -1;
            }
            Game.Instance.wind = power;

            UIManager.Instance.showScreen(UIScreens.SCREEN_INGAME);
        }
    }

    /// <summary>
    /// Lets other code turn rematch off. The next OnEnable turns it back on before its own checks
    /// run.
    /// </summary>
    public void disableRematchBtn()
    {
        _btnRematch.interactable = false;
    }
}
