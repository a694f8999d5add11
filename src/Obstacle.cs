/*
 * Base for placed obstacles. init, which Awake calls, records the object's pose, and reset puts
 * the object back to that pose with its Rigidbody stopped. Subclasses override init, reset and
 * setExtraData and call the base versions first; setExtraData is empty here and is where
 * subclasses read _extPos and the _extraValue fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour
{

    /// <summary>
    /// The trailing comments give each member's implicit integer value; inserting a member shifts
    /// every later value.
    /// </summary>
    public enum ObstacleType
    {
        CAN,                //0
        CAN_WOOD,           //1
        CAN_IRON,           //2
        PANEL3,             //3
        PANEL4,             //4
        PANEL5,             //5 
        PANEL7,             //6 
        PLATE,              //7
        FRUITS_NORMAL,      //8
        RTARGET,            //9
        PARASUIT,       //10
        HTARGET,       //11
        DRUM_S,         //12
        DRUM_D,       //13     
        PANEL_H,      //14     
        PANEL_V,      //15
        PILLAR,       //16
        GROUND,       //17
        CANNON_NORMAL,  //18
        PANEL_H_NO_GRAVITY,     //19
        CAN_WARNING,     //20
        GROUND1,      //21
        MULTI_PANEL,    //22
        FRUITS_NEXT,    //23
        FRUITS_EVERY,   //24
        CANNON_NEXT,    //25
        CANNON_EVERY,   //26
        PANEL_BLANK,    //27
    }

    Rigidbody _rBody;
    protected Rigidbody rBody
    {
        get
        {
            if (_rBody == null)
            {
                _rBody = GetComponent<Rigidbody>();
            }
            return _rBody;
        }
    }

    public ObstacleType _obstacleType;

    /// <summary>
    /// Subclasses use _extPos as the far end of their back-and-forth movement and the _extraValue
    /// fields as durations or speeds.
    /// </summary>
    public GameObject _extPos;
    public float _extraValue = 1f;
    public float _extraValue2 = 1f;
    public float _extraValue3 = 1f;

    Vector3 _resetPos = Vector3.zero;
    Vector3 _resetAngle = Vector3.zero;

    void Awake()
    {
        init();
    }

    public virtual void init()
    {
        // Because Awake calls init, the reset pose is the pose the object has when it wakes,
        // unless init runs again later.
        _resetPos = transform.position;
        _resetAngle = transform.eulerAngles;
    }

    public virtual void reset()
    {
        // Turned kinematic while the pose is set so physics does not fight the teleport, then
        // released with zero velocity and no spin.
        if (rBody != null)
        {
            rBody.isKinematic = true;
        }

        transform.position = _resetPos;
        transform.eulerAngles = _resetAngle;

        if (rBody != null)
        {
            rBody.isKinematic = false;
            rBody.velocity = Vector3.zero;
            rBody.angularVelocity = Vector3.zero;
        }
    }

    public virtual void setExtraData()
    {

    }
}
