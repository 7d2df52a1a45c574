/*
 * Interactor is the abstract IInteractor base and keeps one lazily created DefaultInteractor in a
 * static field. DefaultInteractor is the concrete interactor named "Default" and carries a 4-unit
 * reach constant.
 */
using UnityEngine;

public abstract class Interactor : IInteractor
{
    static DefaultInteractor _defaultInteractor = null;
    public static DefaultInteractor DefaultInteractor
    {
        get
        {
            if (_defaultInteractor == null)
            {
                // GetInstance builds a new object on every call, so only this cached instance is
                // shared.
                _defaultInteractor = global::DefaultInteractor.GetInstance();
            }
            return _defaultInteractor;
        }
    }

    public abstract string GetName();
}

public class DefaultInteractor : Interactor
{
    public const float INTERACTION_DISTANCE = 4.0f;

    protected DefaultInteractor() : base()
    {
            
    }

    public static DefaultInteractor GetInstance()
    {
        return new DefaultInteractor();
    }
    public override string GetName()
    {
        return "Default";
    }
}
