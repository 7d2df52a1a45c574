using System;

/// <summary>
/// A power-up's cost at one difficulty. A struct, so a new array already holds an entry for each
/// difficulty to fill in.
/// </summary>
[Serializable]
public struct CostByDifficulty
{
    public int DiffNumber;
    public CostParameters Cost;
}
