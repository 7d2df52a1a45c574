/*
 * Same lazy id-to-resource cache as AbstractResourcesModel, but for MonoBehaviour resources and
 * with a concrete loader. The first read of Resources loads every asset of type T under
 * ResourcesPath from Unity's Resources folders and keys each one by GetIdentifier. A failed load
 * is logged and leaves the cache null, so the next read tries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class ResourcesModel<T> : Model<App>, IResourcesModel where T : MonoBehaviour, IResourceModel
{
    private Dictionary<string, T> _resources;
    

    
    public Dictionary<string, T> Resources
    {
        get
        {
            if (_resources == null)
            {
                try
                {
                    LoadAllResources();
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot load resources of type: " + ResourceType);
                    Debug.LogException(e);
                }
            }
            
            return _resources;
        }
        protected set { _resources = value; }
    }

    public abstract ResourceModel.ResourceType ResourceType { get; }

    public IEnumerable<T> GetAllResources()
    {
        return Resources.Values;
    }

    public virtual void LoadAllResources()
    {
        var resources = UnityEngine.Resources.LoadAll<T>(ResourcesPath);

        MonoBehaviour.print("loaded " + resources.Count() + " resources of type " + ResourceType);
        // ToDictionary throws when two assets share an id; the getter catches that, so no
        // resources of this type load at all.
        Resources = resources.ToDictionary(l => l.GetIdentifier(), l => l);
    }

    public abstract string ResourcesPath { get; }

    /// <summary>
    /// An empty id, an unknown id or a failed load is logged as a warning and yields null rather
    /// than an exception.
    /// </summary>
    public T GetById(string id)
    {
        try
        {
            if (Resources == null)
            {
                throw new Exception("Ресурсы не загружены, невозможно обновить модель");
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new Exception("Cannot get resource of type " + ResourceType + " because id is empty");
            }

            T model;
            if (Resources.TryGetValue(id, out model))
            {
                return model;
            }

            throw new Exception("Не удалось найти ресурс " + ResourceType + " с id:" + id);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Cannot get resource of type " + ResourceType + " with id: " + id);
            Debug.LogException(e);
            return null;
        }
    }
}
