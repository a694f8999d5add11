/*
 * A plate that a ball passes through. On trigger entry it hides itself, adds one point and spawns
 * an effect, and for a non-fireball ball it changes the ball's z velocity according to its power.
 */
using UnityEngine;

public class Plate : MonoBehaviour
{
    public Plates _parent;

    [SerializeField]
    private GameObject _effectPlate;

    public void init()
    {

    }

    public void reset()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 플레이트 충돌시
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (((1 << other.gameObject.layer) & LayerMask.GetMask(Def.MASK_BALL, Def.MASK_FIREBALL)) == 0)
        {
            return;
        }

        //SE
        SoundManager.PlaySound(_soundHitPlate, 1f);

        gameObject.SetActive(false);

        Game.Instance.score++;

        //effeft
        GameObject.Instantiate(_effectPlate, transform.position, transform.rotation);

        int power = other.gameObject.GetComponent<Ball>().power;

        if (other.gameObject.GetComponent<Ball>().isFireball == false)
        {
            Vector3 vel = other.gameObject.GetComponent<Rigidbody>().velocity;
            // Power 1 or 2 sets the z velocity to -2; 3 or 4 subtracts 4, so 10 becomes 6; 5
            // subtracts 2; any other power leaves it unchanged.
            switch (power)
            {
                case 1:
                case 2:
                    vel.z = -2f;
                    break;
                case 3:
                case 4:
                    vel.z -= 4f;
                    break;
                case 5:
                    vel.z -= 2f;
                    break;
                default:
                    break;
            }

            other.gameObject.GetComponent<Rigidbody>().velocity = vel;
        }
    }

    [SerializeField]
    private AudioClip _soundHitPlate;
}
