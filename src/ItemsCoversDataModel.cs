/*
 * Persists which covers the player owns and which one is selected, under the save key COVERS_DATA.
 * Initialize receives the loaded or default CoversData and announces it. BuyCover and SelectCover
 * change that data, call CallOnUpdate, and then raise OnCoverBought or OnCoverSelected, which
 * ItemsCoversModel listens to. Lookups skip null entries in the stored list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;

public class ItemsCoversDataModel : AbstractSavableDataModel<CoversData>
{
    public event Action<CoversData> OnInitialized = (a) => {};
    public event Action<CoverData> OnCoverBought = (a) => { };
    public event Action<CoverData> OnCoverSelected = (a) => { };

    private CoversData _data;

    public IEnumerable<CoverData> GetCovers()
    {
        return _data.covers.Where(c => c != null);
    }
    public CoverData GetCover(string id)
    {
        return GetCovers().FirstOrDefault(c => c.id == id);
    }

    public void BuyCover(string id)
    {
        // Throws on a repeat purchase, so an id added through this method appears at most once.
        if (GetCover(id) != null)
            throw new Exception(string.Format("Cover with id '{0}' is already bought", id));

        var cover = new CoverData(id);
        _data.covers.Add(cover);

        CallOnUpdate();

        // Logged after the data update, with the cover id as the name parameter.
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.shell_bought.ToString(),
            AnalyticsModel.Parameters.name.ToString(),
            id);

        OnCoverBought(cover);
    }
    public void SelectCover(string id)
    {
        var cover = GetCover(id);
        // Only owned covers can be selected. On failure it throws before selectedCover changes.
        if (cover == null)
            throw new Exception(string.Format("Cover with id '{0}' isn't bought", id));

        _data.selectedCover = id;
        CallOnUpdate();
        OnCoverSelected(cover);
    }
    public bool IsBought(string id)
    {
        return GetCover(id) != null;
    }

    #region implemented abstract members of AbstractSavableDataModel
    public override string Key
    {
        get
        {
            return "COVERS_DATA";
        }
    }
    public override CoversData GetData()
    {
        return _data;
    }
    public override CoversData GetDefaultData()
    {
        // Cover ids are 1-based positions in the shell cost table.
        var covers = app.model.Data.Configuration.NewConfig.Objects.Shells.Costs;

        var ids = new List<string>();
        for (int i = 1; i <= covers.Length; i++)
        {
            // Only free entries (empty cost) are owned by default. For costs [empty, 100, empty]
            // the ids are "1" and "3", and "1" is selected. If nothing is free, the selection is
            // an empty string.
            if (!covers[i - 1].ToCostParameters.isEmpty)
                continue;
            ids.Add(i.ToString());
        }
        return new CoversData(ids, ids.FirstOrDefault() ?? string.Empty);
    }
    public override void Initialize(CoversData data)
    {
        _data = data;

        OnInitialized(_data);
    }
    #endregion
}
[Serializable]
public class CoversData : Data
{
    public string selectedCover;
    public List<CoverData> covers = new List<CoverData>();

    public CoversData(IEnumerable<string> covers, string selectedCover)
    {
        this.selectedCover = selectedCover;

        // Each id becomes a new CoverData record.
        this.covers = (from id in covers
                       select new CoverData(id))
                       .ToList();
    }
}
