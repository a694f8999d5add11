/*
 * Owns the balls lined up for each player: it spawns rows under per-player parent transforms, tops
 * a row back up after throws, and turns touch input into throws. A touch that begins on a ball
 * selects it, and dragging below the 0.2 viewport line slides it sideways. Releasing above that
 * line, or holding above it for a second, raycasts to a target and throws with a power measured
 * from swipe speed. Turn, score and the fireball flag live in Game, and Game and Computer use the
 * query methods here to read which balls are left, in flight or alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour {

	/// <summary>
	/// Ball grabbed by the current touch; set only on a Began touch that hits a ball whose power is
	/// 0, and cleared on release or after a throw that hits its target.
	/// </summary>
	private Ball _selectBall = null;
	private const float BALL_SIZE = 0.4f;
	/// <summary>
	/// setBall creates at most this many balls per call, and refillBall stops adding once this many
	/// unthrown balls are active.
	/// </summary>
	private const int MAXIMUM_BALL_COUNT = 4;

	[SerializeField] private GameObject[] _ballPrefab;
	/// <summary>
	/// Row parents indexed by player; Game.setNextTurn shows row 0 on the local turn and row 1
	/// otherwise, and the per-player queries tell balls apart by which of these is their parent.
	/// </summary>
	[SerializeField] private Transform[] _playerBall;

	/// <summary>
	/// Every ball of both rows, thrown or not, in creation order; only reset removes entries, and
	/// refillBall reuses inactive ones.
	/// </summary>
	public List<Ball> _balls = new List<Ball>();

	private Vector3 _touchPos = Vector3.zero;
	/// <summary>
	/// Set when a selected ball is dragged above the 0.2 line; Update throws once a second has
	/// passed since _throwTrigerTime, so a finger held there still fires.
	/// </summary>
	private bool _isThrowTriger = false;
	private float _throwTrigerTime = 0;

	public int createBallCount { get; set; }

	public int throwBallCount { get; set; }

	public int perfectHitCount { get; set; }
	public int hitCount { get; set; }

	private float _touchTime = 0;
	private float _startPosY = 0;
	/// <summary>
	/// Throw strength from the last swipe, clamped to 1..5 when positive; Game's debug number keys
	/// also set it directly.
	/// </summary>
	public int power = 1;

	public bool isTouchAlert { get; set; }

	void Start () {
		InputManager.Instance.touchEvent += onTouch;
	}

	void OnDestroy() {
		InputManager.Instance.touchEvent -= onTouch;
	}

	void Update () {
		if (_isThrowTriger)
		{
			if (Time.time >= _throwTrigerTime + 1f)
			{
				_isThrowTriger = false;
				throwBall();
			}
		}
	}

	/// <summary>
	/// A challenge reset keeps the hit counters so they accumulate across rounds; each ball's
	/// fireball effect is turned off before it is destroyed.
	/// </summary>
	public void reset(bool isChallenge=false) {
		createBallCount = 0;
		throwBallCount = 0;

		if (!isChallenge) {
			perfectHitCount = 0;
			hitCount = 0;
		}

		foreach (Ball ball in _balls) {
			ball.setFireballEffect(false);
			Destroy(ball.gameObject);
		}

		_balls.Clear();
		isTouchAlert = false;
	}

	public void setBall(int player, int count) {
		int max = Mathf.Min(count, MAXIMUM_BALL_COUNT);
		// Offset that centres the row on x = 0: with count 3, pos = 2 * 0.5 * 0.4 = 0.4, so balls
		// land at 0.4, 0 and -0.4.
		float pos = (max-1) * 0.5f * BALL_SIZE;
		int posIdx = 0;

		int ballKind = 0;
		if (player == 1 && GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
			ballKind = GameManager.Instance.enemyBallType;
		}
		else {
			ballKind = PlayerInfo.Instance.equipBall;
		}

		// An out-of-range kind picks a random prefab; the int overload of Random.Range excludes
		// its upper bound, so the index stays valid.
		if(ballKind >= Def.BALL_PRODUCT_COUNT)
		{
			ballKind = Random.Range(0, Def.BALL_PRODUCT_COUNT);
		}
		for (int i = 0; i < count && i < MAXIMUM_BALL_COUNT; i++) {
			GameObject o = Instantiate(_ballPrefab[ballKind]);
			o.GetComponent<Ball>().reset();
			// idx restarts at 0 on every call, and the position is set in world space before
			// SetParent, which keeps the world position by default.
			o.transform.position = new Vector3(pos - posIdx * BALL_SIZE, 0f, 0f);
			o.transform.SetParent(_playerBall[player]);
			o.GetComponent<Ball>().idx = i;
			_balls.Add(o.GetComponent<Ball>());
			posIdx++;
			createBallCount++;
		}

		setFireballEffect(player, Game.Instance.isFireball);
	}

	public void setPlayer(int player) {
		for (int i = 0; i < _playerBall.Length; i++) {
			_playerBall[i].gameObject.SetActive(i == player);
		}
		setFireballEffect(player, Game.Instance.isFireball);
	}

	/// <summary>
	/// Tops up the current row after a throw: inactive balls are reset and reactivated first, then
	/// at most one new ball is made, up to four unthrown balls. MULTI and TWO_PLAYER never refill,
	/// and a finite supply stops refilling once createBallCount reaches mapTool._limit.
	/// </summary>
	public void refillBall() {
		if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI || GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER) {
			return;
		}

		if (!Game.Instance.isInfinityBall && createBallCount >= Game.Instance.mapTool._limit) {
			return;
		}

		int activeBallCount = 0;
		// New balls go left of the leftmost unthrown ball but never right of -0.9: with balls at
		// 0.4, 0 and -0.4, -0.8 is not below -0.9, so pos stays -0.9; a ball at -0.8 would move it
		// to -1.2.
		float pos = -0.9f;
		foreach (Ball ball in _balls) {
			if (!ball.gameObject.activeSelf) {
				continue;
			}

			if (!ball.isShoot) {
				activeBallCount++;
				if (ball.transform.position.x - BALL_SIZE < pos) {
					pos = ball.transform.position.x - BALL_SIZE;
				}
			}
		}

		int posIdx = 0;
		foreach (Ball ball in _balls) {
			if (activeBallCount >= MAXIMUM_BALL_COUNT) {
				break;
			}

			if (!ball.gameObject.activeSelf) {
				ball.reset();
				ball.transform.position = new Vector3(pos - posIdx * BALL_SIZE, 0f, 0f);
				ball.gameObject.SetActive(true);
				posIdx++;
				activeBallCount++;
				createBallCount++;
			}
		}

		if (activeBallCount < MAXIMUM_BALL_COUNT) {

			int ballKind = 0;
			if (Game.Instance.currentPlayer == Def.PLAYER_MULTI) {
				ballKind = GameManager.Instance.enemyBallType;
			}
			else {
				ballKind = PlayerInfo.Instance.equipBall;
			}

			if(ballKind >= Def.BALL_PRODUCT_COUNT)
			{
				ballKind = Random.Range(0, Def.BALL_PRODUCT_COUNT);
			}
			Ball ball = Instantiate(_ballPrefab[ballKind]).GetComponent<Ball>();
			// Game.currentPlayer is used directly as the row index, and the new ball takes the
			// next list position as its idx.
			ball.transform.SetParent(_playerBall[Game.Instance.currentPlayer]);
			// reset comes first: until Start, the ball's reset position is still zero.
			ball.reset();
			ball.transform.position = new Vector3(pos - posIdx * BALL_SIZE, 0f, 0f);
			ball.idx = _balls.Count;
			_balls.Add(ball);
			posIdx++;
			createBallCount++;
		}
	}

	public void replay(int idx)
	{
		foreach (Ball ball in _balls)
		{
			if (ball.transform.parent.Equals(_playerBall[1]) && ball.idx == idx)
			{			
				// The start x is shifted against the wind in proportion to target depth and
				// written back into ReplaySystem._startPos: wind 2 with the end at x 0, z 13 gives
				// sizeZ = 2 * 1 * 0.15 = 0.3 and a start x of -0.3, before clamping to the ready
				// area.
				float sizeZ = Game.Instance.wind * (ReplaySystem.Instance._endPos.z / 13f) * 0.15f;
				ReplaySystem.Instance._startPos.x = ReplaySystem.Instance._endPos.x - sizeZ;
				ReplaySystem.Instance._startPos.x = Mathf.Clamp(ReplaySystem.Instance._startPos.x, -Def.READY_AREA_LIMIT_X, Def.READY_AREA_LIMIT_X);				
				ball.transform.position = ReplaySystem.Instance._startPos;
				ball.setThrow(ReplaySystem.Instance._endPos, ReplaySystem.Instance._power, ReplaySystem.Instance._isFireball);
			}
		}
		// The fireball flag is spent whether or not a matching ball was found.
		Game.Instance.isFireball = false;
	}

	public bool isLeftBall() {
		foreach (Ball ball in _balls) {
			if (ball.gameObject.activeSelf && !ball.isShoot) {
				return true;
			}
		}
		return false;
	}

	public int getLeftBall(int player) {
		int activeBallCount = 0;
		foreach (Ball ball in _balls) {
			if (!ball.transform.parent.Equals(_playerBall[player])) {
				continue;
			}

			if (!ball.gameObject.activeSelf) {
				continue;
			}

			if (ball.isShoot) {
				continue;
			}
			activeBallCount++;
		}
		return activeBallCount;
	}

	public bool isShootingBall() {
		foreach (Ball ball in _balls) {
			if (ball.gameObject.activeSelf && ball.isShoot) {
				return true;
			}
		}
		return false;
	}

	public bool isPlayAble() {
		foreach (Ball ball in _balls) {
			if (ball.gameObject.activeSelf && ball.isAlive) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Throws by list position in _balls, not by Ball.idx, and skips the touch and mode checks of
	/// the private overload.
	/// </summary>
	public void throwBall(Vector3 targetPos, int index, int ballPower)
	{
		_selectBall = _balls[index];
		_selectBall.setThrow(targetPos, ballPower, Game.Instance.isFireball);
		Game.Instance.isFireball = false;
		throwBallCount++;
		Game.Instance.isShoot = true;
		_selectBall = null;
		refillBall();
	}

	private void throwBall()
	{
		// Touch throw, run on release or by Update after the hold delay; it needs a selection, a
		// touch above the 0.2 line and a ray hit on the RaycastTarget layer.
		if (_selectBall == null)
		{
			return;
		}

		if (_touchPos.y <= 0.2f) {
			return;
		}

		Ray ray = Camera.main.ViewportPointToRay(_touchPos);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, LayerMask.GetMask("RaycastTarget"), QueryTriggerInteraction.Collide)) //This function returns true or false depending on if an object it hits.
		{
			Vector3 inputPos = hitInfo.point;
			inputPos.y += 0.3f;
			Test.DrawLine(_selectBall.transform.position, inputPos, Color.red, 1f);
			// STAGE and CHALLENGE allow repeated throws, while other modes allow one per turn
			// through Game.isShoot; the ball's row must also be the one shown.
			if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE || GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE || Game.Instance.isShoot == false) {
				if (_selectBall.transform.parent.gameObject.activeSelf) {
					_selectBall.setThrow(inputPos, power, Game.Instance.isFireball);
					Game.Instance.isFireball = false;
					throwBallCount++;
					Game.Instance.isShoot = true;
				}
			}
			// Only a ray hit clears the selection here; refillBall runs either way.
			_selectBall = null;
		}

		refillBall();

		if (PlayerInfo.Instance.level == Def.TUTORIAL_THROW && throwBallCount == 1)
		{
			UIManager.Instance.closeAllPopup();
		}
	}

	/// <summary>
	/// Returns the idx of the first active ball in that row, even one already thrown, or -1 when
	/// there is none.
	/// </summary>
	public int getNextBallIndex(int player) {
		foreach (Ball ball in _balls) {
			if (!ball.transform.parent.Equals(_playerBall[player])) {
				continue;
			}

			if (!ball.gameObject.activeSelf) {
				continue;
			}
			return ball.idx;
		}
		return -1;
	}

	public Vector3 getTargetPos(int player, int index) {
		foreach (Ball ball in _balls) {
			if (ball.transform.parent.Equals(_playerBall[player]) && ball.idx == index) {
				return ball.transform.position;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Deactivates just the first active ball of the row, which is how a skipped or timed-out turn
	/// uses up a ball.
	/// </summary>
	public void setDisableBall(int player) {
		foreach (Ball ball in _balls) {
			if (!ball.transform.parent.Equals(_playerBall[player])) {
				continue;
			}

			if (!ball.gameObject.activeSelf) {
				continue;
			}
			ball.gameObject.SetActive(false);
			break;
		}
	}

	public void setFireballEffect(int player, bool isFireballEffect) {
		foreach (Ball ball in _balls) {
			if (!ball.transform.parent.Equals(_playerBall[player])) {
				continue;
			}

			if (!ball.gameObject.activeSelf) {
				continue;
			}

			if (ball.isShoot) {
				continue;
			}

			ball.setFireballEffect(isFireballEffect);
		}
	}

	public void setChallengeScore() {
		foreach (Ball ball in _balls) {
			if (!ball.gameObject.activeSelf) {
				continue;
			}

			if (!ball.isAlive) {
				continue;
			}

			if (ball.isShoot) {
				continue;
			}

			ball.setChallengeBallScore ();
		}
	}

	private void onTouch(TouchPhase phase, int id, float x, float y, float dx, float dy) {

		// In MULTI, input outside the local turn is ignored and raises isTouchAlert instead.
		if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI && Game.Instance.currentPlayer != Def.PLAYER_1) {
			
			isTouchAlert = true;
			return;
		}

		// Power is swipe speed since Began: height gained over time summed from Time.deltaTime per
		// event, times 3. Going from 0.1 to 0.5 in 0.2 s gives 0.4 / 0.2 * 3 = 6, clamped to 5; a
		// non-positive result is left unclamped.
		_touchTime += Time.deltaTime;
		if (y < 0.2f)
		{
			_touchTime = 0f;
		}
		power = (int)((y - _startPosY) / _touchTime * 3f);
		
		if (power > 0)
		{
			power = Mathf.Clamp(power, 1, 5);
		}

		if (phase == TouchPhase.Began) {
			_touchTime = 0f;
			_startPosY = y;
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(x, y, 0f));
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL))) //This function returns true or false depending on if an object it hits.
			{
				// Only a ball whose own power is 0 can be picked up.
				if (hitInfo.collider.GetComponent<Ball>().power == 0)
					_selectBall = hitInfo.collider.GetComponent<Ball>();
			}
		} else if (phase == TouchPhase.Moved) {
			_touchPos = new Vector3(x, y, 0f);

			if (y <= 0.2f)
			{
				if (_selectBall != null)
				{
					// Below the line the ball is steered sideways: its velocity is twice the
					// offset to the finger's point at depth 6, with y kept and z set to 0.
					Vector3 t = Camera.main.ViewportToWorldPoint(new Vector3(x, y, 6));
					t.y = _selectBall.transform.localPosition.y;
					t.z = 0;
					Vector3 direction = t - _selectBall.transform.localPosition;	
					_selectBall.GetComponent<Rigidbody>().velocity = direction * 2;				
				}
			}
			else if (_selectBall != null && !_isThrowTriger)
			{
				// Crossing the line starts the one-second timer checked in Update.
				_isThrowTriger = true;
				_throwTrigerTime = Time.time;
			}
		} else {
			// Any other phase, Stationary included, throws if the finger is above the line, then
			// drops the selection and the timer.
			if (_selectBall != null && y > 0.2f) {
				_touchPos = new Vector3(x, y, 0f);
				throwBall();
			}
			_isThrowTriger = false;
			_selectBall = null;
		}
	}
}
