/*
 * Watches the mouse or first touch each frame and switches the shop popup's tab when the pointer
 * moves 150 pixels sideways from where it started. A rightward swipe moves Ball to Gold or Gold to
 * Diamond; a leftward swipe does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTabSwipeHandler : MonoBehaviour
{
	[SerializeField]
	private UIShopPopup _shopPopup;

	/// <summary>
	/// A value of -1 means no gesture is being tracked. Any swipe past a threshold resets it, so
	/// one gesture switches tabs at most once.
	/// </summary>
	private float _touchBeganX = -1f;

	private float _touchBeganY = -1f;

	private Vector2 position = Vector2.zero;

	public void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_touchBeganX = Input.mousePosition.x;
			_touchBeganY = Input.mousePosition.y;
			position = Input.mousePosition;
		}
		else if (Input.GetMouseButton(0))
		{
			position = Input.mousePosition;
		}
		// When touches are present, the touch position overrides the mouse position read earlier
		// in the same frame.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			position = touch.position;
			switch (touch.phase)
			{
			case TouchPhase.Began:
				_touchBeganX = touch.position.x;
				_touchBeganY = touch.position.y;
				break;
			case TouchPhase.Ended:
				break;
			}
		}
		if (_touchBeganX >= 0f && _touchBeganY >= 0f)
		{
			float rangeX = position.x - _touchBeganX;
			float rangeY = position.y - _touchBeganY;
			// Vertical travel of 150 or more cancels the gesture before any horizontal check. For
			// example, a start at (200, 300) and a current position of (360, 320) gives rangeY 20
			// and rangeX 160, so it counts as a rightward swipe.
			if (rangeY >= 150f || rangeY <= -150f)
			{
				_touchBeganX = -1f;
				_touchBeganY = -1f;
			}
			else if (rangeX >= 150f)
			{
				_touchBeganX = -1f;
				_touchBeganY = -1f;
				if (_shopPopup._tabGold.activeSelf)
				{
					_shopPopup.showDiamondTab();
				}
				else if (_shopPopup._tabBall.activeSelf)
				{
					_shopPopup.showGoldTab();
				}
			}
			else if (rangeX <= -150f)
			{
				_touchBeganX = -1f;
				_touchBeganY = -1f;
				if (_shopPopup._tabDiamond.activeSelf)
				{
					_shopPopup.showGoldTab();
				}
				else if (_shopPopup._tabGold.activeSelf)
				{
					_shopPopup.showBallTab();
				}
			}
		}
	}
}
