/*
 * Spins the object about its local X axis at multiplier × 10 degrees per second.
 */
using UnityEngine;

public class RotationHelper : MonoBehaviour
{
	public float multiplier = 1f;

	void Update()
	{
		transform.Rotate (Vector3.right * (multiplier * 10f) * Time.deltaTime);
	}
}
