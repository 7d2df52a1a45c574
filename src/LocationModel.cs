/*
 * Describes one playable location for a game mode: its scene name, difficulty levels, player speed
 * multiplier and localized display name. Unlock state and cost are read from game progress and
 * configuration. When its scene loads, Initialize caches the scene's Location object, applies
 * skybox and fog, and turns on scene preview mode. Deinitialize turns preview mode off.
 */
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

public class LocationModel : thelab.mvc.Model<App>
{
    public string sceneName;
    [SerializeField]
    private GameModeModel.Code _gameMode;
    [SerializeField]
    private DifficultyModel[] difficultyModels;
    public Locations Location;

    public float PlayerSpeedMultiplier = 1;

    private Location _sceneObjectCashed;

    public bool IsUnlocked
    {
        get { return app.model.Data.GameProgress.IsLocationUnlocked(Location); }
    }

    public CostParameters UnlockCost
    {
        get { return app.model.Data.Configuration.Locations.GetUnlockCost(Location); }
    }

    public IEnumerable<DifficultyModel> DifficultiesModels
    {
        // Orders by Number and keeps only the configured count. With five serialized difficulties
        // and a count of 3, the three lowest-numbered ones are exposed.
        get { return difficultyModels
            .OrderBy(d => d.Number).Take(app.model.Data.Configuration.General.GetDifficultiesCount()); }
    }

    public Location SceneObject
    {
        get { return _sceneObjectCashed; }
    }

    public void CacheSceneObject(Location location)
    {
        _sceneObjectCashed = location;
    }

    public override void Awake()
    {
        base.Awake();
        // Only difficulties within the configured count get a back-reference to this location.
        foreach (DifficultyModel difficulty in DifficultiesModels)
        {
            difficulty.SetLocation(this);
        }
    }

    public void Initialize(Location location)
    {
        // Cached first so SceneObject is already set when LocationsModel reads it after this call.
        CacheSceneObject(location);

        location.SetLocationSkybox();

        // Arcade locations use the configured fog as is. All other locations get the same settings
        // with fog switched off.
        if (location is ArcadeLocation)
        {
            location.SetFogSettings(app.model.Data.Configuration.General.GetFogSettings());
        }
        else
        {
            var fog = app.model.Data.Configuration.General.GetFogSettings();
            fog.fog = false;
            location.SetFogSettings(fog);
        }

        app.view.Game.Scene.ActivatePreviewMode();
    }

    public void Deinitialize()
    {
        app.view.Game.Scene.DeactivatePreviewMode();
    }

    public string DisplayedName
    {
        get
        {
            // Locations not listed here get an empty name.
            switch(Location)
            {
                case Locations.World1:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Candy");
                case Locations.World2:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Jungle");
                case Locations.World3:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Winter");
                case Locations.World4:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Desert");
                case Locations.World5:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Village");
                case Locations.World6:
                    return I2.Loc.ScriptLocalization.Get("Game/Locations/Space");
            }
            return string.Empty;
        }
    }
}
