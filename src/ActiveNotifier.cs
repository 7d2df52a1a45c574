/*
 * Turns Unity's enable and disable callbacks into two UnityEvents, so other components can react
 * when this GameObject becomes active or inactive in the hierarchy. Listener exceptions are logged
 * with the object's name rather than passed on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ActiveNotifier : MonoBehaviour {
    public UnityEvent OnBecomeActive;
    public UnityEvent OnBecomeInactive;

    /// <summary>
    /// Awake runs before the first OnEnable, so both events exist before anything invokes them.
    /// </summary>
    private void Awake() {
        if (OnBecomeActive == null) {
            OnBecomeActive = new UnityEvent();
        }

        if (OnBecomeInactive == null) {
            OnBecomeInactive = new UnityEvent();
        }
    }

    private void OnEnable() {
        try {
            OnBecomeActive.Invoke();
        } catch (Exception e) {
            Debug.LogError("Error while activating the object: " + gameObject.name, this);
            Debug.LogException(e);
        }
    }

    private void OnDisable() {
        try {
            OnBecomeInactive.Invoke();
        } catch (Exception e) {
            Debug.LogError("Error while deactivating the object: " + gameObject.name, this);
            Debug.LogException(e);
        }
    }
}
