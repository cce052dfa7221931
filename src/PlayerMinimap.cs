/*
 * Moves the object along its forward axis from the Vertical input and turns it about the up axis
 * from the Horizontal input.
 */
using UnityEngine;

public class PlayerMinimap : MonoBehaviour
{
    public float moveSpeed = 20.0f;
    public float rotationSpeed = 30.0f;

    private void Start()
    {
        
    }

    private void Update()
    {
        // Multiplying by deltaTime makes these units per second and degrees per second, not per
        // frame.
        transform.Translate(Vector3.forward * moveSpeed * Input.GetAxis("Vertical") * Time.deltaTime);
        transform.Rotate(Vector3.up * rotationSpeed * Input.GetAxis("Horizontal") * Time.deltaTime);
    }
}
