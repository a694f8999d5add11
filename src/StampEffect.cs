/*
 * Plays a stamp effect on this object's Image. The image is hidden for _delayTime, reappears at
 * _BigScale and shrinks to scale 1 over _duration, with optional easing, using scaled or unscaled
 * time. The callback runs at the end. _playOnEnable starts the effect on every enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StampEffect : MonoBehaviour
{
	private enum EASE
	{
		NONE,
		IN,
		OUT
	}

	public delegate void callbackFinishAnimation();

	[SerializeField]
	private bool _isRealTime;

	[SerializeField]
	private bool _playOnEnable;

	[SerializeField]
	private float _delayTime;

	[SerializeField]
	private float _duration;

	[SerializeField]
	private EASE _easyType;

	[SerializeField]
	private float _BigScale = 1f;

	private void OnEnable()
	{
		if (_playOnEnable)
		{
			playAnimation(null);
		}
	}

	public void playAnimation(callbackFinishAnimation callback = null)
	{
		StartCoroutine(stamp(callback));
	}

	private IEnumerator stamp(callbackFinishAnimation callback)
	{
		Image targetImage = GetComponent<Image>();
		if (targetImage == null)
		{
			// Without an Image the coroutine ends here and the callback is never called.
			yield break;
		}
		targetImage.enabled = false;
		// The delay always uses scaled time, even when _isRealTime is set.
		yield return new WaitForSeconds(_delayTime);
		targetImage.enabled = true;
		float time = 0f;
		float percent = 0f;
		Vector3 bigScale = new Vector3(_BigScale, _BigScale, _BigScale);
		targetImage.transform.localScale = bigScale;
		while (percent < 1f)
		{
			time += _isRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
			// The loop test uses percent after easing. With no easing, _duration 0.5 and _BigScale
			// 2, time 0.25 gives percent 0.5 and a scale of 1.5.
			percent = time / _duration;
			switch (_easyType)
			{
			case EASE.IN:
				percent = Ease.In(0f, 1f, percent);
				break;
			case EASE.OUT:
				percent = Ease.Out(0f, 1f, percent);
				break;
			}
			Vector3 scale = Vector3.Lerp(bigScale, Vector3.one, percent);
			targetImage.rectTransform.localScale = scale;
			yield return null;
		}
		// Sets the scale to exactly 1 once the loop exits.
		targetImage.rectTransform.localScale = Vector3.one;
		if (callback != null)
		{
			callback();
		}
	}
}
