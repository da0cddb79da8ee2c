/*
 * Spins the object by rotationSpeed degrees per second, applied in local space.
 */
using UnityEngine;

public class ConstantRotator : MonoBehaviour {
	
	public Vector3 rotationSpeed;

	void Update () {
		transform.localRotation *= Quaternion.Euler(
			rotationSpeed * Time.deltaTime
		);
	}
}
