/*
 * Each frame, sets this object's rotation to look along the target's forward direction.
 */
using UnityEngine;

public class FacingCamera : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        transform.LookAt(target);
        transform.LookAt(target, Vector3.left);
        transform.rotation = Quaternion.LookRotation(target.forward);
    }
}
