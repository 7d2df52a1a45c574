using thelab.mvc;
using UnityEngine;

/// <summary>
/// Entry to the cave scene's views. The cave scene loads after the App root, so each part is
/// looked up on first use and kept until it is destroyed with the scene.
/// </summary>
public class CaveView : View<App>
{
    private CaveAltarView _altarView;
    private CaveArenaView _arena;
    private CaveAwardsView _awardsView;
    private CaveExitAreaCollisionTrigger _portal;
    private CaveNavMeshAgent _caveNavAgent;
    private CaveElementsView _elements;
    private CavePlayerView _player;

    public CaveAltarView AltarView
    {
        get { return Find(ref _altarView); }
    }

    public CaveArenaView Arena
    {
        get { return Find(ref _arena); }
    }

    public CaveAwardsView AwardsView
    {
        get { return Find(ref _awardsView); }
    }

    public CaveExitAreaCollisionTrigger Portal
    {
        get { return Find(ref _portal); }
    }

    public CaveNavMeshAgent CaveNavAgent
    {
        get { return Find(ref _caveNavAgent); }
    }

    public CaveElementsView Elements
    {
        get { return Find(ref _elements); }
    }

    public CavePlayerView Player
    {
        get { return Find(ref _player); }
    }

    private T Find<T>(ref T cached) where T : Component
    {
        if (cached == null)
        {
            cached = FindObjectOfType<T>();
        }

        return cached;
    }
}
