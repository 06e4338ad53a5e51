/*
 * Spins the object every frame about Axis at Speed degrees per second; a zero Axis never rotates.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float Speed;
    void Update()
    {
        transform.Rotate(Axis.x * Speed * Time.deltaTime, Axis.y * Speed * Time.deltaTime, Axis.z * Speed * Time.deltaTime);
    }

    public Vector3 Axis = Vector3.zero;
}
