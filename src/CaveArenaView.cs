/*
 * Start spawns the dragon for the current selection and only then subscribes to the dragons
 * model's three events; OnDestroy removes those same handlers. _dragonModel records which
 * DragonModel the spawned view shows. Each handler compares against it by reference.
 */
using System;
using System.Linq;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Spawns the selected dragon on the arena and keeps it in step with the dragon selection: a new
/// selection replaces the dragon and raises OnDragonReset, a new skin or upgrade reinitializes it.
/// </summary>
public class CaveArenaView : View<App>
{
    /// <summary>
    /// Inspector pairing of a dragon type with the prefab spawned for it.
    /// </summary>
    [Serializable]
    public struct DragonFromType
    {
        public DragonType Type;
        public CaveDragonView Prefab;
    }

    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public event Action OnDragonReset = () => { };

    [SerializeField] private DragonFromType[] _dragons;
    [SerializeField] private Transform _dragonPoint;

    public CaveInteractableTooltip DragonTooltip;

    private DragonModel _dragonModel;

    public CaveDragonView Dragon { get; private set; }

    private void Start()
    {
        SpawnDragon(app.model.Game.Dragons.SelectedDragon);
        app.model.Game.Dragons.OnDragonSelected += OnDragonSelected;
        app.model.Game.Dragons.OnDragonSkinSelected += OnDragonSkinSelected;
        app.model.Game.Dragons.OnDragonUpgraded += OnDragonUpgraded;
    }

    private void OnDestroy()
    {
        app.model.Game.Dragons.OnDragonSelected -= OnDragonSelected;
        app.model.Game.Dragons.OnDragonSkinSelected -= OnDragonSkinSelected;
        app.model.Game.Dragons.OnDragonUpgraded -= OnDragonUpgraded;
    }

    private void SpawnDragon(DragonModel dragon)
    {
        _dragonModel = dragon;
        // When several entries share a type, the first one wins.
        var prefab = _dragons.FirstOrDefault(d => d.Type == dragon.Resource.GetDragonType()).Prefab;
        Dragon = Instantiate(prefab, _dragonPoint);
        // Zeroed after parenting, so the dragon sits on _dragonPoint and faces its way.
        Dragon.cachedTransform.localPosition = Vector3.zero;
        Dragon.cachedTransform.localRotation = Quaternion.identity;
        Dragon.Initialize(dragon);
    }

    private void OnDragonSelected(DragonModel dragon)
    {
        // Selecting the dragon already shown keeps its view and raises no OnDragonReset.
        if (dragon == _dragonModel)
        {
            return;
        }

        if (Dragon != null)
        {
            Destroy(Dragon.gameObject);
        }

        SpawnDragon(dragon);
        // Raised after the new view exists, so listeners that read Dragon get the new one.
        OnDragonReset();
    }

    private void OnDragonSkinSelected(DragonModel dragon, DragonSkinResource skin)
    {
        // Skin changes for any other dragon are ignored.
        if (dragon == _dragonModel)
        {
            Dragon.Initialize(dragon);
        }
    }

    private void OnDragonUpgraded(DragonModel dragon, int upgrade)
    {
        if (dragon == _dragonModel)
        {
            Dragon.Initialize(dragon);
        }
    }
}
