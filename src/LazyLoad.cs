/*
 * Shows the target object TimeDelay seconds after this component is enabled, and hides it when
 * disabled.
 */
using UnityEngine;

public class LazyLoad : MonoBehaviour
{
    #region Public

    public  GameObject GO;
    public float TimeDelay = 0.3f;

    #endregion


    #region Built-in methods

    /// <summary>
    /// Hidden first so it stays off until the delayed call fires.
    /// </summary>
    private void Awake() => GO.SetActive(false);

    private void LazyEnable() => GO.SetActive(true);
    
    #endregion
    
    
    #region MonoBehaviour

    private void OnEnable() => Invoke(nameof(LazyEnable), TimeDelay);

    private void OnDisable()
    {
        // Cancelling stops a pending call from showing the object after it was hidden.
        CancelInvoke(nameof(LazyEnable));
        GO.SetActive(false);
    }

    #endregion
}
