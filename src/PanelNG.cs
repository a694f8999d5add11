/*
 * A plain panel with no numbers. It slides between its start and _extPos the same way Panel does,
 * and hides itself when it falls out of the PlayArea trigger.
 */
using UnityEngine;

public class PanelNG : Obstacle
{
    bool _isPingPong = false;
    float _time = 0f;

    Vector3 _originPos = Vector3.zero;
    Vector3 _targetPos = Vector3.zero;

    public override void init()
    {
        base.init();

        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }

    public override void reset()
    {
        base.reset();

        // This reactivates the panel after OnTriggerExit has hidden it; the base reset restores
        // the pose first.
        this.gameObject.SetActive(true);
    }

    public void Update()
    {
        if (_targetPos.Equals(_originPos))
        {
            return;
        }

        _time += Time.deltaTime;
        // _extraValue is the seconds per leg; once val reaches 1, the next leg runs in the other
        // direction.
        float val = (_time / _extraValue);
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
            _time = 0f;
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
    /// 서버에 저장된 값 재설정
    /// </summary>
    public override void setExtraData()
    {
        base.setExtraData();
        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }

}
