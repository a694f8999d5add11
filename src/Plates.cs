/*
 * A group of Plate children that can slide back and forth between its start and _extPos; init
 * points each child back at this group through _parent.
 */
using UnityEngine;

public class Plates : Obstacle
{
    bool _isPingPong = false;
    float _time = 0f;

    [SerializeField]
    private Plate[] _plates = new Plate[10];

    Vector3 _originPos = Vector3.zero;
    Vector3 _targetPos = Vector3.zero;

    public override void init()
    {
        base.init();

        foreach(Plate p in _plates)
        {
            p._parent = this;
        }
    }

    public override void reset()
    {
        base.reset();
    }

    /// <summary>
    /// 서버에 저장된 값 재설정
    /// </summary>
    public override void setExtraData()
    {
        // The movement endpoints are set only here, so until setExtraData runs both are zero and
        // Update keeps the group still.
        base.setExtraData();
        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }

    public void Update()
    {
        if (_targetPos.Equals(_originPos))
        {
            return;
        }

        _time += Time.deltaTime;
        // _extraValue is the seconds per leg; the direction flips and the timer restarts once val
        // reaches 1.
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
}
