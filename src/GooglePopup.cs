/*
 * A side panel that slides in when enabled and holds buttons for multiplayer, achievements,
 * leaderboards and sign-in. OnEnable resets the panel to x = 0, picks Korean, Japanese or English
 * sprites from GameManager.myLanguage, and starts slideIn, which moves the panel right by its own
 * width over 0.2 seconds. Update keeps the sign-in button showing sign-in or sign-out as
 * GameManager.isSignin changes. The buttons play the button sound and send Adapter messages. The
 * back key, closePopup and a leftward drag all slide the panel back out and then call close(), but
 * _closeAble allows this only after slideIn has finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GooglePopup : UIScreen, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	[SerializeField]
	private RectTransform _panel;

	[SerializeField]
	private Image _imgMulti;

	[SerializeField]
	private Image _imgAchi;

	[SerializeField]
	private Image _imgLeader;

	[SerializeField]
	private Image _imgSignin;

	/// <summary>
	/// Set true only when slideIn ends and false as soon as slideOut starts, so a close request
	/// made during either slide does nothing.
	/// </summary>
	private bool _closeAble;

	[SerializeField]
	private Sprite _sprMulti_en;

	[SerializeField]
	private Sprite _sprMulti_ko;

	[SerializeField]
	private Sprite _sprMulti_ja;

	[SerializeField]
	private Sprite _sprAchi_en;

	[SerializeField]
	private Sprite _sprAchi_ko;

	[SerializeField]
	private Sprite _sprAchi_ja;

	[SerializeField]
	private Sprite _sprLeader_en;

	[SerializeField]
	private Sprite _sprLeader_ko;

	[SerializeField]
	private Sprite _sprLeader_ja;

	[SerializeField]
	private Sprite _sprSignIn_en;

	[SerializeField]
	private Sprite _sprSignIn_ko;

	[SerializeField]
	private Sprite _sprSignIn_ja;

	[SerializeField]
	private Sprite _sprSignOut_en;

	[SerializeField]
	private Sprite _sprSignOut_ko;

	[SerializeField]
	private Sprite _sprSignOut_ja;

	/// <summary>
	/// Screen x of the latest pointer-down; OnDrag measures drag distance from it.
	/// </summary>
	private float _touchBeganX;

	private void OnEnable()
	{
		_panel.anchoredPosition = new Vector2(0f, 0f);
		// The match is exact, so any language other than "ko" or "ja" gets the English sprites.
		if (GameManager.Instance.myLanguage.Equals("ko"))
		{
			_imgMulti.sprite = _sprMulti_ko;
			_imgAchi.sprite = _sprAchi_ko;
			_imgLeader.sprite = _sprLeader_ko;
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_ko : _sprSignIn_ko;
		}
		else if (GameManager.Instance.myLanguage.Equals("ja"))
		{
			_imgMulti.sprite = _sprMulti_ja;
			_imgAchi.sprite = _sprAchi_ja;
			_imgLeader.sprite = _sprLeader_ja;
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_ja : _sprSignIn_ja;
		}
		else
		{
			_imgMulti.sprite = _sprMulti_en;
			_imgAchi.sprite = _sprAchi_en;
			_imgLeader.sprite = _sprLeader_en;
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_en : _sprSignIn_en;
		}
		StartCoroutine(slideIn());
	}

	/// <summary>
	/// Only the sign-in sprite is chosen again each frame, so it follows sign-in state while the
	/// popup is open; the other sprites keep what OnEnable set.
	/// </summary>
	private void Update()
	{
		if (GameManager.Instance.myLanguage.Equals("ko"))
		{
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_ko : _sprSignIn_ko;
		}
		else if (GameManager.Instance.myLanguage.Equals("ja"))
		{
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_ja : _sprSignIn_ja;
		}
		else
		{
			_imgSignin.sprite = GameManager.Instance.isSignin ? _sprSignOut_en : _sprSignIn_en;
		}
	}

	private IEnumerator slideIn()
	{
		float time = 0f;
		float percent = 0f;
		Vector2 position = _panel.anchoredPosition;
		// deltaTime is added before percent is computed, so the pass in which time first exceeds
		// 0.2 clamps percent to 1 and leaves the panel exactly at its width. The starting y is
		// kept throughout.
		while (time <= 0.2f)
		{
			time += Time.deltaTime;
			percent = time / 0.2f;
			if (percent > 1f)
			{
				percent = 1f;
			}
			position.x = Mathf.Lerp(0f, _panel.rect.width, percent);
			_panel.anchoredPosition = position;
			yield return new WaitForEndOfFrame();
		}
		_closeAble = true;
	}

	private IEnumerator slideOut()
	{
		// Cleared first so repeated drag events or back-key presses cannot start a second
		// slideOut.
		_closeAble = false;
		float time = 0f;
		float percent = 0f;
		Vector2 position = _panel.anchoredPosition;
		while (time <= 0.2f)
		{
			time += Time.deltaTime;
			percent = time / 0.2f;
			if (percent > 1f)
			{
				percent = 1f;
			}
			// The slide runs from the full width back to 0 whatever x the panel had when it began.
			position.x = Mathf.Lerp(_panel.rect.width, 0f, percent);
			_panel.anchoredPosition = position;
			yield return new WaitForEndOfFrame();
		}
		close();
	}

	public void closePopup()
	{
		if (_closeAble)
		{
			StartCoroutine(slideOut());
		}
	}

	public override bool backkey()
	{
		closePopup();
		// Returns true in every case, even when _closeAble is false and nothing closes.
		return true;
	}

	public void multiplay()
	{
		SoundManager.PlaySound(_soundButton, 1f);
		UIManager.Instance.showPopup(UIScreens.POPUP_MULTI, 0, true);
	}

	public void showAchievement()
	{
		SoundManager.PlaySound(_soundButton, 1f);
		if (GameManager.Instance.isSignin)
		{
			Adapter.Instance.send(MESSAGE.SHOW_ACHIEVEMENTS);
		}
		else
		{
			// When not signed in, SIGNIN is sent with SHOW_ACHIEVEMENTS cast to int as its
			// argument, not SHOW_ACHIEVEMENTS alone.
			Adapter.Instance.send(MESSAGE.SIGNIN, (int)MESSAGE.SHOW_ACHIEVEMENTS);
		}
	}

	public void showLeaderboards()
	{
		SoundManager.PlaySound(_soundButton, 1f);
		if (GameManager.Instance.isSignin)
		{
			Adapter.Instance.send(MESSAGE.SHOW_LEADERBOARDS);
		}
		else
		{
			Adapter.Instance.send(MESSAGE.SIGNIN, (int)MESSAGE.SHOW_LEADERBOARDS);
		}
	}

	public void signIn()
	{
		SoundManager.PlaySound(_soundButton, 1f);
		// Toggles the state that the sign-in sprite shows: signed in sends SIGNOUT, otherwise
		// SIGNIN.
		if (GameManager.Instance.isSignin)
		{
			Adapter.Instance.send(MESSAGE.SIGNOUT);
		}
		else
		{
			Adapter.Instance.send(MESSAGE.SIGNIN);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_touchBeganX = eventData.position.x;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Leftward movement gives a negative range. For example, a press at x = 500 dragged to 390
		// gives -110, which passes -100 and closes the popup. Rightward drags are ignored.
		float range = eventData.position.x - _touchBeganX;
		if (range <= -100f)
		{
			closePopup();
		}
	}
}
