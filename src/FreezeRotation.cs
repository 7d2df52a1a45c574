/*
 * Each frame rewrites the world rotation, replacing each frozen Euler axis with the value captured
 * in Awake and keeping the current value on the other axes.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour
{
    public bool FreezeX;
    public bool FreezeY;
    public bool FreezeZ;

    private Vector3 _initialRotation;

    private Transform _cachedTransform;
    private Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null) { _cachedTransform = this.transform; }
            return _cachedTransform;
        }
    }

    private void Awake()
    {
        _initialRotation = cachedTransform.rotation.eulerAngles;
    }

    private void Update()
    {
        // With only FreezeY set, a current rotation of (10, 45, 0) and an initial one of (0, 90,
        // 0) give (10, 90, 0).
        var rotation = new Vector3
            (FreezeX ? _initialRotation.x : cachedTransform.rotation.eulerAngles.x,
             FreezeY ? _initialRotation.y : cachedTransform.rotation.eulerAngles.y,
             FreezeZ ? _initialRotation.z : cachedTransform.rotation.eulerAngles.z
            );

        cachedTransform.rotation = Quaternion.Euler(rotation);
    }
}
