/*
 * An object that draws its own OnGUI debug output; gameObject matches Unity's component property.
 */
using UnityEngine;

public interface IOnGUIDebugable
{
    GameObject gameObject { get; }

    void OnGUIDebug();
}
