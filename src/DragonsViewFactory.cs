using System;
using System.Linq;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Holds the menu and game prefabs of each dragon type and owns the game dragon spawned for a
/// level.
/// </summary>
public class DragonsViewFactory : View<App>
{
    [Serializable]
    public struct DragonPrefabs
    {
        public DragonType Type;
        public GameObject UIView;
        public DragonView GameView;
    }

    [SerializeField] private DragonPrefabs[] _dragons;
    [SerializeField] private Transform _gameDragonParent;

    private DragonView _gameDragon;

    /// <summary>
    /// The prefab itself; callers instantiate it.
    /// </summary>
    public GameObject GetDragonUIView(DragonResource resource)
    {
        return GetPrefabs(resource.GetDragonType()).UIView;
    }

    /// <summary>
    /// Replaces any game dragon left from an earlier level.
    /// </summary>
    public void InstantiateGameDragon(DragonModel dragon)
    {
        Dispose();
        _gameDragon = Instantiate(GetPrefabs(dragon.Resource.GetDragonType()).GameView, _gameDragonParent);
        _gameDragon.cachedTransform.localPosition = Vector3.zero;
        _gameDragon.cachedTransform.localRotation = Quaternion.identity;
        _gameDragon.Initialize(dragon);
    }

    public void Dispose()
    {
        if (_gameDragon != null)
        {
            Destroy(_gameDragon.gameObject);
        }

        _gameDragon = null;
    }

    private DragonPrefabs GetPrefabs(DragonType type)
    {
        return _dragons.FirstOrDefault(d => d.Type == type);
    }
}
