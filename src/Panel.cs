/*
 * A numbered panel that can slide back and forth between its starting point and _extPos, and that
 * deals numbers to its child PanelPlates. Numbers are dealt from init, which runs during Awake.
 */
using UnityEngine;

public class Panel : Obstacle
{
    bool _isPingPong = false;
    float _time = 0f;

    Vector3 _originPos = Vector3.zero;
    Vector3 _targetPos = Vector3.zero;

    public override void init()
    {
        base.init();

        setRandomNumber();

        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }

    public override void reset()
    {
        base.reset();     
    }

    public void Update()
    {
        // If _extPos sits at the starting point there is nothing to move.
        if (_targetPos.Equals(_originPos))
        {
            return;
        }

        _time += Time.deltaTime;
        // _extraValue is the seconds per leg: with 2 and 0.5 s elapsed, val is 0.25. Lerp clamps
        // val, so each leg ends exactly on its endpoint before the direction flips and the timer
        // restarts.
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
    /// 서버에 저장된 값 재설정
    /// </summary>
    public override void setExtraData()
    {
        base.setExtraData();
        _originPos = transform.position;
        _targetPos = _extPos.transform.position;
    }

    private void setRandomNumber()
    {
        if( _obstacleType == Obstacle.ObstacleType.PANEL_BLANK )
        {
            return;
        }

        PanelPlate[] panelPlates = GetComponentsInChildren<PanelPlate>();

        int[] numArray = new int[panelPlates.Length];
        for (int i = 0; i < numArray.Length; i++)
        {
            // With 12 plates the pool is 1 to 9 followed by 1, 2, 3. Each value goes to exactly
            // one plate by the same swap-from-the-end draw, and PanelPlate.setNumber hides any
            // plate given 1.
            numArray[i] = (i % 9) + 1;
        }

        for( int i=0; i<panelPlates.Length; i++)
        {
            int random = Random.Range(0, numArray.Length - i);
            int num = numArray[random];
            numArray[random] = numArray[numArray.Length - 1 - i];

            panelPlates[i].setNumber(num);
        }
    }
}
