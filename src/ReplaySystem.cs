/*
 * Holds details of the last throw and hit in a singleton that survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplaySystem : MonoBehaviour {
	static ReplaySystem _instance = null;

	public int _power;
	public bool _isRight;
	public bool _isDown;
	public bool _isFireball;
	public Vector3 _startPos = Vector3.zero;
	public Vector3 _endPos = Vector3.zero;
	public int _ballIndex = -1;
	public List<int> _targetIndex = new List<int>();

	#region Getter/Setter
	public static ReplaySystem Instance{
		get{
			init ();
			return _instance;
		}
	}
	#endregion
	/// <summary>
	/// Reuses a component already in the scene if one is found, otherwise creates a new object
	/// carrying one, so Instance returns a component either way.
	/// </summary>
	static void init () {
		if (_instance == null) {
			_instance = FindObjectOfType<ReplaySystem>();
		}
		if (_instance == null) {
			GameObject obj = new GameObject("ReplaySystem");
			_instance = obj.AddComponent<ReplaySystem> ();
		}
	}

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void resetThrowInfo(){
		_power = 0;
		_startPos = Vector3.zero;
		_endPos = Vector3.zero;
	}

	public void resetHitInfo(){
		_isFireball = false;
		_isRight = false;
		_isDown = false;
		_targetIndex.Clear ();
	}

	public void replay(){
		// Zero power means no recorded throw; since resetThrowInfo zeroes it afterwards, a second
		// replay does nothing until new throw data is stored.
		if (_power == 0) {
			return;
		}
		Game.Instance.ballManager.replay (_ballIndex);

		resetThrowInfo();
	}
}
