/*
 * Runs a consent screen: while no country code is known and the IP check is running, it shows a
 * loading panel and spins its indicator, then reveals the consent popup or leaves for the next
 * scene as the manager's flags change. Agreeing records consent before leaving; disagreeing or
 * Escape quits the application.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class GdprScene : MonoBehaviour {
	
#region	== Const variables
	
#endregion
	
#region	== Variables
	
	[SerializeField]
	GameObject _closeBtn = null;
	[SerializeField]
	GameObject _loadingPanel = null;
	[SerializeField]
	GameObject _loadingIndicator = null;

#endregion

#region	== Getter/Setter

#endregion	
	
#region	== Monobehaviour events
	
	// Use this for initialization
	void OnEnable () {
		// Otherwise the panel keeps its authored state and no polling starts.
		if (GdprManager.Instance.isNoCountryCode && GdprManager.Instance.isGdprIpChecking == true) {
			_loadingPanel.SetActive (true);
			StartCoroutine (checkLoadingInticator());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			setDisagree ();
		}
		
	}
	#endregion
	IEnumerator checkLoadingInticator() {
		
		
		while (true) {
			
			if (GdprManager.Instance.isNoCountryCode == true) {
				
				if (GdprManager.Instance.isGdprIpChecking == true) {
					Vector3 angles = _loadingIndicator.transform.eulerAngles;
					// Turns clockwise at 180 degrees per second, so a 0.02 second frame rotates
					// the indicator 3.6 degrees.
					angles.z -= 180 * Time.deltaTime;
					_loadingIndicator.transform.eulerAngles = angles;
				} else if (GdprManager.Instance.isGdprPopOn == true) {
					_loadingPanel.SetActive (false);
				} else {
					gotoNextScene ();
				}
			}
			// Polls the manager's flags once per frame instead of waiting for a notification.
			yield return new WaitForEndOfFrame ();
		}
	}
	public void setAgree(){
		// Consent is recorded before the scene change.
		GdprManager.Instance.setAgree ();
		gotoNextScene ();
	}
	
	/// <summary>
	/// Leaves a consent screen: first-time players and devices where the cross-promotion page
	/// cannot be shown go straight to the game, others to the cross-promotion page.
	/// </summary>
	public static void gotoNextScene(){
		bool isFirstTime = PlayerInfo.Instance.isFirstTime;
		bool isMoreView = MoreManager.Instance.isMoreViewOk();
		if(isFirstTime == true || isMoreView == false) {
			UIManager.Instance.changeScene (Def.SCENE_MAIN);
		} else {
			UIManager.Instance.changeScene (Def.SCENE_MORE);
		}
	}
	
	public void setDisagree(){
		
		Application.Quit ();
	}
	
	public void viewDetail(){
		GdprManager.Instance.goDetailView ();
	}
}
