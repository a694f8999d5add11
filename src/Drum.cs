using UnityEngine;

/// <summary>
/// Falling drum. It falls at _extraValue per second like a parachute; once ready (out of the
/// spawn area) a ball or fireball touching it scores 1 and hides it.
/// </summary>
public class Drum : Obstacle
{
    public bool isReady { get; set; }

    void Update()
    {
        if (Game.Instance.isFreeze == true)
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.y -= _extraValue * Time.deltaTime;
        transform.position = pos;
    }

    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0 || !isReady)
        {
            return;
        }
        Game.Instance.score++;
        gameObject.SetActive(false);
    }
}
