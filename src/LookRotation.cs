using UnityEngine;

/// <summary>
/// Keeps the object facing the main camera each frame.
/// </summary>
public class LookRotation : MonoBehaviour
{
#region Unity
	void Update()
	{
		if(Camera.main != null)
        {
            // -Vector3.down equals Vector3.up, used as the up vector.
            transform.LookAt(Camera.main.transform.position, -Vector3.down);
        }
	}
#endregion
}
