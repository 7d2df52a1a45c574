/*
 * Registers location models per game mode and tracks which location is current. The current
 * location is stored only as a Locations code. CurrentLocation resolves that code each time,
 * against the quest list, or against the arcade list when a non-quest mode is active. SetLocation
 * deinitializes the previous location before switching codes. OnSceneLoadedHandler initializes the
 * current location with the loaded scene object, copies its ambient light and fog into
 * RenderSettings, and raises OnLocationChanged.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class LocationsModel : thelab.mvc.Model<App>
{
    public event Action<LocationModel> OnLocationChanged = a => {};

    [Serializable]
    public class LocationsByMode
    {
        public GameModeModel.Code GameMode;
        public LocationModel[] Locations;
        public LocationModel DefaultLocation;
    }

    private Locations _currentLocation;

    [SerializeField]
    private LocationsByMode[] _locations = new[]
    {
        new LocationsByMode    
        {
            GameMode = GameModeModel.Code.Quest
        },
        new LocationsByMode
        {
            GameMode = GameModeModel.Code.Arcade,
        }
    };

    private void Start()
    {
        // Fog starts off and is set again from the scene's settings when a location loads.
        RenderSettings.fog = false;
    }

    private IEnumerable<LocationModel> AllLocations
    {
        get
        {
            List<LocationModel> list = new List<LocationModel>();
            foreach (var mode in _locations)
            {
                // Union drops repeated entries, so a model listed under both modes is returned
                // once.
                list = list.Union(mode.Locations).ToList();
            }
            return list;
        }
    }
    public IEnumerable<LocationModel> GetLocations(GameModeModel.Code gameMode)
    {
        // Uses the first entry whose mode matches.
        return _locations.FirstOrDefault(l => l.GameMode == gameMode).Locations;
    }
    public IEnumerable<CommonLocationModel> GetCommonLocations()
    {
        var models = new List<LocationModel>();
        foreach (var location in AllLocations)
        {
            var l = location;
            // Deduplicates by location code and keeps the first model found. Quest entries come
            // first with the default order, so a location present in both modes is represented by
            // its first-listed model.
            if (!models.Any(r => r.Location == l.Location))
            {
                models.Add(l);
            }
        }

        return models.Select(r => new CommonLocationModel(r));
    }
    public LocationModel GetDefaultLocation(GameModeModel.Code gameMode)
    {
        return _locations.FirstOrDefault(l => l.GameMode == gameMode).DefaultLocation;
    }

    public LocationModel CurrentLocation
    {
        get
        {
            // A missing game mode is treated as Quest.
            if (app.model.Game.CurrentGameMode == null || app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest)
                return GetLocations(GameModeModel.Code.Quest).FirstOrDefault(l => l.Location == _currentLocation);
            else
                return GetLocations(GameModeModel.Code.Arcade).FirstOrDefault(l => l.Location == _currentLocation);
        }
    }

    public void SetLocation(Locations code)
    {
        // Deinitialization has to happen before the code changes. CurrentLocation is derived from
        // _currentLocation, so after the assignment it would resolve the new location instead.
        if (CurrentLocation != null)
        {
            CurrentLocation.Deinitialize();
        }
        _currentLocation = code;
    }

    public IEnumerable<DifficultyModel> GetDiffModelsByMode(GameModeModel.Code mode)
    {
        // Looks up, in the requested mode's list, the model with the same code as the current
        // location. The current model itself may come from the other mode's list.
        return GetLocations(mode).FirstOrDefault(l => l.Location == CurrentLocation.Location).DifficultiesModels;
    }

    public void OnSceneLoadedHandler(Location location)
    {
        // Must run first, because it caches the SceneObject that the following lines read.
        CurrentLocation.Initialize(location);
        RenderSettings.ambientLight = CurrentLocation.SceneObject.AmbientColor;

        RenderSettings.fog = CurrentLocation.SceneObject.FogSettings.fog;
        RenderSettings.fogColor = CurrentLocation.SceneObject.FogSettings.fogColor;
        RenderSettings.fogMode = CurrentLocation.SceneObject.FogSettings.fogMode;
        RenderSettings.fogStartDistance = CurrentLocation.SceneObject.FogSettings.fogStartDistance;
        RenderSettings.fogEndDistance = CurrentLocation.SceneObject.FogSettings.fogEndDistance;
        RenderSettings.fogDensity = CurrentLocation.SceneObject.FogSettings.fogDensity;

        OnLocationChanged(CurrentLocation);
    }


    /// <summary>
    /// Read-only view that forwards name, code, unlock state and the model itself from the wrapped
    /// LocationModel.
    /// </summary>
    public class CommonLocationModel
    {
        private LocationModel _model;
        public CommonLocationModel(LocationModel model)
        {
            _model = model;
        }
        public string DisplayedName 
        { 
            get 
            {
                return _model.DisplayedName;
            } 
        }
        public Locations Code 
        { 
            get
            {
                return _model.Location;        
            } 
        }
        public bool IsUnlocked 
        { 
            get
            {
                return _model.IsUnlocked;        
            } 
        }
        public LocationModel Model 
        { 
            get
            {
                return _model;        
            } 
        }
    }
}
