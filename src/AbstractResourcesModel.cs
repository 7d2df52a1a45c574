/*
 * Keeps a lazily built id-to-resource dictionary for one resource type. The first read of
 * Resources calls the subclass's LoadAllResources, which must fill the dictionary through the
 * protected setter. GetAllResources and GetById both read through that property, so either one can
 * start the load. Load and lookup failures are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

public abstract class AbstractResourcesModel<T> : Model<App>, IResourcesModel where T : class, IResourceModel
{
    private Dictionary<string, T> _resources;
    
    public Dictionary<string, T> Resources
    {
        get
        {
            // A failed load leaves the field null, so the next read tries the load again.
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

    public abstract void LoadAllResources();

    public abstract string ResourcesPath { get; }

    /// <summary>
    /// Every failure (no loaded dictionary, an empty id or an unknown id) is thrown inside the try
    /// only to be logged, so callers just get null back.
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
