/*
 * Runs the two-player number board. It deals a fixed set of 25 values into the shared
 * GameManager.panelNumList, hands each entry to the plate at the same position, and answers
 * queries about which plates are still standing. In two-player mode, init reshuffles the numbers;
 * in other modes setRandomNumber only copies what panelNumList already holds onto the plates.
 * setHit replays the hits recorded in ReplaySystem onto the plates and then clears that record.
 * Positions in _plates double as the indices the queries return, because setNumber stores each
 * plate's array position as its _index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiPanel : Obstacle
{
    //Public
    
    //Private
    [SerializeField]
    private MultiPanelPlate[] _plates;

    //Protected

    //===============================================================
    //+++++++++++++++***** Private Function Start *****+++++++++++++++
    //===============================================================
    #region Private Function

    private void OnEnable()
    {
        // Obstacle.Awake already calls init, so in two-player mode the board also redraws its
        // numbers each time it is enabled.
        if(GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER)
        {
            init();
        }
    }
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
    public override void init()
    {
        base.init();

        setRandomNumber();
    }

    public override void reset()
    {
        base.reset();

       
    }
    public override void setExtraData()
    {
        base.setExtraData();
        
    }

    /// <summary>
    /// 판넬 숫자 설정
    /// </summary>
    public void setRandomNumber()
    {
        if (GameManager.Instance.gameMode == GameManager.GameMode.TWO_PLAYER)
        {
            // The pool holds two each of 5, 4, 3 and 2 plus seventeen 1s, so the dealt numbers
            // always total 45 whatever the order.
            byte[] arr = new byte[25] { 5, 5, 4, 4, 3, 3, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            for (int j = 0; j < arr.Length; j++)
            {
                // This is a partial Fisher–Yates draw: pick among the first arr.Length - j slots,
                // then copy the last unused value into the picked slot so each value is dealt
                // once. For j = 0 and random = 2, entry 0 becomes 4 and arr[2] takes the 1 from
                // arr[24].
                int random = UnityEngine.Random.Range(0, arr.Length - j);
                GameManager.Instance.panelNumList[j] = arr[random];
                arr[random] = arr[arr.Length - 1 - j];
            }
        }

        // panelNumList must have at least _plates.Length entries; outside two-player mode its
        // existing contents are used as they are.
        for(int i = 0; i < _plates.Length; i++)
        {
            int num = GameManager.Instance.panelNumList[i];
            _plates[i].setNumber(i, num);
        }
    }

    /// <summary>
    /// 리플레이용 판넬 Hit
    /// </summary>
    public void setHit()
    {
        // The replay flags are single shared values, so every listed plate is replayed with the
        // same outcome. A negative index ends the replay at once and skips resetHitInfo.
        foreach(int index in ReplaySystem.Instance._targetIndex)
        {
            if(index < 0)
            {
                return;
            }
            _plates[index].hit(ReplaySystem.Instance._isDown, ReplaySystem.Instance._isRight, ReplaySystem.Instance._isFireball);
        }

        ReplaySystem.Instance.resetHitInfo();
    }

    public int getHighNumberIndex()
    {      
        // Returns the _index of the first active plate with the strictly largest number, so ties
        // keep the earlier plate. With no active plate, or none above 0, the result is 0.
        int resIndex = 0;
        int highNum = 0;     
        for (int i = 0; i < _plates.Length; i++)
        {
            if(_plates[i].gameObject.activeSelf == false)
            {
                continue;
            }
            if (highNum < _plates[i].num)
            {
                resIndex = _plates[i]._index;
                highNum = _plates[i].num;
            }          
        }
        return resIndex;
    }

    public int getRandomNumberIndex()
    {
        // With no active plate the list is empty, and indexing it throws.
        List<int> activeIndexes = new List<int>();
        for (int i = 0; i < _plates.Length; i++)
        {
            if (_plates[i].gameObject.activeSelf == false)
            {
                continue;
            }
            activeIndexes.Add(_plates[i]._index);
        }
        int index = UnityEngine.Random.Range(0, activeIndexes.Count);
        return activeIndexes[index];
    }

    public Vector3 getTargetPos(int index)
    {
        // index is a position in _plates, which matches the _index values that setNumber gave the
        // plates.
        return _plates[index].gameObject.transform.position;
    }



    #endregion
    //================================================================
    //-----------------***** Public End *****------------
    //================================================================
}
