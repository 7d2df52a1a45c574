/*
 * Base for models whose whole state is one serializable data object stored under a string Key.
 * GetValue turns GetData into JSON with Unity's JsonUtility, and Initialize(string) parses JSON
 * back and hands the result to the subclass's Initialize(T). InitializeDefault and Reset fall back
 * to GetDefaultData, and OnUpdate signals changes to subscribers.
 */
using System;
using UnityEngine;
using thelab.mvc;

public abstract class AbstractSavableDataModel<T> : Model<App>, ISavableModel where T : Data
{
    public event Action OnUpdate = () => { };

    public abstract string Key { get; }

    public abstract T GetData();
    public abstract T GetDefaultData();

    public abstract void Initialize(T data);

    protected void CallOnUpdate()
    {
        OnUpdate();
    }

    public virtual string GetValue()
    {
        return JsonUtility.ToJson(GetData());
    }

    public void Initialize(string data)
    {
        // A failed parse is logged together with Key and then swallowed, so the model keeps
        // whatever data it already had.
        try
        {
            T deserialized = JsonUtility.FromJson<T>(data);
            Initialize(deserialized);
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot deserialize data with key " + Key);
            Debug.LogException(e);
        }
    }

    public void InitializeDefault()
    {
        T defaultData = GetDefaultData();
        if (defaultData == null)
        {
            throw new Exception("Cannot get defauld data of type " + typeof(T));
        }

        Initialize(defaultData);
    }

    [ContextMenu("Reset saved data to default")]
    public void Reset()
    {
        InitializeDefault();
        CallOnUpdate();
    }
}
