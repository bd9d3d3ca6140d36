/*
 * Points the object at the main camera every frame, when one exists.
 */
using UnityEngine;

public class LookRotation : MonoBehaviour
{
#region Unity
	void Update()
	{
		if(Camera.main != null)
        {
            transform.LookAt(Camera.main.transform.position, Vector3.up);
        }
	}
#endregion
}
