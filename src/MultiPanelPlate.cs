/*
 * One numbered plate of the two-player board, hung on a HingeJoint and kept kinematic until a ball
 * knocks it. A hit either tips it around a corner hinge or, when it breaks, removes the hinge so
 * it falls free, credits its number to the player or the opponent and spawns a floating
 * PanelScore. Each live hit is also written into ReplaySystem, so hit() can repeat the same
 * outcome later without physics deciding it. Start caches the hinge's connected anchor so reset
 * can rebuild a destroyed hinge in its old place.
 */
using UnityEngine;

/// <summary>
/// 판넬
/// </summary>
public class MultiPanelPlate : MonoBehaviour
{
    //Public
    public int num
    {
        get
        {
            return _num;
        }
    }

    //Private
    [SerializeField]
    private GameObject _panelScore;
    [SerializeField]
    private FireballTagMultiPanel _fireballTag;

    /// <summary>
    /// _num is the value credited when the plate breaks; it is set only through setNumber.
    /// </summary>
    private int _num;
    [SerializeField]
    private TextMesh _text;

    //Protected

    //===============================================================
    //+++++++++++++++***** Private Function Start *****+++++++++++++++
    //===============================================================
    #region Private Function
    #endregion
    //================================================================
    //-----------------***** Private Function End *****----------------
    //================================================================

    //==================================================================
    //+++++++++++++++***** Protected Function Start *****+++++++++++++++
    //==================================================================
    #region Protected Function
    #endregion
    //================================================================
    //-----------------***** Protected Function End *****---------------
    //================================================================

    //============================================================
    //+++++++++++++++***** Public Start *****+++++++++++++++
    //============================================================
    #region Public Function


    public int _index;

    Rigidbody _rBody;
    /// <summary>
    /// The Rigidbody is looked up on first use and cached for later calls.
    /// </summary>
    protected Rigidbody rBody
    {
        get
        {
            if (_rBody == null)
            {
                _rBody = GetComponent<Rigidbody>();
            }
            return _rBody;
        }
    }

    void Start()
    {
        init();
    }

    Vector3 defaultConnectAnchor = Vector3.zero;
    /// <summary>
    /// A plate breaks on its second hit, or on the first hit from a ball with power above 4; a
    /// broken plate has hp 0 until reset.
    /// </summary>
    int _hp = 2;
    public void init()
    {
        HingeJoint hj = GetComponent<HingeJoint>();
        // The anchor is cached before any hit can destroy the hinge, so reset can restore the
        // original connection point.
        defaultConnectAnchor = hj.connectedAnchor;

    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void reset()
    {
        _hp = 2;
        HingeJoint hj = GetComponent<HingeJoint>();

        // A break destroys the hinge, so reset creates a new one that turns about the z axis.
        if (hj == null)
        {
            hj = gameObject.AddComponent<HingeJoint>();
            hj.axis = new Vector3(0, 0, 1);
        }

        hj.connectedAnchor = defaultConnectAnchor;

        // The plate is made kinematic again so it hangs still until the next hit releases it.
        rBody.isKinematic = true;
    }

    /// <summary>
    /// 충돌
    /// </summary>
    /// <param name="collision"></param>
    void OnCollisionEnter(Collision collision)
    {
        // Outside two-player mode, collisions during the opponent's turn are ignored; in
        // two-player mode both turns count.
        if (Game.Instance.isMyTurn == false && GameManager.Instance.gameMode != GameManager.GameMode.TWO_PLAYER)
        {
            return;
        }
        // Layer bitmask test: only the Ball and Fireball layers react, and a broken plate (hp 0)
        // takes no more hits while it falls.
        if (((1 << collision.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0 || _hp <= 0)
        {
            return;
        }

        Ball ball = collision.gameObject.GetComponent<Ball>();
        int power = ball.power;

        // isHit lets each ball score on only one plate contact; later contacts by the same ball do
        // nothing.
        if (ball.isHit == false)
        {
            ball.isHit = true;
        }
        else
        {
            return;
        }

        SoundManager.PlaySound(_soundHitPanel, 1f);

        HingeJoint hj = GetComponent<HingeJoint>();

        // Releasing the body lets the hinge swing the plate, or lets gravity take it once the
        // hinge is gone.
        rBody.isKinematic = false;

        // Example: a power-5 ball breaks a fresh plate at once, while a power-3 ball first drops
        // _hp from 2 to 1 and the next hit breaks it.
        if (power > 4 || _hp <= 1)
        {
            _hp = 0;

            Destroy(hj);

                // Stage mode always credits the player; otherwise the player on turn gets the
                // number, and on the other turn it goes to enemyScore.
                if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE)
                {
                    Game.Instance.score += _num;
                }
                else if (Game.Instance.isMyTurn == true)
                {
                    Game.Instance.score += _num;
                }
                else
                {
                    Game.Instance.enemyScore += _num;
                }
                // The popup is spawned 0.2 units toward negative z so it sits in front of the
                // plate.
                GameObject panelScore = GameObject.Instantiate(_panelScore, transform.position + new Vector3(0, 0, -0.2f), Quaternion.Euler(0, 0, 0)) as GameObject;
                panelScore.GetComponent<PanelScore>().setNum(_num, _text.fontSize);

            Vector3 temp = transform.position;
            temp.z -= 0.1f;
            transform.position = temp;

            //리플레이(다운)
            ReplaySystem.Instance._isDown = true;
            ReplaySystem.Instance._isFireball = false;
            // Indices are appended, so one replay record can list several plates.
            ReplaySystem.Instance._targetIndex.Add(_index);
        }
        else
        {
            _hp--;
            Vector3 temp = transform.position;
            temp.z -= 0.1f;
            transform.position = temp;

            //리플레이(다운)
            ReplaySystem.Instance._isDown = false;
            ReplaySystem.Instance._isFireball = false;
            ReplaySystem.Instance._targetIndex.Add(_index);

            // The hinge anchor moves to the top corner on the side away from the ball, so the
            // plate swings away from where it was struck; _isRight records which side for the
            // replay.
            if (collision.transform.position.x > transform.position.x)
            {
                hj.anchor = new Vector3(-0.61f, 0.61f, 0);
                ReplaySystem.Instance._isRight = true;

            }
            else
            {
                hj.anchor = new Vector3(0.61f, 0.61f, 0);
                ReplaySystem.Instance._isRight = false;
            }
        }
    }

    [SerializeField]
    private AudioClip _soundHitPanel;

    /// <summary>
    /// 판넬 부서진 후 범위 이탈 시
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
        // Only a plate that has fallen out of the PlayArea trigger is hidden, and each one prompts
        // a game-over check.
        if (other.CompareTag("PlayArea"))
        {
            gameObject.SetActive(false);
            Game.Instance.checkGameOver();
        }
    }

    /// <summary>
    /// 숫자 설정
    /// </summary>
    /// <param name="num"></param>
    public void setNumber(int index, int num)
    {
        // index must equal the plate's position in MultiPanel._plates, because the board's queries
        // return _index and getTargetPos reads the array by it.
        _index = index;

        _num = num;
        _text.text = string.Format("{0}", _num);

        // The fireball tag carries the same number and index as the plate.
        _fireballTag._num = num;
        _fireballTag._index = index;
    }

    /// <summary>
    /// 리플레이용 히트 사운드 출력
    /// </summary>
    public void hit(bool isDown, bool isRight, bool isFireball)
    {

        // The recorded outcome is applied directly; no layer, turn, power or isHit check runs
        // here.
        SoundManager.PlaySound(_soundHitPanel, 1f);

        HingeJoint hj = GetComponent<HingeJoint>();

        rBody.isKinematic = false;

        if (isDown)
        {
            _hp = 0;
            // A fireball break hides the plate at once instead of letting it fall out of the play
            // area.
            if ( isFireball )
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(hj);
            }

            if (GameManager.Instance.gameMode == GameManager.GameMode.STAGE)
            {
                Game.Instance.score += _num;
            }
            else if (Game.Instance.isMyTurn == true)
            {
                Game.Instance.score += _num;
            }
            else
            {
                Game.Instance.enemyScore += _num;
            }
            GameObject panelScore = GameObject.Instantiate(_panelScore, transform.position + new Vector3(0, 0, -0.2f), Quaternion.Euler(0, 0, 0)) as GameObject;
            panelScore.GetComponent<PanelScore>().setNum(_num, _text.fontSize);

            Vector3 temp = transform.position;
            temp.z -= 0.1f;
            transform.position = temp;

        }
        else
        {
            _hp--;
            Vector3 temp = transform.position;
            temp.z -= 0.1f;
            transform.position = temp;

            // The replayed side picks the same corner anchor that the live hit chose.
            if (isRight)
            {
                hj.anchor = new Vector3(-0.61f, 0.61f, 0);

            }
            else
            {
                hj.anchor = new Vector3(0.61f, 0.61f, 0);
            }
        }
    }
    #endregion
    //================================================================
    //-----------------***** Public End *****------------
    //================================================================
}
