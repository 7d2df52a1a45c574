/*
 * MinMaxRangeAttribute stores the limits for a float range. MinMaxRange holds a start and an end
 * and returns a random float between them through UnityEngine.Random.Range.
 */
using System;
using UnityEngine;

public class MinMaxRangeAttribute : PropertyAttribute
{
    public float minLimit;
    public float maxLimit;
    public MinMaxRangeAttribute(float minLimit, float maxLimit)
    {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
    }
}

[Serializable]
public class MinMaxRange
{
    public float rangeStart;
    public float rangeEnd;

    public float GetRandomValue()
    {
        return UnityEngine.Random.Range(rangeStart, rangeEnd);
    }
}
