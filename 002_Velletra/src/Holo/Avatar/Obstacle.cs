/*
 * An empty Unity component that carries no data or behaviour of its own, only its type.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class Obstacle : MonoBehaviour
    {

    }
}
