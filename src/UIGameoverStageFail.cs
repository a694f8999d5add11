/*
 * Each time the panel is enabled it plays the fail sound and shows the stage number. When the
 * language is "ja", the panel sprite is swapped once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameoverStageFail : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private Image _imgPanel;
    [SerializeField]
    private Sprite _sprPanelJa;
    [SerializeField]
    private Text _txtStage;


    [SerializeField]
    private AudioClip _soundStageFail;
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
        SoundManager.PlaySound(_soundStageFail);

        _txtStage.text = string.Format("{0}", PlayerInfo.Instance.level);
    }
}
