/*
 * Per-object raycast-ignore predicate over a context; it never ignores by default.
 */
using System;
using UnityEngine;

public class SpecialRaycastIgnore : MonoBehaviour
{
    public Func<IContextAccessor, bool> IgnoresRaycast = c => false;
}
