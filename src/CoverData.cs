/*
 * Wraps one string id in a serializable object.
 */
using System;

[System.Serializable]
public class CoverData
{
    public string id;

    public CoverData(string id)
    {
        // Stores the argument unchanged; null is accepted.
        this.id = id;
    }
}
