/*
 * Moves a thrown ball along a three-point Bezier curve by setting its rigidbody velocity every
 * physics step, then hands it back to gravity when the curve ends or something is hit. reset puts
 * the ball back at its start pose and must run before each throw. setThrow then builds the curve,
 * applies power, wind and fireball settings, and starts a five-second game-over check. Collision
 * and trigger handlers count hits on Game.Instance.ballManager and stop the trail effects. Leaving
 * the play area sends the recorded throw to the opponent in multiplayer and schedules the turn or
 * game-over step three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour {
	public int idx{ get; set; }
	[SerializeField] GameObject _effectNormal;
	[SerializeField] GameObject _effectIron;
	[SerializeField] GameObject _effectWood;
	public bool isHit{ get; set; }

	public bool isHitGround{ get; set; }
	/// <summary>
	/// Fraction of the curve covered in the fast phase of FixedUpdate; the rest is flown at a fixed
	/// slow rate. It is static, so every ball shares it.
	/// </summary>
	public static float SPEED_LINE = 0.9f;
	bool _isBezierMove;
	/// <summary>
	/// True from setThrow until reset clears the curve, even after the flight along it has ended.
	/// </summary>
	public bool isShoot {
		get{ 
			if (_bezierLine == null)
				return false;
			else
				return true;
		}
	}
	Vector3[] _bezierLine = null;
	float _percent;

	/// <summary>
	/// 0 after reset and at least 1 after setThrow; a fireball throw forces it to 5, and 5 or more
	/// counts as a perfect shot.
	/// </summary>
	int _power;

	public bool isAlive{ get; set; }
	[SerializeField] PanelScore _effectScore;
	[SerializeField] ParticleSystem _effectFireball;
	[SerializeField] ParticleSystem _effectShine;
	[SerializeField] ParticleSystem _effectTail;
	bool _isHitPerfect = false;

	public bool isFireball{ get; set; }
	float originalMass{ get; set; }
	float originalRadius{ get; set; }

	public int power {
		get{ return _power; }
	}

	Rigidbody _rBody;

	/// <summary>
	/// Looks up the Rigidbody on first use and caches it.
	/// </summary>
	Rigidbody rBody {
		get {
			if (_rBody == null)
				_rBody = GetComponent<Rigidbody> ();
			return _rBody;
		}
	}
	[SerializeField] AudioClip _soundFireballFire;
	[SerializeField] AudioClip _soundBallTail;
	bool _isEffectAble = true;
	bool _isHitGroundSound = false;
	[SerializeField] AudioClip _soundballHitGround;
	Vector3 _resetPos = Vector3.zero;

	void Awake() {
		// Kept so reset can undo the heavier mass and larger collider set by a fireball throw.
		originalMass = rBody.mass;
		originalRadius = GetComponent<SphereCollider> ().radius;
	}

	void Start() {
		// Captured in Start, so the scene's placement becomes the position reset returns to.
		_resetPos = transform.position;
	}

	public void reset() {
		rBody.isKinematic = true;
		transform.position = _resetPos;
		rBody.isKinematic = false;
		// While waiting, the ball can only slide along X and spin around Z, which matches the
		// X-only drift in FixedUpdate.
		rBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rBody.useGravity = true;
		rBody.mass = originalMass;
		gameObject.GetComponent<SphereCollider> ().radius = originalRadius;
		transform.localEulerAngles = Vector3.zero;

		_power = 0;
		_isBezierMove = false;
		_bezierLine = null;
		isHit = false;
		isHitGround = false;
		_isHitPerfect = false;
		isAlive = true;
		isFireball = false;
		// The waiting ball shows the fireball effect whenever the game is in fireball mode.
		setFireballEffect (Game.Instance.isFireball);
		gameObject.layer = LayerMask.NameToLayer (Def.MASK_BALL);
		_isEffectAble = true;
		_isHitGroundSound = false;
	}

	public void setThrow(Vector3 targetPos, int power, bool isFireballThrow) 
	{
		_percent = 0f;
		_power = power;
		if (_power <= 0)
			_power = 1;

		float dz = targetPos.z - transform.position.z;
		// The control point is raised by dz*(0.2 - 0.02*power), using the raw argument before
		// clamping. With dz 10 this is 1.8 at power 1 and 1.0 at power 5, so harder throws fly
		// flatter.
		Vector3 medPos = (transform.position + targetPos) * 0.5f + new Vector3 (0f, dz * 0.2f - power * dz * 0.02f, 0f);
		// Wind only shifts throws in single modes or for player 1 in multiplayer, and never during
		// fireball or freeze. For example, wind 2 and target z 13 give dx = 2*1*0.15 = 0.3.
		if (GameManager.Instance.gameMode != GameManager.GameMode.MULTI || Game.Instance.currentPlayer == Def.PLAYER_1) {
			if (!Game.Instance.isFireball && !Game.Instance.isFreeze) {
				float dx = Game.Instance.wind * (targetPos.z / 13f) * 0.15f;
				targetPos.x += dx;
			}
		}

		Vector3[] line = new Vector3[]{ transform.position, medPos, targetPos };
		_bezierLine = line;

		if (isFireballThrow) {
			// This override comes after the curve is built, so the curve height still uses the
			// power that was passed in.
			_power = 5;
			isFireball = isFireballThrow;
			rBody.mass = 1000;
			gameObject.GetComponent<SphereCollider> ().radius = originalRadius * 1.4f;
			gameObject.layer = LayerMask.NameToLayer (Def.MASK_FIREBALL);
		}
		if (isFireballThrow) {
			SoundManager.PlaySound (_soundFireballFire, 1f);
		} else if (_power >= 5) {
			SoundManager.PlaySound (_soundBallTail, 1f);
			_effectShine.Play ();
			_effectTail.Play ();
		}
		_isBezierMove = true;
		rBody.useGravity = false;
		rBody.constraints = RigidbodyConstraints.None;
		Bezier.drawLine (_bezierLine, Color.yellow, 5);
		// Runs on every throw and ends the ball's life after five seconds wherever it is.
		StartCoroutine (checkThrowGameOver ());

		// Only the first throw since ReplaySystem's throw info was reset gets recorded. The end
		// position is stored after the wind offset.
		if( Game.Instance.isMyTurn && ReplaySystem.Instance._power == 0 ) {
			ReplaySystem.Instance._startPos = transform.position;
			ReplaySystem.Instance._endPos = targetPos;
			ReplaySystem.Instance._ballIndex = idx;
			ReplaySystem.Instance._power = _power;
		}
	}

	void FixedUpdate() {
		if (_isBezierMove) {
			float dz = _bezierLine [2].z - _bezierLine [0].z;
			// A longer throw advances more slowly: dz 14 gives speed 1 and dz 28 gives 0.5.
			float speed = 14f / dz;
			if (_percent < SPEED_LINE) {
				float pow = 1;
				// Any power outside 1 to 5 keeps pow at 1.
				switch (_power) {
				case 1: case 2:
					pow = 0.4f;
					break;
				case 3: case 4:
					pow = 3f;
					break;
				case 5:
					pow = 125f;
					break;
				}
				// At power 5 the rate is 126*speed per second, so one fixed step usually reaches
				// the cap. At power 1 the rate is 1.4*speed.
				_percent += Time.deltaTime * (1f + pow) * speed;

				// The cap keeps the fast phase from skipping past the slow final stretch.
				if (_percent > SPEED_LINE)
					_percent = SPEED_LINE;
			} else {
				float speed2 = 0.5f;
				// With speed 1, the last 0.1 of the curve takes 0.2 seconds.
				_percent += Time.deltaTime * speed2 * speed;
			}

			if (_percent >= 1f) {
				_isBezierMove = false;
				rBody.useGravity = true;
			}

			Vector3 nextPos = Bezier.GetPosition (_bezierLine, _percent);
			// Velocity is set in proportion to the gap to the next curve point instead of moving
			// the transform directly, so the physics engine still resolves contacts.
			rBody.velocity = (nextPos - transform.position) * 10f;
		} else if (_bezierLine == null) {
			if (transform.position.x < -Def.READY_AREA_LIMIT_X || transform.position.x > Def.READY_AREA_LIMIT_X) {
				if (!Input.anyKey) {
					Vector3 targetPos = transform.position;
					targetPos.x = 0.5f;
					// The speed grows with distance; for example, x 2 gives 0.5*1.6 = 0.8, doubled
					// in infinity-ball mode.
					float speed = 0.5f * Mathf.Abs (0.4f - transform.position.x);
					if (Game.Instance.isInfinityBall)
						speed = speed * 2;
					rBody.velocity = (targetPos - transform.position).normalized * speed;
				}
			}
		}
	}

	void LateUpdate() {
		if (_effectShine.isPlaying) 
		{
			// Places the shine effect slightly toward the camera, scaled by the ball's size.
			Vector3 nextPos = Vector3.MoveTowards(transform.position, Camera.main.transform.position, 0.2f * transform.localScale.x);
			_effectShine.transform.position = nextPos;
		}

		if (!Game.Instance.isFireball && !isFireball)
			setFireballEffect (false);
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer ("ReadyArea"))
			return;

		// Shifts the other object's layer into a bit and tests it against the ball and fireball
		// masks, so balls touching each other are ignored.
		if ((1 << collision.gameObject.layer & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) != 0)
			return;

		// Only one impact effect is spawned per life; reset re-enables it.
		if (_isEffectAble) {
			_isEffectAble = false;
			if (power < 5) {
				Instantiate (_effectNormal, transform.position, Quaternion.Euler (0, 0, 0));
			} else if (collision.gameObject.CompareTag("Obstacle_Iron") || collision.gameObject.CompareTag("Iron")) {
				Instantiate (_effectIron, collision.contacts[0].point, Quaternion.Euler (0, 0, 0));
			} else {
				Instantiate (_effectWood, transform.position, Quaternion.Euler (0, 0, 0));
			}
		}

		// Any contact not tagged as an obstacle or ball counts as ground.
		if ( !collision.gameObject.CompareTag ("Obstacle") 
		  && !collision.gameObject.CompareTag ("Obstacle_Iron") 
		  && !collision.gameObject.CompareTag ("Ball")
			&&  !collision.gameObject.CompareTag ("ReadyArea")) {

			isHitGround = true;
			// The flag is set after every collision, so this sound plays only when ground is the
			// first thing touched.
			if (!_isHitGroundSound) {
				SoundManager.PlaySound (_soundballHitGround, 1f);
			}
		} else {
			// Each obstacle contact adds to hitCount until a power-5-or-more hit also counts as
			// perfect and stops further counting.
			if (!_isHitPerfect) {
				Game.Instance.ballManager.hitCount++;
				if (_power >= 5) {
					Game.Instance.ballManager.perfectHitCount++;
					_isHitPerfect = true;
				}
			}
			if (_effectShine.isPlaying)
				_effectShine.Stop (true);
			
			if (_effectTail.isPlaying)
				_effectTail.Stop ();

			if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI && !Game.Instance.isMyTurn)
				Game.Instance._multiPanel.setHit ();
		}
		_isHitGroundSound = true;
		// Any counted collision ends the curve flight and gives control back to gravity.
		_isBezierMove = false;
		rBody.useGravity = true;

	}

	void OnTriggerEnter(Collider other) {
		if (other.tag.CompareTo ("MultiBg") == 0 && GameManager.Instance.gameMode == GameManager.GameMode.MULTI && !Game.Instance.isMyTurn) {
			Game.Instance._multiPanel.setHit ();
		}
		// Only obstacle and ready-area triggers count as hits below.
		if (!other.gameObject.CompareTag ("Obstacle") 
		 && !other.gameObject.CompareTag ("Obstacle_Iron")
			&& !other.gameObject.CompareTag ("ReadyArea"))
			return;

		if (!_isHitPerfect ) {
			Game.Instance.ballManager.hitCount++;
			if (_power >= 5) {
				Game.Instance.ballManager.perfectHitCount++;
				_isHitPerfect = true;
			}
		}
		if (_effectShine.isPlaying)
			_effectShine.Stop (true);
		
		if (_effectTail.isPlaying)
			_effectTail.Stop ();

		if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI && !Game.Instance.isMyTurn)
			Game.Instance._multiPanel.setHit ();
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag ("PlayArea")) {
			if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI && Game.Instance.isMyTurn) {
				// The packet holds the tag byte Def.MULTI_DATA, then index, power, three flag
				// bytes, and six 4-byte floats (start then end x, y, z) in host byte order. After
				// those come a count byte and one byte per target index, for 31+n bytes in all.
				// Casts to byte keep only the low 8 bits.
				List<byte> endData = new List<byte> ();
				endData.Add ((byte)ReplaySystem.Instance._ballIndex);
				endData.Add ((byte)ReplaySystem.Instance._power);
				endData.Add ((byte)((ReplaySystem.Instance._isFireball) ? 1 : 0));
				endData.Add ((byte)((ReplaySystem.Instance._isRight) ? 1 : 0));
				endData.Add ((byte)((ReplaySystem.Instance._isDown) ? 1 : 0));
				byte[] strart_x = BitConverter.GetBytes (ReplaySystem.Instance._startPos.x);
				for (int i = 0; i < strart_x.Length; i++) {
					endData.Add (strart_x [i]);
				}
				byte[] start_y = BitConverter.GetBytes (ReplaySystem.Instance._startPos.y);
				for (int i = 0; i < start_y.Length; i++) {
					endData.Add (start_y [i]);
				}
				byte[] start_z = BitConverter.GetBytes (ReplaySystem.Instance._startPos.z);
				for (int i = 0; i < start_z.Length; i++) {
					endData.Add (start_z [i]);
				}
				byte[] end_x = BitConverter.GetBytes (ReplaySystem.Instance._endPos.x);
				for (int i = 0; i < end_x.Length; i++) {
					endData.Add (end_x [i]);
				}
				byte[] end_y = BitConverter.GetBytes (ReplaySystem.Instance._endPos.y);
				for (int i = 0; i < end_y.Length; i++) {
					endData.Add (end_y [i]);
				}
				byte[] end_z = BitConverter.GetBytes (ReplaySystem.Instance._endPos.z);
				for (int i = 0; i < end_z.Length; i++) {
					endData.Add (end_z [i]);
				}
				endData.Add ((byte)ReplaySystem.Instance._targetIndex.Count);
				for (int i = 0; i < ReplaySystem.Instance._targetIndex.Count; i++) {
					endData.Add ((byte)ReplaySystem.Instance._targetIndex [i]);
				}
				byte[] sended = new byte[endData.Count+1];
				sended [0] = Def.MULTI_DATA;
				for (int i = 0; i < endData.Count; i++) {
					sended [i + 1] = endData [i];
				}
				string log = string.Empty;
				for (int i = 0; i < sended.Length; i++) {
					log = string.Format ("{0}, {1}", log, sended [i]);
				}
				Adapter.Instance.send (MESSAGE.DATA, sended);
				// Clearing replay power lets setThrow record the next throw.
				ReplaySystem.Instance.resetThrowInfo ();
				ReplaySystem.Instance.resetHitInfo ();
			}
			StartCoroutine (checkGameOver ());
		}
	}

	IEnumerator checkGameOver() 
	{
		yield return new WaitForSeconds (3f);
		gameObject.SetActive (false);
		isAlive = false;
		// Multiplayer-style modes pass the turn, while the other modes check whether the game has
		// ended.
		if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER || GameManager.Instance.gameMode == GameManager.GameMode.MULTI) {
			Game.Instance.setNextTurn (false);
		} else {
			Game.Instance.checkGameOver ();
		}
	}

	IEnumerator checkThrowGameOver() {
		yield return new WaitForSeconds (5f);
		isAlive = false;
		Game.Instance.checkGameOver ();
	}

	public void setFireballEffect(bool isFireball) 
	{
		// Turning the effect off stops it and cycles its GameObject's active state.
		if (isFireball) {
			_effectFireball.Play ();
		} else {
			_effectFireball.Stop ();
			_effectFireball.gameObject.SetActive (false);
			_effectFireball.gameObject.SetActive (true);
		}
	}

	public void setChallengeBallScore() 
	{
		PanelScore cScore = Instantiate (_effectScore, transform.position, Quaternion.Euler (0, 0, 0));
		// Shrinks the spawned score popup on X and Y before it shows the value 3; the same 3 is
		// added to the score.
		cScore.transform.localScale = new Vector3 (0.01f, 0.01f, 1f);
		cScore.setNum (3, 80);
		Game.Instance.score += 3;
	}
}
