// Stand-in for HUD Indicator (bl_HudInfo): one marker's target and visibility.
using System;
using UnityEngine;

[Serializable]
public class bl_HudInfo
{
    public Transform m_Target;
    public bool Hide;
}
