/*
 * Serializable pair of a spawn point id and the crystal type placed there.
 */
using System;

[Serializable]
public class CaveAwardPointData
{
    public int id;
    public CrystalTypes type;

    public CaveAwardPointData(int id, CrystalTypes type)
    {
        this.id = id;
        this.type = type;
    }
}
