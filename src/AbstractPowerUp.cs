/*
 * Base for timed power-ups. Execute marks the power-up active and schedules Intterupt after
 * Duration seconds. Intterupt or Cooldawn ends it, starts the cooldown and schedules Reset after
 * CooldownTime. Reset makes the power-up available again. Each of these steps raises OnExecute,
 * OnStopped or OnBecameAvailable. Duration and cooldown come from parameters of type T that
 * Initialize loads for the buff's upgrade level, so Initialize has to run before Execute.
 */
using thelab.mvc;
using UnityEngine;

public delegate void PowerUpDelegate(IPowerUp powerUp);

public abstract class AbstractPowerUp<T>: Model<App>, IPowerUp
    where T : PowerUpBasicParams, new() {

    #region IPowerUp implementation

    public abstract PowerUpId Id { get; }

    public event PowerUpDelegate OnExecute = delegate { };

    public event PowerUpDelegate OnStopped = delegate { };

    public event PowerUpDelegate OnBecameAvailable = delegate { };

    #endregion

    private T _questParameters;

    [SerializeField] private string _displayName;
    protected bool _isActive;
    protected bool _isOnCooldown;

    public string DisplayName {get { return I2.Loc.ScriptLocalization.Get(_displayName); } }
    public float Duration { get { return GetParameters().Duration; } }
    public float CooldownTime { get { return GetParameters().Cooldown; } }
    public bool IsActive { get { return _isActive; } }

    public bool CanExecute()
    {
        return !_isActive && !_isOnCooldown;
    }

    public virtual void Execute()
    {
        _isActive = true;
        // Unity's name-based Invoke calls Intterupt when the duration ends. The CancelInvoke at
        // the top of Intterupt and Cooldawn clears this pending call when the power-up is stopped
        // early.
        Invoke("Intterupt", Duration);
        OnExecute (this);
    }

    public virtual void Intterupt()
    {
        CancelInvoke("Intterupt");
        _isActive = false;
        _isOnCooldown = true;
        OnStopped (this);
        Invoke("Reset", CooldownTime);
    }

    public void Cooldawn()
    {
        CancelInvoke("Intterupt");
        _isActive = false;
        _isOnCooldown = true;
        OnStopped (this);
        Invoke("Reset", CooldownTime);
    }

    public void Reset()
    {
        // Resetting an active power-up first stops it, so subscribers still get OnStopped before
        // OnBecameAvailable.
        if (IsActive)
        {
            Intterupt();
        }

        // Intterupt above has just scheduled another Reset after the cooldown. Cancelling it here
        // means the power-up becomes available now, and only once.
        CancelInvoke("Reset");
        _isOnCooldown = false;
        OnBecameAvailable(this);
    }

    public void Initialize(BuffData data)
    {
        _questParameters = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<T>(data.upgrade);
    }

    public T GetParameters()
    {
        return _questParameters;
    }
}
