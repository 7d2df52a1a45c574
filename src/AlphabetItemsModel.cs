/*
 * Loads letter sprites from Resources folders, wraps each one as an alphabet item resource tagged
 * with a localization, and indexes them by identifier. It loads either every configured path or
 * only the path that matches the preset localization.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AlphabetItemsModel : SpriteItemsModel
{
    [System.Serializable]
    public class LettersPathInfo
    {
        public Localization Localization;
        public string Path;
    }

    public bool UsePresetLanguage;
    public Localization PresetLocalzation;

    public List<LettersPathInfo> LettersPath = new List<LettersPathInfo>();
    public override void LoadAllResources()
    {
        var allresources = new List<AlphabetItemResource>();
        // Without the preset flag every path entry is loaded, so letters from all localizations
        // end up in one dictionary.
        if (!UsePresetLanguage) {
            foreach (var path in LettersPath) {
                var sprites = UnityEngine.Resources.LoadAll<Sprite>(path.Path);
                allresources.AddRange(sprites.Select(s => new AlphabetItemResource(code, s, ViewPrefab, path.Localization)));
            }
        } else {
            // Only the first entry whose Localization equals the preset is used. Later entries
            // with the same localization are ignored.
            var sprites = UnityEngine.Resources.LoadAll<Sprite>(LettersPath.FirstOrDefault(p => p.Localization == PresetLocalzation).Path);
            allresources.AddRange(sprites.Select(s => new AlphabetItemResource(code, s, ViewPrefab, PresetLocalzation)));
        }
        print("loaded " + allresources.Count() + " resources of type " + ResourceType);
        // ToDictionary throws if two sprites give the same identifier, so identifiers must be
        // unique across all loaded paths.
        Resources = allresources.Cast<IItemResource>().ToDictionary(l => l.GetIdentifier(), l => l);
    }

    [ContextMenu("Unlock all")]
    public void UnlockAll()
    {
        // Marks each loaded resource as unlocked in the gallery data, so LoadAllResources must
        // have run first.
        foreach (var resource in GetAllResources())
        {
            app.controller.Data.Gallery.UnlockItem(resource);
        }
    }
}
