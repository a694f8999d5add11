using UnityEngine;

/// <summary>
/// Hanging target: a ball or fireball touching it scores 1, like a rotating target.
/// </summary>
public class HTargetManager : Obstacle
{
    /// <summary>
    /// Big on a roll under Maptool._htargetBig out of 100.
    /// </summary>
    public void setHTargetSize()
    {
        if (Random.Range(0, 100) < Game.Instance.mapTool._htargetBig)
        {
            transform.localScale = transform.localScale * 1.5f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0)
        {
            return;
        }
        Game.Instance.score++;
    }
}
