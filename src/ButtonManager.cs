/*
 * Drives one stage-select button. setButton shows the stage number, the hard-mode badge, the
 * next-stage highlight, the guide line sprite and a locked or open look taken from the player's
 * clear progress, and startGame launches that stage. The button is visible only while its number
 * lies in 1..maxStage, so buttons past the last stage hide themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour {
    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private Text _stageNumber;

    [SerializeField]
    private Sprite[] _sprGuideLine;

    [SerializeField]
    private Image _guideLine;

    [SerializeField]
    private Sprite _spriteLock;
    [SerializeField]
    private Sprite[] _spriteOpen;

    [SerializeField]
    private Image _hardMode;
    [SerializeField]
    private Sprite _sprHardJa;

    [SerializeField]
    private Image _select;

    [SerializeField]
    private AudioClip _soundButton;

    private int _number;

    public void Awake() {
        // Japanese uses its own hard-mode sprite, resized to the sprite's native size.
        if(GameManager.Instance.myLanguage.Equals("ja")) {
            _hardMode.sprite = _sprHardJa;
            _hardMode.SetNativeSize();
        }
    }

    public void setButton(int number, int maxStage, bool isRevsrse) {
        _number = number;
        _stageNumber.text = number.ToString();
        // The font shrinks with the digit count: 99 gets 28, 100 to 999 get 18, and 1000 and up
        // get 14.
        if(_number < 100) {
            _stageNumber.fontSize = 28;
        } else if(_number < 1000) {
            _stageNumber.fontSize = 18;
        } else {
            _stageNumber.fontSize = 14;
        }

        bool isHardmode = Game.Instance.mapTool.isHardmode(number);
        _hardMode.enabled = isHardmode;

        // Only the next uncleared stage is highlighted: with clearLevel 7, only button 8 is
        // selected.
        _select.enabled = _number == PlayerInfo.Instance.clearLevel + 1;

        if (number <= 0) {
            this.gameObject.SetActive(false);
        } else if (number > maxStage) {
            this.gameObject.SetActive(false);
        } else {
            this.gameObject.SetActive(true);
        }

        if(_guideLine != null) {
            if(number <= 1) {
                _guideLine.gameObject.SetActive(false);
            } else if(number > maxStage) {
                _guideLine.gameObject.SetActive(false);
            } else {
                _guideLine.gameObject.SetActive(true);
                // Stages 6, 11, 16 and so on use sprite 2 whatever the direction; stage 1 never
                // gets here because numbers up to 1 hide the line. Other stages use sprite 1 on
                // reversed rows and 0 otherwise.
                if((_number - 1) % 5 == 0) {
                    _guideLine.sprite = _sprGuideLine[2];
                }else if(isRevsrse) {
                    _guideLine.sprite = _sprGuideLine[1];
                } else {
                    _guideLine.sprite = _sprGuideLine[0];
                }
                _guideLine.SetNativeSize();
            }
        }

        // Stages beyond the next one are locked: the Button is disabled, the lock sprite is shown
        // and the number is greyed. Open stages pick their sprite by clear grade, so _spriteOpen
        // needs an entry for every grade getClearGrade can return.
        if(PlayerInfo.Instance.clearLevel + 1 < number) {
            this.GetComponent<Button>().enabled = false;
            _buttonImage.sprite = _spriteLock;
            _stageNumber.color = new Color(0.61f, 0.56f, 0.55f);
        } else {
            this.GetComponent<Button>().enabled = true;
            _buttonImage.sprite = _spriteOpen[PlayerInfo.Instance.getClearGrade(number)];
            _stageNumber.color = new Color(0.85f, 0.42f, 0.34f);
        }

        _buttonImage.SetNativeSize();
    }

    public void setGuideLine(Vector2 position ) {
        if(_guideLine != null) {
            _guideLine.rectTransform.anchoredPosition = position;
        }
    }

    public void startGame() {
        SoundManager.PlaySound(_soundButton, 1.0f);
        GameManager.Instance.gameMode = GameManager.GameMode.STAGE;
        // Records the chosen stage, resets to player 1 and ball side 0, and loads the stage map
        // before switching to the in-game screen.
        PlayerInfo.Instance.level = _number;
        Game.Instance.currentPlayer = Def.PLAYER_1;
        Game.Instance.ballManager.setPlayer(0);
        Game.Instance.mapTool.load(_number);
        UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME, 0);
    }
}
