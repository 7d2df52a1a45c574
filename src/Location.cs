using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// A game location scene: announces itself to the locations model when it starts, gives the player
/// start, the treasure points by index, and spawn points for the level's objects. With a sphere
/// spawner the points are generated between its inner and outer sphere; otherwise they are picked
/// from the SpawnPointViews under the spawner, leaving out the treasure points.
/// </summary>
public class Location : View<App>
{
    [SerializeField] protected Component _spawner;
    [SerializeField] private Transform _playerStart;
    [SerializeField] private SpawnPointView[] _treasuresPoints;
    [SerializeField] private Material _skybox;

    public Color AmbientColor = Color.white;

    [Tooltip("Points made per frame while generating;")]
    public int PointsPerFrame = 20;

    public LocationFogSettings FogSettings { get; private set; }

    private List<SpawnPointView> _points = new List<SpawnPointView>();
    private List<GameObject> _generatedPoints = new List<GameObject>();
    private int _pointsCount;
    private bool _isGenerating;
    private Coroutine _spawning;

    private void Start()
    {
        app.model.Game.Scene.Locations.OnSceneLoadedHandler(this);
    }

    public void SetLocationSkybox()
    {
        RenderSettings.skybox = _skybox;
    }

    public void SetFogSettings(LocationFogSettings fogSettings)
    {
        FogSettings = fogSettings;
    }

    /// <summary>
    /// Progress of the last SpawnPoints call, 0 before any.
    /// </summary>
    public float GetLoadingProgress()
    {
        return _pointsCount == 0 ? 0 : (float)_points.Count / _pointsCount;
    }

    /// <summary>
    /// The callback runs once point generation has finished.
    /// </summary>
    public void GetPlayerStart(Action<Transform> callback)
    {
        StartCoroutine(PlayerStartCoroutine(callback));
    }

    private IEnumerator PlayerStartCoroutine(Action<Transform> callback)
    {
        while (_isGenerating)
        {
            yield return null;
        }

        callback(_playerStart);
    }

    /// <summary>
    /// Unknown indexes are skipped.
    /// </summary>
    public IEnumerable<SpawnPointView> GetTreasuresPoints(IEnumerable<int> indexes)
    {
        return indexes.Where(i => i >= 0 && i < _treasuresPoints.Length).Select(i => _treasuresPoints[i]);
    }

    public virtual void SpawnPoints(int count, Action<IEnumerable<SpawnPointView>> callback, bool clearOld = true, IEnumerable<int> treasurePointIndexes = null)
    {
        if (clearOld)
        {
            Dispose();
        }

        _spawning = StartCoroutine(SpawnPointsCoroutine(count, callback, treasurePointIndexes ?? Enumerable.Empty<int>()));
    }

    private IEnumerator SpawnPointsCoroutine(int count, Action<IEnumerable<SpawnPointView>> callback, IEnumerable<int> treasurePointIndexes)
    {
        _isGenerating = true;
        _pointsCount = _points.Count + count;
        var newPoints = new List<SpawnPointView>();
        var sphereSpawner = _spawner as SpherePointsSpawner;

        if (sphereSpawner != null)
        {
            while (newPoints.Count < count)
            {
                newPoints.Add(GeneratePoint(sphereSpawner));
                _points.Add(newPoints.Last());
                if (newPoints.Count % PointsPerFrame == 0)
                {
                    yield return null;
                }
            }
        }
        else
        {
            var treasurePoints = GetTreasuresPoints(treasurePointIndexes).ToList();
            newPoints = _spawner.GetComponentsInChildren<SpawnPointView>()
                .Where(p => !p.Filled && !treasurePoints.Contains(p))
                .OrderBy(p => UnityEngine.Random.value)
                .Take(count)
                .ToList();
            _points.AddRange(newPoints);
            // Fewer free points than asked still ends the progress at 1.
            _pointsCount = _points.Count;
        }

        foreach (var point in newPoints)
        {
            point.Filled = true;
        }

        _isGenerating = false;
        callback(newPoints);
    }

    /// <summary>
    /// A random point in the shell between the inner and outer sphere, around the inner sphere's
    /// centre.
    /// </summary>
    private SpawnPointView GeneratePoint(SpherePointsSpawner spawner)
    {
        Vector3 center = spawner.InnerSphere.transform.position;
        float radius = UnityEngine.Random.Range(spawner.InnerSphere.radius, spawner.OuterSphere.radius);

        var pointObject = new GameObject("SpawnPoint");
        pointObject.transform.SetParent(transform);
        pointObject.transform.position = center + UnityEngine.Random.onUnitSphere * radius;
        _generatedPoints.Add(pointObject);
        return pointObject.AddComponent<SpawnPointView>();
    }

    /// <summary>
    /// Frees every point taken for the level and removes the generated ones.
    /// </summary>
    public void Dispose()
    {
        if (_spawning != null)
        {
            StopCoroutine(_spawning);
        }
        _isGenerating = false;

        foreach (var point in _points)
        {
            if (point != null)
            {
                point.Filled = false;
            }
        }

        foreach (var pointObject in _generatedPoints)
        {
            Destroy(pointObject);
        }

        _points.Clear();
        _generatedPoints.Clear();
        _pointsCount = 0;
    }
}
