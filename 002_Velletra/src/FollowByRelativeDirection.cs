/*
 * Keeps an object at an offset in the local frame of a followed transform, turned to face away
 * from an aim transform. Each LateUpdate is idle, moving or turning. When idle, a move starts once
 * the followed transform has moved more than threshold from its recorded position. A turn starts
 * once the object has stayed at least angleThreshold degrees off the aim's forward for angleDelay
 * seconds. Both transitions glide toward a target point over turnDuration seconds with a sine
 * ease, and onTransition reports true on start and false on end.
 */
using UnityEngine;
using UnityEngine.Events;

public class FollowByRelativeDirection : MonoBehaviour
{
    [SerializeField]
    private Transform _follow;
    [SerializeField]
    private Transform _aim;

    /// <summary>
    /// Distance in world units the followed transform may drift from lastPos before a move starts.
    /// </summary>
    public float threshold = 2f;
    [Range(0f, 180f)]
    public float angleThreshold = 90f;
    /// <summary>
    /// Seconds the off-angle condition must hold without a break; any frame under the angle resets
    /// the count.
    /// </summary>
    public float angleDelay = 5f;
    public float turnDuration = 1f;

    /// <summary>
    /// Offset in the follow frame; the default sits 4 units ahead and half a unit below.
    /// </summary>
    [SerializeField]
    private Vector3 _offset = new Vector3(0, -0.5f, 4f);

    [SerializeField]
    private bool _tracking = true;
    [SerializeField]
    private bool _allowMove = true;
    [SerializeField]
    private bool _allowTurn = true;
    public MenuBindings.UnityBoolEvent onTransition;

    /// <summary>
    /// Assigning a different transform snaps straight to the offset and cancels any running
    /// transition.
    /// </summary>
    public Transform follow
    {
        get { return _follow; }
        set
        {
            if (_follow != value)
            {
                _follow = value;
                SnapToOffset();
            }
        }
    }

    public Transform aim
    {
        get { return _aim; }
        set
        {
            if (_aim != value)
            {
                _aim = value;
                SnapToOffset();
            }
        }
    }

    public Vector3 offset
    {
        get { return _offset; }
        set
        {
            _offset = value;
        }
    }

    public bool tracking
    {
        get { return _tracking; }
        set
        {
            _tracking = value;
        }
    }

    public bool allowMove
    {
        get { return _allowMove; }
        set
        {
            _allowMove = value;
        }
    }

    public bool allowTurn
    {
        get { return _allowTurn; }
        set
        {
            if (value != _allowTurn)
            {
                Debug.Log($"allow turn {value}");
                _allowTurn = value;
            }
        }
    }

    private Vector3 lastPos;
    private float angleCount;
    private float turnCount;

    private bool moving;
    private bool turning;
    private Vector3 turnPoint;

    void OnEnable()
    {
        SnapToOffset();
    }

    /// <summary>
    /// Places the object at the offset in the follow frame and faces it away from the aim. It
    /// cancels moving and turning and records the followed position as the new reference for the
    /// distance test. It does nothing without a follow target or while tracking is off.
    /// </summary>
    public void SnapToOffset()
    {
        if (!_follow || !_tracking)
        {
            return;
        }

        transform.position = _follow.TransformPoint(_offset);
        if (_aim)
        {
            var rot = Quaternion.LookRotation(transform.position - _aim.position, Vector3.up);
            transform.rotation = rot;
        }

        turnCount = 0f;
        moving = false;
        turning = false;
        angleCount = 0f;
        if (tracking)
        {
            lastPos = _follow.position;
        }
    }

    void LateUpdate()
    {
        if (!_follow || !_aim)
        {
            return;
        }

        var position = transform.position;
        var followPosition = _follow.position;

        if (turning)
        {
            turnCount += Time.deltaTime;

            // t runs from 0 to 1 over turnDuration. During the first half, the target is
            // recomputed each frame as the offset in the aim's frame at the height the follow
            // frame gives. After that it is frozen so the glide can settle.
            var t = turnCount / turnDuration;
            if (t < 0.5f)
            {
                turnPoint = _aim.TransformPoint(_offset);
                turnPoint.y = _follow.TransformPoint(_offset).y;
            }
            if (_aim)
            {
                var rot = Quaternion.LookRotation(position - _aim.position, Vector3.up);
                transform.rotation = rot;
            }
            // Lerps from the already-moved position, so the eased t acts as a fraction of the
            // remaining gap. With turnDuration 1 and t = 0.25 the ease is about 0.146, covering
            // about 15% of the gap that frame. Near t = 1 it lands on turnPoint.
            position = Vector3.Lerp(position, turnPoint, SineEaseInOut(t));
            transform.position = position;

            if (turnCount >= turnDuration)
            {
                turning = false;
                onTransition.Invoke(turning);
            }
        }
        else if (moving)
        {
            // A move reuses turnCount and turnPoint but targets the offset in the follow frame.
            // When it finishes, lastPos takes the followed position read at the start of this
            // frame.
            turnCount += Time.deltaTime;

            var t = turnCount / turnDuration;
            if (t < 0.5f)
            {
                turnPoint = _follow.TransformPoint(_offset);
            }
            if (_aim)
            {
                var rot = Quaternion.LookRotation(position - _aim.position, Vector3.up);
                transform.rotation = rot;
            }
            position = Vector3.Lerp(position, turnPoint, SineEaseInOut(t));
            transform.position = position;

            if (turnCount >= turnDuration)
            {
                moving = false;
                lastPos = followPosition;
                onTransition.Invoke(moving);
            }
        }
        else
        {
            //check movement
            if (_allowMove && Vector3.Distance(lastPos, followPosition) > threshold)
            {
                moving = true;
                turnCount = 0f;
                angleCount = 0f;
                onTransition.Invoke(moving);
                return;
            }
            else if (_allowTurn)
            {
                Vector3 p = _aim.position;
                // The object's position is flattened to the aim's height, so a points horizontally
                // from the aim to the object. With angleThreshold 90, an object level with and
                // behind the aim gives 180° and counts, while one straight ahead gives 0°.
                Vector3 c = position;
                c.y = p.y;
                Vector3 a = c - p;
                if (Vector3.Angle(_aim.forward, a) >= angleThreshold)
                {
                    angleCount += Time.deltaTime;
                    if (angleCount >= angleDelay)
                    {
                        turning = true;
                        onTransition.Invoke(turning);
                        turnCount = 0f;
                        angleCount = 0f;
                        return;
                    }
                }
                else
                {
                    angleCount = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Takes the current world position as the new offset by expressing it in the followed
    /// transform's local space.
    /// </summary>
    public void RefreshOffset()
    {
        if (!_follow)
        {
            return;
        }

        _offset = _follow.InverseTransformPoint(transform.position);
    }

    /// <summary>
    /// Maps 0..1 onto 0..1 along a half cosine, slow at both ends: 0 gives 0, 0.5 gives 0.5, and 1
    /// gives 1.
    /// </summary>
    public float SineEaseInOut(float p)
    {
        return 0.5f * (1f - Mathf.Cos(p * Mathf.PI));
    }

    public void SetAimByCamera(Camera camera)
    {
        // Writes the field directly rather than through the aim property, so no snap happens.
        _aim = camera?.transform;
    }
}
