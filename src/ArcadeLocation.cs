/*
 * Spawns points for arcade mode, setting the spawn shell's radii from the current difficulty
 * before handing off to the base location's spawning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArcadeLocation : Location
{
    public override void SpawnPoints(int count,
        Action<IEnumerable<SpawnPointView>> callback,
        bool clearOld = true,
        IEnumerable<int> treasurePointIndexes = null)
    {
        // Only a SpherePointsSpawner has inner and outer spheres. Any other spawner keeps its own
        // settings and spawns unchanged.
        var spherePointSpawner = _spawner as SpherePointsSpawner;

        if (spherePointSpawner != null)
        {
            spherePointSpawner.InnerSphere.radius = minRadius;
            spherePointSpawner.OuterSphere.radius = maxRadius;
        }
        
        // Arcade mode passes null for the treasure indexes, whatever the caller supplied.
        base.SpawnPoints(count, callback, clearOld, null);
    }

    /// <summary>
    /// Both radii are read from the arcade configuration for the current difficulty number on every
    /// access. A difficulty change therefore applies at the next spawn.
    /// </summary>
    public float minRadius{
        get {
            return app.model.Data.Configuration.GameModes.Arcade.GetSpawnDistance(app.model.Game.CurrentDifficulty.Number,Limit.Min);
        }
    }

    public float maxRadius{
        get{
            return app.model.Data.Configuration.GameModes.Arcade.GetSpawnDistance(app.model.Game.CurrentDifficulty.Number, Limit.Max);
        }
    }
    
}
