using UnityEngine;

/// <summary>
/// Hit points of a ship; it is alive while they stay above zero.
/// </summary>
public class Health : MonoBehaviour
{
    #region Inspector
    public float CurrentHealth = 100f;
    #endregion

    public bool IsAlive()
    {
        return CurrentHealth > 0f;
    }
}
