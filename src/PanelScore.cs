/*
 * A floating score label. setNum writes "+number" at the plate's font size; then, over 0.6 s, the
 * label rises one unit and fades from opaque white to clear before destroying itself.
 */
using UnityEngine;

public class PanelScore : MonoBehaviour
{
    [SerializeField]
    private TextMesh _text;

    const float MOVE_DURATION = 0.6f;  
    float _duration = 0f;

    Vector3 _originPos = Vector3.zero;
    Vector3 _movePos = new Vector3(0f, 1f, 0f);

    void Start()
    {
        _originPos = transform.position;   
    }

    void Update()
    {
        _duration += Time.deltaTime;
        // At 0.3 s val is 0.5, so the label is half a unit up with alpha 0.5.
        float val =  _duration / MOVE_DURATION;
       
        Vector3 pos = Vector3.Lerp(_originPos, _originPos + _movePos, val);
        transform.position = pos;

        float alpha = Mathf.Max(0f, 1f - val);
        _text.color = new Color(1f, 1f, 1f, alpha);
       
        if (val >= 1f)
        {
            GameObject.Destroy(gameObject);
        }
    }

    public void setNum( int number, int size)
    {
        _text.text = string.Format("+{0}", number);
        _text.fontSize = size;
    }
}
