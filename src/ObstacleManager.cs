using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the stage's obstacles under itself from one prefab per Obstacle.ObstacleType and answers
/// what is left of them.
/// </summary>
public class ObstacleManager : MonoBehaviour
{
    [SerializeField] private GameObject[] _prefabs;

    public List<Obstacle> _obstacles = new List<Obstacle>();

    public GameObject createObstacle(Obstacle.ObstacleType type, Vector3 pos, Vector3 rot, Vector3 scale, Vector3 extPos, float extraValue, float extraValue2, float extraValue3)
    {
        GameObject go = Instantiate(_prefabs[(int)type], pos, Quaternion.Euler(rot), transform);
        go.transform.localScale = scale;
        Obstacle obstacle = go.GetComponent<Obstacle>();
        if (obstacle._extPos != null)
        {
            obstacle._extPos.transform.position = extPos;
        }
        obstacle._extraValue = extraValue;
        obstacle._extraValue2 = extraValue2;
        obstacle._extraValue3 = extraValue3;
        _obstacles.Add(obstacle);
        return go;
    }

    /// <summary>
    /// True while an active can or fruit still stands; warning cans do not count.
    /// </summary>
    public bool isLeftObstacle()
    {
        foreach (Obstacle obstacle in _obstacles)
        {
            if (obstacle != null && obstacle.gameObject.activeSelf && obstacle is Can && obstacle._obstacleType != Obstacle.ObstacleType.CAN_WARNING)
            {
                return true;
            }
        }
        return false;
    }

    public int getLeftFruitsCount()
    {
        int count = 0;
        foreach (Obstacle obstacle in _obstacles)
        {
            if (obstacle != null && obstacle.gameObject.activeSelf && isFruit(obstacle))
            {
                count++;
            }
        }
        return count;
    }

    private bool isFruit(Obstacle obstacle)
    {
        return obstacle._obstacleType == Obstacle.ObstacleType.FRUITS_NORMAL
            || obstacle._obstacleType == Obstacle.ObstacleType.FRUITS_NEXT
            || obstacle._obstacleType == Obstacle.ObstacleType.FRUITS_EVERY;
    }

    /// <summary>
    /// In FRUITS stages each fruit takes the next size still to place, big first, and counts it
    /// down; the sizes scale like the parachutes (1.8, 1.26, 0.9).
    /// </summary>
    public void setFruits()
    {
        if (GameManager.Instance.gameType != GameManager.GameType.FRUITS)
        {
            return;
        }
        foreach (Obstacle obstacle in _obstacles)
        {
            if (obstacle == null || !isFruit(obstacle))
            {
                continue;
            }
            float scale = 0f;
            if (Game.Instance.missionFruitB > 0)
            {
                Game.Instance.missionFruitB--;
                scale = 1.8f;
            }
            else if (Game.Instance.missionFruitM > 0)
            {
                Game.Instance.missionFruitM--;
                scale = 1.26f;
            }
            else if (Game.Instance.missionFruitS > 0)
            {
                Game.Instance.missionFruitS--;
                scale = 0.9f;
            }
            else
            {
                continue;
            }
            obstacle.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Each rotating target is big on a roll under Maptool._rTargetBigTarget out of 100.
    /// </summary>
    public void setRTargetSize()
    {
        foreach (Obstacle obstacle in _obstacles)
        {
            if (obstacle is RTarget && Random.Range(0, 100) < Game.Instance.mapTool._rTargetBigTarget)
            {
                obstacle.transform.localScale = obstacle.transform.localScale * 1.5f;
            }
        }
    }
}
