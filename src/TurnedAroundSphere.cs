/*
 * Each frame places this object on a sphere of radius RSphere around SphereCenter, in the
 * direction of XRotationTransform's forward axis turned about the world Y axis.
 */
using UnityEngine;

public class TurnedAroundSphere : MonoBehaviour
{
    [Header("Радиус и центр сферы")] public float RSphere;

    public Transform SphereCenter;
    [Header("Rotation sources")] public Transform XRotationTransform;

    public Transform YRotationTransform;

    private void Update()
    {
        transform.position = PositionBasedRVector;
    }

    private Vector3 RotationVector
    {
        get
        {
            var vector = XRotationTransform.forward;
            // rotation.y is the quaternion's y component and is used here directly as the angle in
            // degrees.
            vector = Quaternion.Euler(0, YRotationTransform.rotation.y, 0) * vector;
            // A unit forward vector scaled by RSphere puts the object exactly RSphere from the
            // center, for example 2 units when RSphere is 2.
            vector.Scale(new Vector3(RSphere, RSphere, RSphere));
            return vector;
        }
    }

    private Vector3 PositionBasedRVector => SphereCenter.position + RotationVector;
}
