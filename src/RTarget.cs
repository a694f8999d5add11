/*
 * A target that spins between facing forward and being turned -90 degrees on y, holding each side
 * for a set time; it can also slide between its start and _extPos. Update steps a four-state cycle
 * of OPEN, CLOSING, CLOSE and OPENING, with each spin taking 0.1 s, then moves the target; both
 * stop while the game is frozen. setExtraData must run for the cycle to use real hold times, since
 * it draws the open and close durations and sets the movement endpoints. Every ball or fireball
 * entering the trigger adds one point and flashes the hit effect for 0.3 s, whichever way the
 * target faces.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 회전 타겟
/// </summary>
public class RTarget : Obstacle
{
    enum RTargetState
    {
        OPEN,
        OPENING,
        CLOSE,
        CLOSING,
    }
    private float SPIN_DURATION = 0.1f;
    private float OPEN_DURATION;
    private float CLOSE_DURATION;

    [SerializeField]
    private GameObject _effectHit;
    
    private RTargetState _state;
    private float _spinTime = 0f;

    bool _isPingPong = false;
    float _moveTime = 0f;

    Vector3 _originPos = Vector3.zero;
    Vector3 _targetPos = Vector3.zero;

    public override void init()
    {
        base.init();

        _state = RTargetState.OPEN;
        // In the RTARGET game type, Random.Range(0, 2) returns 0 or 1, so about half the targets
        // start closed.
        if (GameManager.Instance.gameType == GameManager.GameType.RTARGET && Random.Range(0, 2) == 0)
        {
            _state = RTargetState.CLOSE;
            transform.eulerAngles = new Vector3(0, -90, 0);
        }
    }

    public override void reset()
    {
        base.reset();

        // Reset always starts the cycle closed, with both timers at zero, and reactivates the
        // object.
        _spinTime = 0f;
        _moveTime = 0f;
        _state = RTargetState.CLOSE;
        transform.eulerAngles = new Vector3(0, -90, 0);
        this.gameObject.SetActive(true);
        if (GameManager.Instance.gameType == GameManager.GameType.RTARGET && Random.Range(0, 2) == 0)
        {
            _state = RTargetState.CLOSE;
            transform.eulerAngles = new Vector3(0, -90, 0);
        }
    }

    void Update()
    {
        // Freeze returns before either timer advances, so the spin and the slide resume where they
        // stopped.
        if( Game.Instance.isFreeze == true )
        {
            return;
        }
        _spinTime += Time.deltaTime;
        switch (_state)
        {
            case RTargetState.OPEN:
                if (_spinTime >= OPEN_DURATION)
                {
                    _spinTime = 0f;
                    _state = RTargetState.CLOSING;
                }
                break;

            case RTargetState.OPENING:
                // At 0.05 s the angle is halfway, -45 degrees on y; the state switches once the
                // full 0.1 s has passed.
                transform.eulerAngles = Vector3.Lerp(new Vector3(0f, -90f, 0), Vector3.zero, _spinTime / SPIN_DURATION);
                if (_spinTime >= SPIN_DURATION)
                {
                    _spinTime = 0f;
                    _state = RTargetState.OPEN;
                }
                break;

            case RTargetState.CLOSE:
                if (_spinTime >= CLOSE_DURATION)
                {
                    _spinTime = 0f;
                    _state = RTargetState.OPENING;
                }
                break;

            case RTargetState.CLOSING:
                transform.eulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(0f, -90f, 0), _spinTime / SPIN_DURATION);
                if (_spinTime >= SPIN_DURATION)
                {
                    _spinTime = 0f;
                    _state = RTargetState.CLOSE;
                }
                break;
        }

        //움직이는 타겟
        if(_targetPos.Equals(_originPos))
        {
            return;
        }

        _moveTime += Time.deltaTime;
        // _extraValue3 is the seconds per leg of the slide, kept on a timer separate from the
        // spin.
        float val = (_moveTime / _extraValue3);
        if (_isPingPong)
        {
            Vector3 pos = Vector3.Lerp(_targetPos, _originPos, val);
            transform.position = pos;
        }
        else
        {
            Vector3 pos = Vector3.Lerp(_originPos, _targetPos, val);
            transform.position = pos;
        }

        if (val >= 1f)
        {
            _isPingPong = !_isPingPong;
            _moveTime = 0f;
        }
    }

    [SerializeField]
    private AudioClip _soundHitRTarget;

    /// <summary>
    /// 트리거 충돌시
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0)
        {
            return;
        }

        //히트사운드
        SoundManager.PlaySound(_soundHitRTarget, 1f);

        StartCoroutine(setHitEffect());
        Game.Instance.score++;
    }

    /// <summary>
    /// 히트 이펙트
    /// </summary>
    /// <returns></returns>
    IEnumerator setHitEffect()
    {
        _effectHit.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        _effectHit.SetActive(false);
    }

    /// <summary>
    /// 오픈 유지 시간 설정
    /// </summary>
    void setOpenDuration()
    {
        // The hold time is drawn within 10% of _extraValue and cut down to a multiple of 0.1 s.
        // With 2, the range is 1.8 to 2.2, and a draw of 2.07 truncates to 20 tenths, giving 2.0
        // s.
        float minRan =  _extraValue - (_extraValue * 0.1f);
        float maxRan = _extraValue + (_extraValue * 0.1f);

        float a =  Random.Range(minRan, maxRan);
        a = (int)(a * 10f);
        OPEN_DURATION = a * 0.1f;
    }

    /// <summary>
    /// 클로즈 유지 시간 설정
    /// </summary>
    void setCloseDuration()
    {
        // The same rule applies to the closed hold, using _extraValue2.
        float minRan = _extraValue2 - (_extraValue2 * 0.1f);
        float maxRan = _extraValue2 + (_extraValue2 * 0.1f);

        float a = Random.Range(minRan, maxRan);
        a = (int)(a * 10f);
        CLOSE_DURATION = a * 0.1f;
    }


    /// <summary>
    /// 서버에 저장된 값 재설정
    /// </summary>
    public override void setExtraData()
    {
        base.setExtraData();
        setOpenDuration();
        setCloseDuration();
        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }
}
