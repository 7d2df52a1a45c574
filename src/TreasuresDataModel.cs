/*
 * Stores treasure layouts, one per game mode, location and difficulty. The first request for a
 * combination generates its points, coins first and then crystals, each on a distinct random
 * index. It stores the result in the save data and calls CallOnUpdate, and later requests return
 * the stored layout. Points are then marked found by their id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasuresDataModel : AbstractSavableDataModel<TreasuresData>
{
    [SerializeField] private TreasuresData _data;
    /// <summary>
    /// Upper bound for point indexes; generation reads it through app.model.Data.Treasures.
    /// </summary>
    public int MaxTreasuresIndexes = 500;

    public TreasuresDataModel()
    {

    }

    private IEnumerable<DifficultyTreasuresData> GetDifficultiesTreasures()
    {
        return _data.difficulties.Where(d => d != null);
    }

    public DifficultyTreasuresData GetDifficultyTreasuresData(GameModeModel.Code gameMode, Locations location, int difficulty)
    {
        var data = GetDifficultiesTreasures().FirstOrDefault(d => d.gameMode == gameMode && d.location == location && d.difficulty==difficulty);
        if (data != null)
        {
            return data;
        }

        List<PointTreasuresData> points = new List<PointTreasuresData>();
        
        var spawnedCoinsCount = app.model.Data.Configuration.Objects.GetSpawnedCoinsCount(difficulty, gameMode);
        for (var i = 0; i < spawnedCoinsCount; i++)
        {
            // Unity's int Range excludes its upper bound, so with 500 the index is drawn from 0 to
            // 498.
            var pointIndex = UnityEngine.Random.Range(0, app.model.Data.Treasures.MaxTreasuresIndexes - 1);
            // Redraws until no earlier point uses the index, whether coin or crystal, so all point
            // ids in one layout differ.
            while (points.Any(t => t.id == pointIndex))
            {
                pointIndex = UnityEngine.Random.Range(0, app.model.Data.Treasures.MaxTreasuresIndexes - 1);
            }

            points.Add(new PointTreasuresData(pointIndex,CrystalTypes.Coin));
        }

        
        var spawnedCrystalsCount = app.model.Data.Configuration.Objects.Crystals.GetSpawnedCount(difficulty, gameMode);
        for (var i = 0; i < spawnedCrystalsCount; i++)
        {
            var pointIndex = UnityEngine.Random.Range(0, app.model.Data.Treasures.MaxTreasuresIndexes - 1);
            while (points.Any(t => t.id == pointIndex))
            {
                pointIndex = UnityEngine.Random.Range(0, app.model.Data.Treasures.MaxTreasuresIndexes - 1);
            }

            // Each crystal point gets its own random type, while every coin point uses the Coin
            // type.
            points.Add(new PointTreasuresData(pointIndex, CrystalsItemsModel.GetRandomCrystalType()));
        }

        data = new DifficultyTreasuresData(gameMode, location, difficulty);
        data.points = points;
        // Added before the save, so later calls for the same combination find this layout instead
        // of generating a new one.
        _data.difficulties.Add(data);

        CallOnUpdate();
        
        return data;
    }

    public void SetPointAsFounded(GameModeModel.Code gameMode, Locations location, int difficulty,int pointId)
    {
        // Creates and saves a layout when none exists yet for this combination.
        DifficultyTreasuresData data = GetDifficultyTreasuresData(gameMode,location, difficulty);
        if (data==null)
        {
            return;
        }

        // An id that isn't in the layout leaves the data unchanged and skips the save.
        PointTreasuresData pData = data.points.FirstOrDefault(p => p.id == pointId);
        if (pData==null)
        {
            return;
        }

        pData.founded = true;
        
        CallOnUpdate();
    }

    public override string Key => DataModel.TREASURES;

    public override TreasuresData GetData()
    {
        return _data;
    }

    public override TreasuresData GetDefaultData()
    {
        return new TreasuresData();
    }

    public override void Initialize(TreasuresData data)
    {
        _data = data;
    }
}

#region Assets
[Serializable]
public class TreasuresData: Data
{
    public List<DifficultyTreasuresData> difficulties = new List<DifficultyTreasuresData>();
}

[Serializable]
public class DifficultyTreasuresData
{
    public GameModeModel.Code gameMode;
    public Locations location;
    public int difficulty;
    /// <summary>
    /// The list starts empty, so a new instance serializes with no points.
    /// </summary>
    public List<PointTreasuresData> points = new List<PointTreasuresData>();

    public DifficultyTreasuresData(GameModeModel.Code gameMode,Locations location, int difficulty)
    {
        this.gameMode = gameMode;
        this.location = location;
        this.difficulty = difficulty;
        
    }

    /// <summary>
    /// Points not yet marked found by SetPointAsFounded.
    /// </summary>
    public IEnumerable<PointTreasuresData> GetNotFoundedPoints()
    {
        return points.Where(p => !p.founded);
    }
}

[Serializable]
public class PointTreasuresData
{
    public int id;
    public CrystalTypes type;
    public bool founded;

    public PointTreasuresData(int id,CrystalTypes type)
    {
        this.id = id;
        this.type = type;
        founded = false;
    }
}


#endregion
