using UnityEngine;

/// <summary>
/// Waits the given number of real seconds, whatever the time scale.
/// </summary>
public class WaitForSecondsRealtimeDevice : CustomYieldInstruction
{
    private readonly float _waitUntil;

    public WaitForSecondsRealtimeDevice(float time)
    {
        _waitUntil = Time.realtimeSinceStartup + time;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < _waitUntil; }
    }
}
