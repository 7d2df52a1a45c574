using System;
using UnityEngine;

/// <summary>
/// A location's fog, copied into RenderSettings when the location is shown.
/// </summary>
[Serializable]
public class LocationFogSettings
{
    public bool fog;
    public Color fogColor;
    public FogMode fogMode;
    public float fogDensity;
    public float fogStartDistance;
    public float fogEndDistance;
}
