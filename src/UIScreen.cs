using UnityEngine;

/// <summary>
/// Base of every screen and popup that UIManager shows by object name.
/// </summary>
public class UIScreen : MonoBehaviour
{
    [SerializeField] protected AudioClip _soundButton;

    public void close()
    {
        SoundManager.PlaySound(_soundButton);
        closeWithoutSound();
    }

    public void closeWithoutSound()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when the back key was handled here.
    /// </summary>
    public virtual bool backkey()
    {
        return false;
    }

    public virtual void setExtraValue(int extraValue)
    {
    }
}
