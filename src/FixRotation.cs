/*
 * Restores the rotation captured in Awake on every LateUpdate, so the object's world rotation
 * stays fixed.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour {
	
    private Quaternion rotation;
	
    void Awake() {
		rotation = transform.rotation;
	}
	
    void LateUpdate() {
		transform.rotation = rotation;
	}
}
