/*
 * One numbered plate of a Panel, hinged and kinematic until hit. Ball contacts follow the same
 * two-hit or high-power break rule as the two-player plates, but with no turn check and no replay
 * record, and a plate without a TextMesh tips and breaks without scoring. A fireball passing
 * through its trigger instead hides the whole parent panel and credits only this plate's number.
 */
using UnityEngine;

public class PanelPlate : MonoBehaviour
{
    [SerializeField]
    private GameObject _panelScore;

    int _num;
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private FireballTagPanel _fireballTag;

    Rigidbody _rBody;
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
    int _hp = 2;
    public void init()
    {
        HingeJoint hj = GetComponent<HingeJoint>();
        // The anchor is cached before any hit can destroy the hinge, so reset can restore it.
        defaultConnectAnchor = hj.connectedAnchor;

    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void reset()
    {
        _hp = 2;
        HingeJoint hj = GetComponent<HingeJoint>();

        // A break destroys the hinge, so reset adds a new one turning about the z axis, and the
        // plate stays kinematic until hit again.
        if (hj == null)
        {
            hj = gameObject.AddComponent<HingeJoint>();
            hj.axis = new Vector3(0, 0, 1);
        }

        hj.connectedAnchor = defaultConnectAnchor;

        rBody.isKinematic = true; 
    }

    /// <summary>
    /// 충돌
    /// </summary>
    /// <param name="collision"></param>
    void OnCollisionEnter(Collision collision)
    {
        // Same hit rule as MultiPanelPlate, with no turn check. A broken plate (hp 0) takes no
        // more hits while it falls.
        if (((1 << collision.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0 || _hp <= 0)
        {
            return;
        }

        Ball ball = collision.gameObject.GetComponent<Ball>();
        int power = ball.power;

        // Each ball scores on only one plate contact; the first contact sets isHit.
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

        rBody.isKinematic = false;

        // Example: a power-5 ball breaks the plate at once, while a power-3 ball needs two hits,
        // taking _hp from 2 to 1 and then to 0.
        if (power > 4 || _hp <= 1)
        {
            //판넬이 부셔짐
            _hp = 0;

            Destroy(hj);

            // A plate without text is a blank: it falls but adds nothing to either score.
            if(_text != null)
            {
                // Stage mode always credits the player; otherwise the turn decides between score
                // and enemyScore.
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
            }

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

            // The hinge moves to the top corner away from the ball, so the plate swings away from
            // the side it was struck on.
            if (collision.transform.position.x > transform.position.x)
            {
                hj.anchor = new Vector3(-0.61f, 0.61f, 0);
                
            }
            else
            {
                hj.anchor = new Vector3(0.61f, 0.61f, 0);
            }
        }
    }

    [SerializeField]
    private AudioClip _soundHitPanel;

    /// <summary>
    /// 트리거 충돌 시
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_FIREBALL)) == 0)
        {
            return;
        }

        SoundManager.PlaySound(_soundHitPanel, 1f);

        // The whole parent panel is hidden, but only this plate's number is credited.
        transform.parent.gameObject.SetActive(false);

        if (_text != null)
        {
            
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
        }
    }

    /// <summary>
    /// 판넬 부서진 후 범위 이탈 시
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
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
    public void setNumber(int num)
    {
        // Without a TextMesh the number stays 0 and the plate keeps showing.
        if (_text == null)
        {
            return;
        }

        _num = num;
        _text.text = string.Format("{0}", _num);

        _fireballTag._num = num;

        // A plate given 1 is hidden, so the 1s from Panel's deal leave gaps in the panel.
        if ( _num == 1)
        {
            gameObject.SetActive(false);
        }
    }
}
