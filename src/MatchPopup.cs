/*
 * A matchmaking popup that shows the player's flag beside a two-slot reel of enemy flags.
 * setRandomFlag scrolls the reel every 0.25 seconds, loading random entries from flagList, until
 * GameManager.isMatching turns true. It then finishes the current cycle, scrolls in the enemy's
 * national flag, shows the enemy name and takes the bet from the player's gold. After two seconds
 * it sets the wind from the computer's level and switches to the in-game screen. OnDisable clears
 * isMatching, and cancelling sends MATCH_CANCEL.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MatchPopup : UIScreen
{
	[SerializeField]
	private Image _myFlag;

	[SerializeField]
	private Image[] _enemyFlag;

	[SerializeField]
	private Text _enemyName;

	[SerializeField]
	private Image _imgCancel;

	[SerializeField]
	private Sprite _sprCancelJa;

	/// <summary>
	/// Ten codes used as sprite names under Resources "flag/". The integer Random.Range excludes
	/// its maximum, so the index is 0 to 9.
	/// </summary>
	private string[] flagList = new string[10] { "kr", "jp", "br", "pa", "pe", "pf", "zm", "zw", "as", "gr" };

	/// <summary>
	/// Awake runs once, so the Japanese cancel sprite is chosen only on the first activation.
	/// </summary>
	private void Awake()
	{
		if (GameManager.Instance.myLanguage.Equals("ja"))
		{
			_imgCancel.sprite = _sprCancelJa;
			_imgCancel.SetNativeSize();
		}
	}

	private void OnEnable()
	{
		string path = $"flag/{GameManager.Instance.myNational}";
		_myFlag.sprite = Resources.Load<Sprite>(path);
		// Slot 0 starts with the "none" flag and slot 1 with a random one; the reel then scrolls
		// slot 1 into slot 0's place.
		_enemyFlag[0].sprite = Resources.Load<Sprite>("flag/none");
		int index = Random.Range(0, flagList.Length);
		path = $"flag/{flagList[index]}";
		_enemyFlag[1].sprite = Resources.Load<Sprite>(path);
		_enemyName.text = "Player";
		StartCoroutine(setRandomFlag());
	}

	private void OnDisable()
	{
		// Clearing the flag here means the next opening starts in the waiting state.
		GameManager.Instance.isMatching = false;
	}

	public override bool backkey()
	{
		matchCancel();
		closeWithoutSound();
		return true;
	}

	private IEnumerator setRandomFlag()
	{
		float percent = 0f;
		float duration = 0f;
		Vector2 pos = Vector2.zero;
		bool isRandomFinish = false;
		// Keeps looping while unmatched or until the cycle in which the match was seen ends;
		// isRandomFinish is set only at a cycle end, so a scroll in progress is never cut short.
		while (!GameManager.Instance.isMatching || !isRandomFinish)
		{
			duration += Time.deltaTime;
			percent = Mathf.Clamp01(duration / 0.25f);
			for (int j = 0; j < _enemyFlag.Length; j++)
			{
				pos = _enemyFlag[j].rectTransform.anchoredPosition;
				// Slot j rests at height × j and moves down by height × percent. With height 100
				// and percent 0.5, slot 0 sits at -50 and slot 1 at 50.
				pos.y = _enemyFlag[j].rectTransform.sizeDelta.y * j - _enemyFlag[j].rectTransform.sizeDelta.y * percent;
				_enemyFlag[j].rectTransform.anchoredPosition = pos;
			}
			if (percent >= 1f)
			{
				duration = 0f;
				// At the end of each cycle the flag now showing is copied into slot 0 and both
				// slots snap back, so the jump cannot be seen. Slot 1 then loads the next flag.
				_enemyFlag[0].sprite = _enemyFlag[1].sprite;
				for (int k = 0; k < _enemyFlag.Length; k++)
				{
					pos = _enemyFlag[k].rectTransform.anchoredPosition;
					pos.y = _enemyFlag[k].rectTransform.sizeDelta.y * k;
					_enemyFlag[k].rectTransform.anchoredPosition = pos;
				}
				if (GameManager.Instance.isMatching)
				{
					isRandomFinish = true;
					string path = $"flag/{GameManager.Instance.enemyNational}";
					_enemyFlag[1].sprite = Resources.Load<Sprite>(path);
				}
				else
				{
					int index = Random.Range(0, flagList.Length);
					string path = $"flag/{flagList[index]}";
					_enemyFlag[1].sprite = Resources.Load<Sprite>(path);
				}
			}
			yield return null;
		}
		GameManager.Instance.isMatching = false;
		duration = 0f;
		percent = 0f;
		// One last 0.25-second scroll brings the enemy's flag, loaded into slot 1, into view.
		while (percent < 1f)
		{
			duration += Time.deltaTime;
			percent = Mathf.Clamp01(duration / 0.25f);
			for (int i = 0; i < _enemyFlag.Length; i++)
			{
				pos = _enemyFlag[i].rectTransform.anchoredPosition;
				pos.y = _enemyFlag[i].rectTransform.sizeDelta.y * i - _enemyFlag[i].rectTransform.sizeDelta.y * percent;
				_enemyFlag[i].rectTransform.anchoredPosition = pos;
			}
			yield return null;
		}
		_enemyName.text = GameManager.Instance.enemyName;
		// The gold is taken once the enemy is revealed, before the two-second pause.
		PlayerInfo.Instance.gold -= Game.Instance.bettingPrice;
		yield return new WaitForSeconds(2f);
		Game.Instance.playTime = 0f;
		Game.Instance._multiPanel.setRandomNumber();
		float minWind = 0f;
		float maxWind = 0f;
		// Wind magnitude is set by the computer's level. For example, level 3 gives a value
		// between 1 and 3. Any level other than 2 to 4 gives 0.
		switch (Game.Instance.computer._level)
		{
		case 2:
			minWind = 0.1f;
			maxWind = 1f;
			break;
		case 3:
			minWind = 1f;
			maxWind = 3f;
			break;
		case 4:
			minWind = 3f;
			maxWind = 5f;
			break;
		default:
			minWind = 0f;
			maxWind = 0f;
			break;
		}
		float wind = Random.Range(minWind, maxWind);
		// Random.Range(0, 2) returns 0 or 1, so the wind blows left or right with equal chance.
		if (Random.Range(0, 2) == 0)
		{
			wind *= -1f;
		}
		Game.Instance.wind = wind;
		UIManager.Instance.closeAllPopup();
		UIManager.Instance.switchScreen(UIScreens.SCREEN_INGAME, 0);
	}

	public void matchCancel()
	{
		SoundManager.PlaySound(_soundButton, 1f);
		Adapter.Instance.send(MESSAGE.MATCH_CANCEL);
		close();
	}
}
