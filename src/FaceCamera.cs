/*
 * Each frame, after updates, copies the main camera's rotation so the object faces the same way.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
	Transform CameraTransform;
	void Start () {
		if (Camera.main != null)
		{
			CameraTransform = Camera.main.transform;
		}
	}
	
	void LateUpdate () {
		if (CameraTransform)
		{
			transform.rotation = CameraTransform.transform.rotation;
		}
	}
}
