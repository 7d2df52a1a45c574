/*
 * Mirrors owned covers as ItemCoverModel objects backed by loaded cover resources. It subscribes
 * in Awake to ItemsCoversDataModel. OnInitialized rebuilds the list and restores CurrentCover from
 * the saved selection. OnCoverBought appends a model, and OnCoverSelected moves CurrentCover. An
 * owned id with no matching resource makes AddCover throw.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

public class ItemsCoversModel : ResourcesModel<ItemCoverResource>
{
    [SerializeField]
    private string _path;

    private List<ItemCoverModel> _covers = new List<ItemCoverModel>();

    private ItemsCoversDataModel _dataModel { get { return app.model.Data.Covers; } }

    public ItemCoverModel CurrentCover { get; private set; }

    public override void Awake()
    {
        base.Awake();

        // Subscriptions start in Awake, so data events raised before this object wakes are not
        // seen here.
        _dataModel.OnInitialized += Initialize;
        _dataModel.OnCoverBought += AddCover;
        _dataModel.OnCoverSelected += SelectCover;
    }
    private void SelectCover(CoverData coverData)
    {
        var itemModel = GetCover(coverData.id);

        // An unknown id leaves CurrentCover unchanged.
        if (itemModel == null)
            return;

        CurrentCover = itemModel;
    }

    public IEnumerable<ItemCoverModel> GetCovers()
    {
        return _covers.Where(c => c != null);
    }
    public ItemCoverModel GetCover(string id)
    {
        return GetCovers().FirstOrDefault(c => c.Resource.GetIdentifier() == id);
    }
    private void Initialize(CoversData coversData)
    {
        // Replaces any earlier list, so a repeated initialization does not duplicate covers.
        _covers = new List<ItemCoverModel>();
        foreach (var cover in coversData.covers)
        {
            AddCover(cover);
        }

        var itemModelCurrent = GetCover(coversData.selectedCover);
        // If the saved selection has no model, CurrentCover keeps its previous value, which may be
        // null.
        if (itemModelCurrent == null)
            return;

        CurrentCover = itemModelCurrent;
    }
    private void AddCover(CoverData coverData)
    {
        var resource = GetById(coverData.id);

        if (resource == null)
            throw new Exception("Cannot find cover resource with id " + coverData.id);

        _covers.Add(new ItemCoverModel(resource));
    }

    #region implemented abstract members of ResourcesModel

    public override ResourceModel.ResourceType ResourceType
    {
        get { return ResourceModel.ResourceType.ItemCover; }
    }

    public override string ResourcesPath
    {
        get { return _path; }
    }

    #endregion
}
