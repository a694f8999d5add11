/*
 * Runs one round as a scene singleton that tracks turns, score, time and items and decides when
 * the round is won, lost or passed on. Each frame Update advances playTime, whose setter enforces
 * the stage time limit and the per-turn limit. On the remote turn in MULTI it replays one queued
 * network message or lets Computer act. Turn changes go through setNextTurn, which calls
 * checkGameOver first, then switches currentPlayer, restarts the turn clock and shows the new
 * player's balls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {

	/// <summary>
	/// Looked up with FindObjectOfType on first access and cached.
	/// </summary>
	public static Game Instance
	{
		get
		{
			init();
			return _instance;
		}
	}

	public MultiPanel _multiPanel;
	[SerializeField] private BallManager _ballManager = null;
	[SerializeField] private ObstacleManager _obstacleManager = null;
	[SerializeField] private Maptool _mapTool = null;
	[SerializeField] private Computer _computer = null;

	[SerializeField] TextAsset _starData = null;

	[SerializeField] AudioClip _soundFireballUse;
	[SerializeField] AudioClip _soundFreezeUse;
	[SerializeField] AudioClip _soundContinue;
	[SerializeField] AudioClip _soundTurnOver;
	private static Game _instance = null;

	private static void init() {
		if (_instance == null) {
			_instance = FindObjectOfType<Game>();
		}
	}

	void Awake() {
	}

	/// <summary>
	/// The serialized reference is preferred; a missing one is found in the scene and cached.
	/// </summary>
	public BallManager ballManager {
		get {
			if (_ballManager == null) {
				_ballManager = FindObjectOfType<BallManager>();
			}
			return _ballManager;
		}
	}

	public ObstacleManager obstacleManager {
		get {
			if (_obstacleManager == null) {
				_obstacleManager = FindObjectOfType<ObstacleManager>();
			}
			return _obstacleManager;
		}
	}

	public Maptool mapTool {
		get {
			if (_mapTool == null) {
				_mapTool = FindObjectOfType<Maptool>();
			}
			return _mapTool;
		}
	}

	public Computer computer {
		get {
			if (_computer == null) {
				_computer = FindObjectOfType<Computer>();
			}
			return _computer;
		}
	}

	void Start () {
		InputManager.Instance.keyEvent += onKey;
		isIngame = false;
		PlayerInfo.Instance.isFirstTime = false;
	}

	void OnDestroy() {
		InputManager.Instance.keyEvent -= onKey;
	}

	private float _playTime = 0f;
	void Update () {

		if (isGameOver || !isIngame) {
			return;
		}

		// STAGE time stops while a freeze is active, CHALLENGE keeps no clock here, and other
		// modes count only while no ball is in flight.
		if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE) {
			if(!isFreeze) {
				playTime += Time.deltaTime;
			}
		}
		else if (GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE) {
			return;
		} else {
			// 공 날아가는 중에는 아무것도 안함.
			if (!ballManager.isShootingBall()) {
				playTime += Time.deltaTime;
			}

			if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
				// 상대 턴 일때.
				if (currentPlayer == Def.PLAYER_MULTI) {
					if(GameManager.Instance.multiData.Count > 0) {
						Debug.Log("multiData Count : " + GameManager.Instance.multiData.Count);
						// One message per frame. A ball message holds Def.MULTI_DATA, then ball
						// index, power and three flags in bytes 1 to 5, start and end as three
						// floats each in bytes 6 to 29, a target count in byte 30 and that many
						// target bytes; with a count of 2 it needs at least 33 bytes or it is
						// logged and dropped.
						byte[] data = GameManager.Instance.multiData.Dequeue();
						if (data == null || data.Length == 0 || (data[0] == Def.MULTI_DATA && (data.Length < 31 || data.Length < 31 + data[30]))) {
							Debug.Log("invalid multiData length");
						}
						else if(data[0] == Def.MULTI_DATA) { // ball
							ReplaySystem.Instance.resetHitInfo();
							ReplaySystem.Instance.resetThrowInfo();
							ReplaySystem.Instance._ballIndex = data[1];
							ReplaySystem.Instance._power = data[2];
							ReplaySystem.Instance._isFireball = data[3] == 1;
							ReplaySystem.Instance._isRight = data[4] == 1;
							ReplaySystem.Instance._isDown = data[5] == 1;

							float x;
							float y;
							float z;

							// BitConverter reads in the machine's byte order, so sender and
							// receiver must share it.
							x = System.BitConverter.ToSingle(data, 6);
							y = System.BitConverter.ToSingle(data, 10);
							z = System.BitConverter.ToSingle(data, 14);
							ReplaySystem.Instance._startPos = new Vector3(x, y, z);

							x = System.BitConverter.ToSingle(data, 18);
							y = System.BitConverter.ToSingle(data, 22);
							z = System.BitConverter.ToSingle(data, 26);
							ReplaySystem.Instance._endPos = new Vector3(x, y, z);

							int count = data[30];
							ReplaySystem.Instance._targetIndex.Clear();
							for (int i = 0; i < count; i++) {

								ReplaySystem.Instance._targetIndex.Add(data[31 + i]);
							}
							Debug.Log("shoot multi ball");
							ReplaySystem.Instance.replay();
						}
						else if (data[0] == Def.MULTI_SKIP) { // skip
							// A skip uses up one of the opponent's balls and passes the turn as a
							// time-up.
							ballManager.setDisableBall(1);
							setNextTurn(true);
						}
					}
					else {
						// With nothing queued, checkAI runs; it returns at once unless
						// GameManager.isComputer is set.
						computer.checkAI();
					}
				}
			}
		}
	}

	/// <summary>
	/// Debug keys: queue a skip message, trigger AI throws, set throw power 1 to 5, or shift
	/// clearLevel.
	/// </summary>
	public void onKey(KeyCode keyCode) {
		switch (keyCode) {
		case KeyCode.Q:
			UUID.M_Create_UUID();
			break;
		case KeyCode.W:
			byte si = 0x01;
			string dataString = string.Format("{0,2:X2}", si);
			Debug.Log("data : " + dataString);

			break;
		case KeyCode.E:
			Adapter.Instance.receive(12);
			break;
		case KeyCode.R:
			computer.setHighTarget();
			break;
		case KeyCode.T:
			computer.setRandomTarget();
			break;
		case KeyCode.Y:
			byte[] data = new byte[1];
			data[0] = Def.MULTI_SKIP;
			GameManager.Instance.multiData.Enqueue(data);
			break;
		case KeyCode.Alpha1:
			_ballManager.power = 1;
			break;
		case KeyCode.Alpha2:
			_ballManager.power = 2;
			break;
		case KeyCode.Alpha3:
			_ballManager.power = 3;
			break;
		case KeyCode.Alpha4:
			_ballManager.power = 4;
			break;
		case KeyCode.Alpha5:
			_ballManager.power = 5;
			break;
		case KeyCode.RightBracket:
			PlayerInfo.Instance.clearLevel++;
			break;
		case KeyCode.LeftBracket:
			PlayerInfo.Instance.clearLevel--;
			break;
		}
	}

	public bool isInfinityBall { get; set; }

	public float playTime {
		get {
			return _playTime;
		}
		set {
			_playTime = value;
			// The setter also enforces time limits. In STAGE with infinite balls, going past
			// _limit seconds ends the game.
			if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE) {
				if (isInfinityBall) {
					if (playTime > mapTool._limit) {
						checkGameOver();
					}
				}
			} else {
				// In other modes a turn runs out after Def.TURN_LIMIT_TIME: on the local turn a
				// ball is dropped, MULTI sends a skip, and the turn passes. On the other turn
				// TWO_PLAYER passes the same way, while other modes wait until 20 seconds and also
				// send LEFT_ROOM.
				if (_playTime > Def.TURN_LIMIT_TIME) {
					if (isMyTurn) {
						ballManager.setDisableBall(0);
						if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
							byte[] data = new byte[1];
							data[0] = Def.MULTI_SKIP;
							Adapter.Instance.send(MESSAGE.DATA, data);
						}
						setNextTurn(true);
					} else {
						if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER) {
							ballManager.setDisableBall(1);
							setNextTurn(true);
						} else {
							if (_playTime > 20f) {
								ballManager.setDisableBall(1);
								setNextTurn(true);
								Adapter.Instance.send(MESSAGE.LEFT_ROOM);
							}
						}
					}
				}
			}
		}
	}

	public int missionFruitB { get; set; }
	public int missionFruitM { get; set; }
	public int missionFruitS { get; set; }

	public int getTargetCount() {
		int count = 0;
		if (GameManager.Instance.gameType == GameManager.GameType.CAN) {
			count = getCanCount();
		}
		else if (GameManager.Instance.gameType == GameManager.GameType.FRUITS) {
			count = missionFruitB + missionFruitM + missionFruitS + obstacleManager.getLeftFruitsCount();
		}
		else {

			count = Instance.mapTool._missionValue - Instance.score;
		}
		// Remaining targets: non-warning cans, the fruit missions plus fruits left, or the score
		// still short of _missionValue, never below 0.
		return Mathf.Max(0, count);
	}

	public int score { get; set; }
	public int enemyScore { get; set; }
	public bool isMyTurn {
		get {
			return currentPlayer == Def.PLAYER_1;
		}
	}
	public int currentPlayer { get; set; }
	public bool isShoot { get; set; }

	public float wind { get; set; }

	public bool isGameOverPopup { get; set; }
	public bool isGameOver { get; set; }
	public bool isIngame { get; set; }
	public int isWin { get; set; }
	public int continueCount { get; set; }
	public bool isMultiEvent { get; set; }
	public bool isEventBetting { get; set; }

	public int bettingPrice { get; set; }

	public Vector2 getStarData(int level) {
		Vector2 starScore = Vector2.zero;
		string s = _starData.text;
		string[] lineString = s.Split(new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
		// Empty lines are dropped before indexing, so level 1 reads the first non-empty line;
		// columns 1 and 2 are scaled by 0.01, so a line of 3,150,300 gives (1.5, 3).
		string[] firstLine = lineString[level-1].Split(new char[] {','});
		starScore.x = float.Parse(firstLine[1]) * .01f;
		starScore.y = float.Parse(firstLine[2]) * .01f;

		return starScore;
	}

	public void reset() {
		mapTool.load(PlayerInfo.Instance.level);
	}

	public void resetData(bool isChallenge=false) {
		isGameOverPopup = false;
		isGameOver = false;
		// Assigning playTime runs its setter, which triggers nothing at 0.
		playTime = 0;
		isShoot = false;
		if (!isChallenge) {
			score = 0;
			enemyScore = 0;
			Instance.continueCount = 0;
		}
		ballManager.reset(isChallenge);
		mapTool.StopAllCoroutines();
	}

	public void checkGameOver() {
		// The outcome is decided once per popup and only in play. A challenge clear shows its
		// popup and scores leftover balls without ending the game; any other clear is a win. Out
		// of balls or time, STAGE and CHALLENGE offer a continue as a loss, while other modes
		// compare scores, and MULTI keeps a result already set.
		if (isGameOverPopup == true) {
			return;
		}

		if (isIngame == false) {
			return;
		}

		if (checkClear()) {
			if (GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE) {
				UIManager.Instance.showPopup(UIScreens.POPUP_CHALLENGE_CLEAR, 0, true);
				ballManager.setChallengeScore ();
			} else {

				isGameOver = true;
				isGameOverPopup = true;

				isWin = Def.WIN;
				UIManager.Instance.showPopup(UIScreens.POPUP_GAMEOVER, 0, true);
			}
		} else if (!checkPlayAble()) {

			if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE || GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE) {
				isWin = Def.LOSE;

				UIManager.Instance.showPopup(UIScreens.POPUP_CONTINUE, 0, true);
			} else if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
					if (!isGameOver) {
						isWin = score == enemyScore ? Def.DRAW : score > enemyScore ? Def.WIN : Def.LOSE;
					}
					UIManager.Instance.showPopup(UIScreens.POPUP_GAMEOVER, 0, true);
			} else {
				isWin = score == enemyScore ? Def.DRAW : score > enemyScore ? Def.WIN : Def.LOSE;
				UIManager.Instance.showPopup(UIScreens.POPUP_GAMEOVER, 0, true);
			}
			 
			 isGameOver = true;
			 isGameOverPopup = true;
		}
	}

	private bool checkClear() {
		// Only STAGE and CHALLENGE can be cleared; game types not listed never count as cleared.
		if (GameManager.Instance.gameMode != GameManager.GameMode.STAGE && GameManager.Instance.gameMode != GameManager.GameMode.CHALLENGE) {
			return false;
		}

		bool isClear = false;
		switch (GameManager.Instance.gameType) {
		case GameManager.GameType.CAN:
			isClear = !obstacleManager.isLeftObstacle();
			break;
		case GameManager.GameType.PANEL:
		case GameManager.GameType.PLATE:
		case GameManager.GameType.RTARGET:
		case GameManager.GameType.PARASUIT:
		case GameManager.GameType.HTARGET:
		case GameManager.GameType.DRUM:
			isClear = score >= mapTool._missionValue;
			break;
		case GameManager.GameType.FRUITS:
			isClear = missionFruitB == 0 && missionFruitM == 0 && missionFruitS == 0 && !obstacleManager.isLeftObstacle();
			break;
		}
		return isClear;
	}

	private bool checkPlayAble() {
		bool isPlayAble = false;

		if (isInfinityBall) {
			// Infinite balls get 0.5 s of grace: with _limit 30 the setter calls checkGameOver
			// from just past 30, but the round ends only past 30.5.
			isPlayAble = playTime <= mapTool._limit + 0.5f;
		} else {
			if (ballManager.isPlayAble()) {
				isPlayAble = true;
			}
		}
		// A game already over is never playable.
		return isPlayAble && !isGameOver;
	}

	public int getCanCount() {
		int count = 0;
		Can[] cans = FindObjectsOfType<Can>();
		foreach (Can can in cans) {
			if (can._obstacleType != Obstacle.ObstacleType.CAN_WARNING) {
				count++;
			}
		}

		return count;
	}

	public void setNextTurn(bool isTimeUp) {
		checkGameOver();

		if (isGameOver) {
			return;
		}

		SoundManager.PlaySound(_soundTurnOver, 1f);

		// From PLAYER_1 the turn goes to PLAYER_2 or PLAYER_MULTI by mode and stays put in other
		// modes; any other player hands back to PLAYER_1.
		if (currentPlayer == Def.PLAYER_1) {
			if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER) {
				currentPlayer = Def.PLAYER_2;
			} else if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
				currentPlayer = Def.PLAYER_MULTI;
			}
		} else {
			currentPlayer = Def.PLAYER_1;
		}

		isShoot = false;

		if(isTimeUp)
			UIManager.Instance.showPopup(UIScreens.POPUP_TIMEUP, 0, true);
		else
			UIManager.Instance.showPopup(UIScreens.POPUP_TURN_ALERT, 0, true);

		// Restarting the clock after the switch keeps the playTime setter from ending the new turn
		// at once.
		playTime = 0;
		ballManager.setPlayer(isMyTurn ? 0 : 1);
	}

	public void continueGame(bool isFree) {
		SoundManager.PlaySound(_soundContinue, 1f);
		// With infinite balls the clock is pulled back to _limit and 5 seconds are added.
		// Otherwise _limit, the creation cap in refillBall, rises by 2 to match the two balls
		// setBall counts: 10 made with limit 10 becomes 12 and 12. Free continues are not counted.
		if (isInfinityBall) {
			if (playTime > mapTool._limit) {
				playTime = mapTool._limit;
			}
			mapTool._limit += 5;
		} else {
			ballManager.setBall(0, 2);
			mapTool._limit += 2;
		}
		isGameOver = false;
		isGameOverPopup = false;

		if (!isFree) {
			continueCount++;
		}
	}

	public void itemFireball() {
		// The flag is spent by the next throw; the glow goes on the current player's unthrown
		// balls.
		isFireball = true;
		SoundManager.PlaySound(_soundFireballUse, 1f);
		
		ballManager.setFireballEffect(currentPlayer, true);
	}

	public void itemFreeze() {
		// Stops the STAGE clock for 5 seconds.
		isFreeze = true;
		SoundManager.PlaySound(_soundFreezeUse, 1f);
		StartCoroutine(resetFreeze());
	}

	IEnumerator resetFreeze() {
		yield return new WaitForSeconds(5f);
		isFreeze = false;
	}

	public bool isFreeze { get; set; }
	public bool isFireball { get; set; }
}
