/*
 * A falling target that descends at _extraValue units per second and pauses while the game is
 * frozen. When a ball or fireball enters its trigger, it gives one point and an effect, then stays
 * hidden until reset.
 */
using UnityEngine;

/// <summary>
/// 낙종
/// </summary>
public class Parasuit : Obstacle
{
    [SerializeField]
    private Rigidbody _child;

    [SerializeField]
    private GameObject _effectParasuit;

    public override void init()
    {
        base.init();
    }

    public override void reset()
    {
        base.reset();

        // The base reset leaves the body non-kinematic; it is made kinematic again so that
        // MovePosition alone drives the fall.
        rBody.isKinematic = true;
        gameObject.SetActive(true);
        _child.MoveRotation(Quaternion.Euler(0, 0, 20f));

    }

    void Update()
    {
        if( Game.Instance.isFreeze == true )
        {
            // Freezing puts only the child body to sleep; the fall below is skipped until the
            // freeze ends.
            if( _child.IsSleeping() == false )
            {
                _child.Sleep();               
            }
            return;
        }
        else
        {
            if (_child.IsSleeping())
            {
                _child.WakeUp();
            }
        }

        Vector3 pos = transform.position;
        // At 1.5 units per second and 60 frames per second, the target drops 0.025 units each
        // frame.
        pos.y -= _extraValue * Time.deltaTime;
        rBody.MovePosition(pos);
    }

    [SerializeField]
    private AudioClip _soundHitParasuit;

    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0)
        {
            return;
        }
        setHit();
    }

    public void setHit()
    {
        //히트사운드
        SoundManager.PlaySound(_soundHitParasuit, 1f);

        GameObject.Instantiate(_effectParasuit, transform.position, transform.rotation);
        Game.Instance.score++;
        // Hiding the object ends its fall until reset.
        gameObject.SetActive(false);
    }
}
