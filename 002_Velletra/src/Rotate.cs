/*
 * Spins the object around Y at 100 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	Vector3 angle;
	void Start () {
		angle = transform.eulerAngles;
	}
	
	void Update () {
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
