/*
 * A spawn point marker whose mesh renderer is shown only when Debug is set; its Show, Hide and
 * HideImmediatly methods have empty bodies.
 */
using UnityEngine;
using thelab.mvc;

public class SpawnPointView : View<App>
{
    public bool Debug;
    public bool Filled;
    private Transform _cachedTransform;
    #region framework methods
    public override void Awake()
    {
        base.Awake();
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            // Debug is read only here in Awake, so changing it later does not switch the renderer.
            renderer.enabled = Debug;
        }
    }
    #endregion

    #region Show/Hide
    public void Show()
    {
    }

    public void Hide()
    {
    }

    public void HideImmediatly()
    {
    }

    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform==null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }
    #endregion
}
