/*
 * Serialized grid settings: hide on miss, single-selection toggle mode, fade time and related
 * widgets, returned as an empty array when none are assigned.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AbstractGridView
{
    public bool HideOnMiss = false;
    public bool toggleMode = false;
    public List<GameObject> relatedObjects;
    
    
    public float FadeTime = 0.5f;
    [SerializeField] private UIWidget[] relatedWidgets;

    public UIWidget[] GetRelatedWidgets()
    {
        return relatedWidgets ?? new UIWidget[0];
    }
}
