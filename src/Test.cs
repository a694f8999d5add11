/*
 * Displays the frame rate as one over the last frame's duration, rounded to a whole number; 0.02
 * seconds shows 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

	[SerializeField] Text _txtFps;
	// Update is called once per frame
	void Update () {
		_txtFps.text = string.Format("{0:0.}",1.0f/Time.deltaTime);
	}
	public static void DrawLine(Vector3 start, Vector3 end, Color color){
	}
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration){
	}
}
