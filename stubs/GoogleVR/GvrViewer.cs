// Stand-in for Google VR SDK (GvrViewer, Pose3D): the head pose; there is no sensor, so the pose is what a caller sets.
using UnityEngine;

public class GvrViewer
{
    private static GvrViewer _instance;

    public static GvrViewer Instance
    {
        get { return _instance ?? (_instance = new GvrViewer()); }
    }

    public Pose3D HeadPose { get; private set; } = new Pose3D();

    /// <summary>Reads the sensors into HeadPose; with none, the pose stays as set.</summary>
    public void UpdateState()
    {
    }
}

public class Pose3D
{
    public Quaternion Orientation { get; set; } = Quaternion.identity;
}
