using System;

/// <summary>
/// A model that DataModel saves and loads as a string under Key.
/// </summary>
public interface ISavableModel
{
    string Key { get; }

    event Action OnUpdate;

    string GetValue();

    void Initialize(string data);

    void InitializeDefault();

    void Reset();
}
