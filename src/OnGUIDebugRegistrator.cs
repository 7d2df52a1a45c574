/*
 * On Start, registers the first IOnGUIDebugable found on this GameObject with the debug manager.
 */
using UnityEngine;

public class OnGUIDebugRegistrator : MonoBehaviour {
    void Start () {
        var debugable = gameObject.GetInterface<IOnGUIDebugable>();
        if (debugable != null)
        {
            OnGUIDebugManager.RegisterDebugElement(debugable);
        }
    
    }
}
