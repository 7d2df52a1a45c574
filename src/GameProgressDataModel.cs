/*
 * Keeps the player's progress: unlocked locations, unlocked object types with their unlock times,
 * and each difficulty's unlock state and prize. Looking up a difficulty or an object type creates
 * the entry if it is missing, so reading progress can add data, and creating an object-type entry
 * also calls CallOnUpdate. The unlock and prize methods change these entries, log analytics events
 * and call CallOnUpdate. GetData and Initialize pass the same three lists to and from
 * GameProgressData, and the defaults come from the location configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameProgressDataModel : AbstractSavableDataModel<GameProgressData> {

    [SerializeField]
    private List<ObjectTypeData> _objectsData = new List<ObjectTypeData>();
    /// <summary>
    /// Unlike the other two lists, this one has no SerializeField attribute.
    /// </summary>
    private List<LocationData> _locationsData = new List<LocationData>();
    [SerializeField]
    private List<DifficultyData> _difficultiesData = new List<DifficultyData>();

    public IEnumerable<LocationData> GetLocationsProgress() {
        return _locationsData.Where(p => p != null);
    }

    public LocationData GetLocationData(Locations location) {
        return GetLocationsProgress().FirstOrDefault(l => l.Location == location);
    }

    public DifficultyData GetDifficultyData(GameModeModel.Code gameMode, Locations location, int difficultyNumber) {

        // Entries are keyed by game mode, location and difficulty number together.
        var result = _difficultiesData.FirstOrDefault(d => d.GameMode == gameMode && d.Location == location && d.Difficulty == difficultyNumber);
        if (result != null)
            return result;

        // A missing entry is created and added without calling CallOnUpdate, so it reaches storage
        // only with the next save.
        var newData = new DifficultyData(gameMode,location,difficultyNumber);
        _difficultiesData.Add(newData);
        return newData;
    }

    public bool IsLocationUnlocked(Locations location) {
        LocationData data = GetLocationData(location);
        // A location with no entry counts as locked.
        return data != null && data.IsUnlocked;
    }

    public void UnlockLocation(Locations location) {
        if(IsLocationUnlocked(location))
            return;

        LocationData progress = GetLocationData(location);
        // An existing locked entry is switched on in place, and this path logs no location_bought
        // event.
        if (progress != null) {
            progress.IsUnlocked = true;
            CallOnUpdate();
            return;
        }
        
        progress = new LocationData(location,true);
        _locationsData.Add(progress);
	    app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.location_bought.ToString(),AnalyticsModel.Parameters.location_name.ToString(),location.ToString());
        CallOnUpdate();
    }

    public bool IsDifficultyUnlocked(GameModeModel.Code gameMode, Locations location, int difficultyNumber) {
        // When this configuration flag is set, every difficulty counts as unlocked and stored data
        // is left untouched.
        if(app.model.Data.Configuration.General.IsAllDiffUnlocked)
            return true;
        var data = GetDifficultyData(gameMode,location,difficultyNumber);
        return data.IsUnlocked;
    }

    public void UnlockDifficulty(GameModeModel.Code gameMode, Locations location, int difficultyNumber) {

        // When the configuration flag is set, this returns at once, so nothing is stored or
        // logged.
        if(IsDifficultyUnlocked(gameMode,location,difficultyNumber))
            return;

        var data = GetDifficultyData(gameMode,location,difficultyNumber);
        data.IsUnlocked = true;
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.difficulty_unlock.ToString(),new Dictionary<string, object>{
            {AnalyticsModel.Parameters.game_mode.ToString(),gameMode.ToString()},
            {AnalyticsModel.Parameters.location_name.ToString(),location.ToString()},
            {AnalyticsModel.Parameters.difficulty.ToString(),difficultyNumber}
        });
        CallOnUpdate();
    }

    public void SavePrizeForDifficulty(GameModeModel.Code gameMode, Locations location, int difficulty,  ItemType itemType, string prizeId) {
        // Goes through GetDifficultyData, so the entry is created if it is absent.
        var prizeForDifficulty = GetPrize(gameMode, location, difficulty);
        if (prizeForDifficulty != null) {
            // An existing prize keeps its coins; only its item type and id are replaced.
            prizeForDifficulty.id = prizeId;
            prizeForDifficulty.itemType = itemType;
            CallOnUpdate();
            return;
        }
        DifficultyData data = GetDifficultyData(gameMode, location,difficulty);
        if(data == null)
            throw new Exception("Difficulty progress data is null!");

        // The new prize starts with 0 coins.
        data.Prize = new PrizeData(itemType,prizeId);
        CallOnUpdate();
    }

    public void SaveCoinsForDifficulty(GameModeModel.Code gameMode, Locations location, int difficulty, int coins) {
        var prizeForDifficulty = GetPrize(gameMode, location, difficulty);
        if (prizeForDifficulty != null) {
            // Only a higher coin count replaces the stored one. For example, with 120 stored, 90
            // is ignored and 150 is saved.
            if(prizeForDifficulty.coins >= coins)
                return;

            prizeForDifficulty.coins = coins;
            CallOnUpdate();
            return;
        }
        DifficultyData data = GetDifficultyData(gameMode, location, difficulty);
        if (data == null)
            throw new Exception("Difficulty progress data is null!");

        // The coins_earned event is logged only on this path, when the difficulty had no prize
        // yet; raising an existing record logs nothing.
        data.Prize = new PrizeData(coins);
	    app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.coins_earned.ToString(),new Dictionary<string, object>{
			{AnalyticsModel.Parameters.game_mode.ToString(),gameMode.ToString()},
			{AnalyticsModel.Parameters.location_name.ToString(),location.ToString()},
			{AnalyticsModel.Parameters.difficulty.ToString(),difficulty},
			{AnalyticsModel.Parameters.count.ToString(),coins}
		});
        CallOnUpdate();
    }

    public PrizeData GetPrize(GameModeModel.Code gameMode, Locations location, int difficulty) {
        var data = GetDifficultyData(gameMode, location, difficulty);
        // Returns null when the difficulty has no prize yet.
        return data == null ? null : data.Prize;
    }

    public IEnumerable<ObjectTypeData> GetObjectsData() {
        return _objectsData.Where(d => d != null);
    }

    public ObjectTypeData GetObjectData(ItemType code) {
        var obj = GetObjectsData().FirstOrDefault(o => o.ObjectCode == code);

        if (obj != null) return obj;

        // An object type whose configured unlock cost is all zeros starts unlocked.
        bool isUnlockedByCost = app.model.Data.Configuration.Objects.GetItemsUnlockCost(code).isEmpty;
        obj = new ObjectTypeData(code, isUnlockedByCost);
        _objectsData.Add(obj);

        // Sorting by UnlockTime puts locked types (MinValue) first and unlocked ones in unlock
        // order. LINQ OrderBy is stable, so ties keep their insertion order.
        _objectsData = _objectsData.OrderBy(d => d.UnlockTime).ToList();
        CallOnUpdate();
        return obj;
    }

    public bool IsObjectUnlock(ItemType code) {
        // On the first query for a type, this can create and save an entry.
        return GetObjectData(code).IsUnlocked;
    }

    public void UnlockObject(ItemType code) {
        var data = GetObjectData(code);
        if (data == null)
            throw new Exception(string.Format("Cannot unlock object type with code {0}. Data doesn't exist." , code));

        data.IsUnlocked = true;
        // Uses local time, and the re-sort moves this type behind the ones unlocked earlier.
        data.UnlockTime = DateTime.Now;
        _objectsData = _objectsData.OrderBy(d => d.UnlockTime).ToList();
	    app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.objects_bought.ToString(),AnalyticsModel.Parameters.objects_type.ToString(),code.ToString());
        CallOnUpdate();
    }

    public IEnumerable<ItemType> GetUnlockedObjects() {
        // Yields types in list order, which the sorts above keep in unlock-time order.
        return GetObjectsData().Where(d => d.IsUnlocked).Select(d => d.ObjectCode);
    }

    public override GameProgressData GetData() {
        return new GameProgressData(_locationsData,_objectsData,_difficultiesData);
    }

    public override GameProgressData GetDefaultData() {
        // Only locations marked unlocked by default in the configuration get entries. Objects and
        // difficulties start empty and are filled lazily by the lookups above.
        var unlockedByDefaultLocations = app.model.Data.Configuration.Locations.GetUnlockedByDefaultLocations();
        var locations = unlockedByDefaultLocations.Select(l => new LocationData(l,true)).ToList();
        return new GameProgressData(locations,new List<ObjectTypeData>(), new List<DifficultyData>());
    }

    public override void Initialize(GameProgressData data) {
        _locationsData = data.Locations;
        _objectsData = data.Objects;
        _difficultiesData = data.Difficulties;
    }

    public override string Key {
        get { return DataModel.GAME_PROGRESS; }
    }
}

[Serializable]
public class GameProgressData : Data {
    public List<LocationData> Locations;
    [HideInInspector]
    public List<ObjectTypeData> Objects;
    [HideInInspector]
    public List<DifficultyData> Difficulties;

    public GameProgressData(List<LocationData> locations,  List<ObjectTypeData> objects, List<DifficultyData> difficulties) {
        Locations = locations;
        Objects = objects;
        Difficulties = difficulties;
    }
}

[Serializable]
public class LocationData {
    public Locations Location;
    [HideInInspector]
    public bool IsUnlocked;

    public LocationData(Locations location, bool isUnlocked) {
        Location = location;
        IsUnlocked = isUnlocked;
    }
}

[Serializable]
public class DifficultyData {
    public GameModeModel.Code GameMode;
    public Locations Location;
    public int Difficulty;
    public bool IsUnlocked;
    public PrizeData Prize;

    public DifficultyData(GameModeModel.Code gameMode, Locations location, int difficulty) {
        GameMode = gameMode;
        Location = location;
        Difficulty = difficulty;
        // Only difficulty 1 starts unlocked; for example, the first lookup of difficulty 2 creates
        // a locked entry.
        IsUnlocked = difficulty == 1;
        Prize = null;
    }

    public bool HasPrize {
        // Coin-only prizes keep their empty id, so HasPrize is false for them.
        get { return Prize != null && !string.IsNullOrEmpty(Prize.id); }
    }
}

[Serializable]
public class ObjectTypeData {
    public ItemType ObjectCode;
    public bool IsUnlocked;
    /// <summary>
    /// MinValue marks an object type that has never been unlocked and sorts it first.
    /// </summary>
    public DateTime UnlockTime = DateTime.MinValue;

    public ObjectTypeData(ItemType objectCode, bool isUnlocked) {
        ObjectCode = objectCode;
        IsUnlocked = isUnlocked;
        if (isUnlocked)
            UnlockTime = DateTime.Now;
    }
}

[Serializable]
public class PrizeData {
    public ItemType itemType;
    public int coins;
    public string id = string.Empty;

    public PrizeData(ItemType itemType, string id) {
        this.itemType = itemType;
        this.id = id;
    }

    /// <summary>
    /// Leaves id empty and itemType at its default value.
    /// </summary>
    public PrizeData(int coins) {
        this.coins = coins;
    }
}
