using UnityEngine;

/// <summary>
/// The Korean start's agreement screen, as GdprScene is the EU start's: agreeing is kept and goes
/// on to the game, disagreeing or the back key quits the app.
/// </summary>
public class AgreeScene : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// The back key counts as disagreeing and quits the app.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			setDisagree ();
		}
	}
	
	public void setAgree(){
		PlayerInfo.Instance.isAgreeInfo = true;
		GdprScene.gotoNextScene ();
	}
	
	public void setDisagree(){
		
		Application.Quit ();
	}
}
