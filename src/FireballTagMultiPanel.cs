using UnityEngine;

/// <summary>
/// Holds the number and index of the multi panel plate it belongs to.
/// </summary>
public class FireballTagMultiPanel : MonoBehaviour
{
    public int _num;
    public int _index;
}
