/*
 * Models a ring area with a left fly path and a right fly path, and SwitchPath swaps between them
 * on the fly mover. CurrentPoint gives the entry of the path in use, and NextPoint gives the entry
 * of the other path.
 */
using SWS;
using UnityEngine;

public class CaveRingElementView : CaveElementView
{
    public Transform CenterPoint;
    public splineMove FlyMover;
    public PathManager LeftPath;
    public Transform LeftPathEntry;
    public PathManager RightPath;
    public Transform RightPathEntry;
    public Collider RotationTriggerCollider;

    public void SwitchPath()
    {
        // Any path other than RightPath, including none, switches the mover to RightPath.
        if (FlyMover.pathContainer == RightPath)
        {
            FlyMover.SetPath(LeftPath, true);
        }
        else
        {
            FlyMover.SetPath(RightPath, true);
        }
    }

    public Transform NextPoint
    {
        // When the mover is on neither path, NextPoint and CurrentPoint both give RightPathEntry.
        get { return FlyMover.pathContainer == RightPath ? LeftPathEntry : RightPathEntry; }
    }

    public Transform CurrentPoint
    {
        get { return FlyMover.pathContainer == LeftPath ? LeftPathEntry : RightPathEntry; }
    }
}
