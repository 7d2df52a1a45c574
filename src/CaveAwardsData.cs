/*
 * Holds cave award state: the next spawn time and the list of award points. The spawn time is
 * stored as a ToBinary long because JsonUtility cannot serialize DateTime, and it starts at
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CaveAwardsData
{
    public CaveAwardsData()
    {
        NextAwardSpawnTime = DateTime.MinValue;
    }

    public long nextAwardSpawnTime;

    public DateTime NextAwardSpawnTime
    {
        get { return DateTime.FromBinary(nextAwardSpawnTime); }
        set { nextAwardSpawnTime = value.ToBinary(); }
    }

    public List<CaveAwardPointData> spawnPointsIndexes;
}
