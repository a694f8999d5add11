/*
 * Fills the stage-clear panel when it is enabled. It grades the run from one to three stars based
 * on perfect hits and unused balls, animates the stars and plays a timed sound for each one. It
 * then records the level as cleared with that grade, pays gold by grade, and may open a review
 * popup while its counter allows. review and closeReviewPopup are the popup's button handlers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGameoverStageClear : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private Image _imgPanel;
    [SerializeField]
    private Sprite _sprPanelja;
    [SerializeField]
    private Text _txtStage;
    [SerializeField]
    private StampEffect[] _imgStar;
    [SerializeField]
    private Text _txtHit;
    [SerializeField]
    private Text _txtReward;
    [SerializeField]
    private GameObject _reviewPopup;

    [SerializeField]
    private AudioClip _soundButton;
    [SerializeField]
    private AudioClip _soundClear;
    [SerializeField]
    private AudioClip _soundStar;

#pragma warning restore 0649


    void Awake()
    {
        if (GameManager.Instance.myLanguage.Equals("ja"))
        {
            _imgPanel.sprite = _sprPanelja;
            _imgPanel.SetNativeSize();
        }
    }

    void OnEnable()
    {
        SoundManager.PlaySound(_soundClear);

        _txtStage.text = string.Format("{0}", PlayerInfo.Instance.level);
        Vector2 starData = Game.Instance.getStarData(PlayerInfo.Instance.level);

        // The star count adds each unused ball from the limit to the perfect hits. For example,
        // with a limit of 10, 6 balls thrown and 3 perfect hits, the count is 3 + 4 = 7.
        int perfectHitCount = Game.Instance.ballManager.perfectHitCount + 
            (Game.Instance.mapTool._limit - Game.Instance.ballManager.throwBallCount) ;
        int limitCount = Game.Instance.mapTool._limit;
        int star = 1;
        // starData.x is the three-star fraction of the limit and starData.y is the two-star
        // fraction. With a limit of 10, x = 0.8 and y = 0.5, a count of 7 misses 8 but meets 5, so
        // the grade is 2 stars.
        if (perfectHitCount >= limitCount * starData.x)
        {
            star = 3;
        }
        else if (perfectHitCount >= limitCount * starData.y)
        {
            star = 2;
        }

        // Only the first star entries, up to the grade, are shown and animated; the rest are
        // hidden.
        for (int i = 0; i < _imgStar.Length; i++)
        {
            _imgStar[i].gameObject.SetActive(i < star);
            if (i < star)
            {
                _imgStar[i].playAnimation();
            }
        }
        StartCoroutine(playStarSound(star));


        PlayerInfo.Instance.clearLevel = PlayerInfo.Instance.level;
        PlayerInfo.Instance.setClearGrade(PlayerInfo.Instance.level, star);

        int rewardGold = 0;
        // Gold by grade: 1 star pays 10, 2 stars pay 20, 3 stars pay 50. The default case falls
        // through to the 1-star amount.
        switch (star)
        {
            default:
            case 1:
                rewardGold = 10;
                break;
            case 2:
                rewardGold = 20;
                break;
            case 3:
                rewardGold = 50;
                break;
        }

        PlayerInfo.Instance.gold += rewardGold;
        _txtReward.text = string.Format("+{0}", rewardGold);

        // 면 타격
        _txtHit.text = string.Format("{0}", Game.Instance.ballManager.hitCount);

        bool reviewVisible = false;

        // The review popup shows when more than 1 showing remains and totalStar is at least 10, or
        // when more than 0 remains and totalStar is at least 20. Each showing uses up one count.
        if (PlayerInfo.Instance.reviewVisibleCount > 1 && PlayerInfo.Instance.totalStar >= 10)
        {
            reviewVisible = true;
        }
        else if (PlayerInfo.Instance.reviewVisibleCount > 0 && PlayerInfo.Instance.totalStar >= 20)
        {
            reviewVisible = true;
        }

        if (reviewVisible)
        {
            PlayerInfo.Instance.reviewVisibleCount--;
            _reviewPopup.SetActive(true);
        }
    }

    IEnumerator playStarSound(int star)
    {
        // WaitForSeconds uses scaled time, so the star sounds pause while Time.timeScale is 0.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < star; i++)
        {
            SoundManager.PlaySound(_soundStar);
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void review()
    {
        SoundManager.PlaySound(_soundButton);
        // Setting the count to 0 keeps the popup from showing again once a review has been opened.
        PlayerInfo.Instance.reviewVisibleCount = 0;
        Adapter.Instance.send(MESSAGE.MOREGAMES_GAME, Def.PACKAGE_NAME);

        _reviewPopup.SetActive(false);
    }

    public void closeReviewPopup()
    {
        SoundManager.PlaySound(_soundButton);
        _reviewPopup.SetActive(false);
    }
}
