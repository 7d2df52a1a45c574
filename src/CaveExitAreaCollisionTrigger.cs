/*
 * Turns the area trigger into a cave exit portal gated by IsEnabled, which Awake sets from
 * _startEnabled and Enable or Disable toggle together with the optional PortalSpinEffect. While
 * enabled, a passing contact fires the base event and then, 0.1 seconds later, marks the exit as
 * by portal and asks the cave controller to exit.
 */
using ObreMex.SuperInvoke;
using UnityEngine;

public class CaveExitAreaCollisionTrigger : CaveAreaCollisionTrigger
{
    #region Params
    public bool IsEnabled { get; private set; }

    public GameObject PortalSpinEffect;
    [SerializeField]
    private bool _startEnabled;
    #endregion

    #region Unity API
    public override void Awake()
    {
        base.Awake();
        IsEnabled = _startEnabled;
    }
    #endregion

    #region Protected API
    protected override void OnCollision()
    {
        // With Once set, the base class has already disabled the collider at this point, even when
        // the contact is refused here.
        if(!IsEnabled)
            return;

        base.OnCollision();
        // Cancelling first means several contacts within 0.1 seconds still produce a single
        // ExitCave call.
        CancelInvoke("ExitCave");
        Invoke("ExitCave", 0.1f);
    }
    #endregion

    #region Private API
    private void ExitCave()
    {
        app.controller.Cave.SetExitByPortal(true);
        app.controller.Cave.ExitCave();
    }
    #endregion

    #region Public API
    public void Enable()
    {
        IsEnabled = true;

        if (PortalSpinEffect)
            PortalSpinEffect.SetActive(true);
    }

    public void Disable()
    {
        IsEnabled = false;
        if (PortalSpinEffect)
            PortalSpinEffect.SetActive(false);
    }
    #endregion
}
