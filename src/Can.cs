using UnityEngine;

/// <summary>
/// Can or fruit: knocked out of the play area it is gone, and the game checks for the end.
/// </summary>
public class Can : Obstacle
{
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PlayArea"))
        {
            gameObject.SetActive(false);
            Game.Instance.checkGameOver();
        }
    }
}
