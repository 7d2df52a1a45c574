using UnityEngine;

/// <summary>
/// Marks where a location's points are spawned: in the shell between the two spheres, no closer
/// than InnerSphere's radius and no farther than OuterSphere's. Location makes the points.
/// </summary>
public class SpherePointsSpawner : MonoBehaviour
{
    public SphereCollider InnerSphere;
    public SphereCollider OuterSphere;
}
