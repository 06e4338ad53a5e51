using Holo.Avatar;
using UnityEngine;

/// <summary>
/// Moves the avatar's capsule each physics step: the AvatarController turns input into rotation and
/// velocity, the motor moves the capsule, finds the ground under it and keeps it standing there.
/// </summary>
[RequireComponent(typeof(CapsuleCollider))]
public class KinematicMotor : MonoBehaviour
{
    /// <summary>
    /// What the last ground probe found under the capsule.
    /// </summary>
    public struct GroundInfo
    {
        public bool found;
        public bool isStable;
        public Vector3 normal;
    }

    private const float groundProbeDistance = 0.1f;
    private const float maxStableSlopeAngle = 60f;

    public AvatarController ac;
    public LayerMask CollidableLayers = -1;
    public GroundInfo groundInfo;
    public Vector3 transientPos;
    public Quaternion transientRot = Quaternion.identity;

    private CapsuleCollider capsule;
    private Vector3 velocity;
    private float timeLeftOffGround;

    public Vector3 up => transientRot * Vector3.up;

    public Vector3 forward => transientRot * Vector3.forward;

    void Awake()
    {
        capsule = GetComponent<CapsuleCollider>();
        transientPos = transform.position;
        transientRot = transform.rotation;
    }

    public void SetCapSize(float radius, float height, float yOffset)
    {
        capsule.radius = radius;
        capsule.height = height;
        capsule.center = new Vector3(0f, yOffset, 0f);
    }

    /// <summary>
    /// The direction along the surface that keeps the heading of the given direction.
    /// </summary>
    public Vector3 GetDirTangentToSurface(Vector3 direction, Vector3 surfaceNormal)
    {
        Vector3 right = Vector3.Cross(direction, up);
        return Vector3.Cross(surfaceNormal, right).normalized;
    }

    /// <summary>
    /// Stops the ground probe for the given time, so a jump can leave the ground.
    /// </summary>
    public void ForceOffGround(float time)
    {
        timeLeftOffGround = time;
        groundInfo = default;
    }

    /// <summary>
    /// The colliders the capsule would overlap at the given pose, written into results; returns how many.
    /// </summary>
    public int AvatarOverlap(Vector3 position, Quaternion rotation, Collider[] results, LayerMask layers, QueryTriggerInteraction triggerInteraction)
    {
        Vector3 centre = position + rotation * capsule.center;
        Vector3 axis = rotation * Vector3.up * Mathf.Max(0f, capsule.height * 0.5f - capsule.radius);
        int count = 0;
        foreach (var hit in Physics.OverlapCapsule(centre - axis, centre + axis, capsule.radius, layers, triggerInteraction))
        {
            if (count < results.Length && hit != capsule && ac.IsColliderValidForCollisions(hit))
            {
                results[count++] = hit;
            }
        }
        return count;
    }

    void FixedUpdate()
    {
        if (ac == null)
        {
            return;
        }

        float deltaTime = Time.fixedDeltaTime;
        ac.UpdateRotation(ref transientRot, deltaTime);
        ac.UpdateVelocity(ref velocity, deltaTime);
        transientPos += velocity * deltaTime;
        ProbeGround(deltaTime);
        transform.SetPositionAndRotation(transientPos, transientRot);
        ac.PostAvatarUpdate(deltaTime);
    }

    private void ProbeGround(float deltaTime)
    {
        groundInfo = default;
        if (timeLeftOffGround > 0f)
        {
            timeLeftOffGround -= deltaTime;
            return;
        }

        // From the centre of the capsule's bottom sphere straight down, past its surface by the probe distance.
        Vector3 origin = transientPos + up * (capsule.center.y - capsule.height * 0.5f + capsule.radius);
        float best = float.PositiveInfinity;
        RaycastHit ground = default;
        foreach (var hit in Physics.RaycastAll(origin, -up, capsule.radius + groundProbeDistance, CollidableLayers, QueryTriggerInteraction.Ignore))
        {
            if (hit.collider != capsule && hit.distance < best && ac.IsColliderValidForCollisions(hit.collider))
            {
                best = hit.distance;
                ground = hit;
            }
        }

        if (float.IsPositiveInfinity(best))
        {
            return;
        }

        groundInfo.found = true;
        groundInfo.normal = ground.normal;
        groundInfo.isStable = Vector3.Angle(ground.normal, up) <= maxStableSlopeAngle;
        if (groundInfo.isStable && Vector3.Dot(velocity, up) <= 0f)
        {
            transientPos -= up * (best - capsule.radius);
            velocity = Vector3.ProjectOnPlane(velocity, ground.normal);
        }
    }
}
