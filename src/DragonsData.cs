/*
 * Serializable save state for dragons: which dragon is selected and, for each owned dragon, its
 * resource id, owned skin ids and selected skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



[Serializable]
public class DragonsData : Data
{
    public string selectedDragonId;
    public List<DragonData> dragons;

    public DragonsData()
    {
        selectedDragonId = string.Empty;
        dragons = new List<DragonData>();
    }

    public DragonsData(string selectedDragonId, List<DragonData> dragons)
    {
        this.selectedDragonId = selectedDragonId;
        this.dragons = dragons;
    }
    
}

[Serializable]
public class DragonData
{
    public string resourceId;
    public List<string> skins;
    public string selectedSkin;

    public DragonData(string resourceId, string[] skins, string selectedSkin)
    {
        this.resourceId = resourceId;
        // ToList makes a new list, so later additions don't touch the caller's array; a null array
        // throws.
        this.skins = skins.ToList();
        this.selectedSkin = selectedSkin;
    }
}
