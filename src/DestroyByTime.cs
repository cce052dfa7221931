/*
 * Destroys its game object TimeToDestroy seconds after Start.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	public float TimeToDestroy = 5f;

	void Start () {
		Invoke("DestroyEffect", TimeToDestroy);
	}

	void DestroyEffect()
	{
		Destroy(gameObject);
	}
}
