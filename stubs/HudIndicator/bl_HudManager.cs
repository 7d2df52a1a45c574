// Stand-in for HUD Indicator (bl_HudManager): the list of on-screen markers and the player they are seen from.
using System.Collections.Generic;
using UnityEngine;

public class bl_HudManager : MonoBehaviour
{
    public List<bl_HudInfo> Huds = new List<bl_HudInfo>();
    public Transform LocalPlayer;

    public void CreateHud(bl_HudInfo info)
    {
        Huds.Add(info);
    }
}
