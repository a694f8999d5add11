using UnityEngine;

/// <summary>
/// Holds the number of the panel plate it belongs to.
/// </summary>
public class FireballTagPanel : MonoBehaviour
{
    public int _num;
}
