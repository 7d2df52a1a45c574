/*
 * Records which easter eggs the player has found, keeping one EasterEggsData object that serves as
 * both the live state and the saved data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EasterEggsDataModel : AbstractSavableDataModel<EasterEggsData> {

    private EasterEggsData _data;

    public bool IsEasterEggFounded(EasterEgg easterEgg) {
        // Reads through GetData, so it relies on Initialize having already set _data.
        return GetData().FoundedEasterEggs.Any(e => e == easterEgg);
    }

    public void SetEasterEggAsFounded(EasterEgg easterEgg) {
        // This guard stores each egg only once, and a repeat call triggers no update.
        if(IsEasterEggFounded(easterEgg))
            return;
        _data.FoundedEasterEggs.Add(easterEgg);
        CallOnUpdate();
    }

    public override string Key {
        get {return DataModel.EASTER_EGGS;}
    }

    public override EasterEggsData GetData() {
        return _data;
    }

    public override EasterEggsData GetDefaultData() {
        return new EasterEggsData();
    }

    public override void Initialize(EasterEggsData data) {
        _data = data;
    }
}

[System.Serializable]
public class EasterEggsData : Data {
    [HideInInspector]
    public List<EasterEgg> FoundedEasterEggs = new List<EasterEgg>(); 
}
