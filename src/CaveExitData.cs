/*
 * Stored cave exit: position, rotation vector and a by-portal flag.
 */
using System;
using UnityEngine;

[Serializable]
public class CaveExitData
{
    public bool ExitByPortal;
    public Vector3 ExitPosition;
    public Vector3 ExitRotation;
}
