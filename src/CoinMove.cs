/*
 * Animates one reward coin in two phases. First comes a random burst whose horizontal range
 * depends on _xArea, then an eased flight to _targetPos, after which the coin hides and the reward
 * text is raised to setReward. The index staggers how long each coin flies, and only coin 0 plays
 * the sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinMove : MonoBehaviour {

    [SerializeField]
    private int _xArea;
    [SerializeField]
    private RectTransform _targetPos;

    [SerializeField]
    private Text _txtReward;

    [SerializeField]
    private AudioClip _soundCoin;

    void OnEnable() {
        transform.localPosition = Vector3.zero;
    }

    public void setMove(int index, int setReward) {
        StartCoroutine(move(index, setReward));
    }

    private IEnumerator move(int index, int setReward) {
        float forceX = 0;
        // _xArea 2 throws to the left, 1 to either side, and any other value to the right.
        if (_xArea == 2) {
            forceX = Random.Range(-500, -150);
        } else if (_xArea == 1) {
            forceX = Random.Range(-200, 200);
        } else {
            forceX = Random.Range(150, 500);
        }
        float forceY = Random.Range(800, 1200);
        // forceY loses 30 each frame, so the upward motion slows and then turns downward.
        float gravity = -30;

        float time = 0;

        // The burst lasts 0.4 s plus 0.02 s per index, so coin 5 flies for 0.5 s.
        while (time < 0.4f + index * 0.02f) {
            time += Time.deltaTime;

            transform.position = transform.position + new Vector3(forceX * Time.deltaTime, forceY * Time.deltaTime, 0);
            forceY += gravity;
            yield return null;
        }

        if (index == 0) {
            SoundManager.PlaySound(_soundCoin, 1.0f);
        }

        time = 0;
        float percent = 0;
        float DURATION = 0.3f;
        Vector3 startPos = transform.localPosition;
        while (percent < 1) {
            time += Time.deltaTime;
            percent = time / DURATION;
            percent = Ease.In(0, 1, percent);

            transform.localPosition = Vector3.Lerp(startPos, _targetPos.localPosition, percent);
            yield return null;
        }

        gameObject.SetActive(false);

        // The text is only ever raised, so coins landing in any order leave the largest setReward
        // shown; int.Parse needs the text to hold a plain integer.
        int inputReward = int.Parse(_txtReward.text);
        if (inputReward < setReward) {
            _txtReward.text = string.Format("{0}", setReward);
        }
        yield break;
    }
}
