using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Helper methods shared by the game's scripts. Random choices use UnityEngine.Random, so a seeded
/// Random repeats them.
/// </summary>
public static class Extensions
{
    #region Components and interfaces

    public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The cached component when it is alive, else the first one found among the owner's children,
    /// inactive ones too, kept in the cache.
    /// </summary>
    public static T FindInChildren<T>(this Component owner, ref T cached) where T : Component
    {
        if (cached == null)
            cached = owner.GetComponentInChildren<T>(true);
        return cached;
    }

    /// <summary>
    /// The first component of the object that is a T; T may be an interface or a class.
    /// </summary>
    public static T GetInterface<T>(this GameObject gameObject)
    {
        return gameObject.GetInterfaces<T>().FirstOrDefault();
    }

    public static T[] GetInterfaces<T>(this GameObject gameObject)
    {
        return gameObject.GetComponents<Component>().OfType<T>().ToArray();
    }

    /// <summary>
    /// Components that are a T on the object and all its children, inactive ones included, so
    /// models and views that start hidden are found too.
    /// </summary>
    public static List<T> GetInterfacesInChildren<T>(this GameObject gameObject)
    {
        return gameObject.GetComponentsInChildren<Component>(true).OfType<T>().ToList();
    }

    public static List<T> GetInterfacesInChildren<T>(this Transform transform)
    {
        return transform.gameObject.GetInterfacesInChildren<T>();
    }

    /// <summary>
    /// Looks on the object first, then up through its parents; default(T) if none has one.
    /// </summary>
    public static T GetInterfaceInParents<T>(this GameObject gameObject)
    {
        for (Transform current = gameObject.transform; current != null; current = current.parent)
        {
            T found = current.gameObject.GetInterface<T>();
            if (found != null)
            {
                return found;
            }
        }
        return default(T);
    }

    public static void AddListener<T>(this EventTrigger trigger, EventTriggerType eventType, Action<T> action) where T : BaseEventData
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback.AddListener(data => action((T) data));
        trigger.triggers.Add(entry);
    }

    #endregion

    #region Collections

    /// <summary>
    /// default(T) for an empty sequence.
    /// </summary>
    public static T GetRandomElement<T>(this IEnumerable<T> source)
    {
        List<T> list = source.ToList();
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Index of the first element that matches, or -1.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        int index = 0;
        foreach (T element in source)
        {
            if (predicate(element))
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    /// <summary>
    /// Shuffles the list in place (Fisher-Yates).
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// A shuffled copy; the source is left as it is. Declared here so that calls in the game's
    /// scripts bind to it rather than to System.Linq's Shuffle.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
    {
        List<T> list = source.ToList();
        list.Shuffle();
        return list;
    }

    #endregion

    #region Points and rects

    /// <summary>
    /// Projects a world point through the camera onto the screen and gives that point in the
    /// canvas rect's local space, where a child anchored at the canvas pivot has it as its
    /// anchored position.
    /// </summary>
    public static Vector3 ToCanvasPoint(this Vector3 worldPoint, Camera camera, RectTransform canvasRect)
    {
        Vector3 screenPoint = camera.WorldToScreenPoint(worldPoint);
        Rect rect = canvasRect.rect;
        return new Vector3(
            (screenPoint.x / Screen.width - canvasRect.pivot.x) * rect.width,
            (screenPoint.y / Screen.height - canvasRect.pivot.y) * rect.height,
            0f);
    }

    /// <summary>
    /// Takes a point seen by the UI camera to the world point at the same place on screen,
    /// distance in front of the world camera.
    /// </summary>
    public static Vector3 ToWorldPoint(this Vector3 uiPoint, Camera uiCamera, Camera worldCamera, float distance)
    {
        Vector3 screenPoint = uiCamera.WorldToScreenPoint(uiPoint);
        return worldCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distance));
    }

    /// <summary>
    /// Changes the pivot and moves the transform so the rect stays where it was.
    /// </summary>
    public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
    {
        Rect rect = rectTransform.rect;
        Vector2 deltaPivot = pivot - rectTransform.pivot;
        Vector3 scale = rectTransform.localScale;
        Vector3 deltaPosition = new Vector3(deltaPivot.x * rect.width * scale.x, deltaPivot.y * rect.height * scale.y, 0f);
        rectTransform.pivot = pivot;
        rectTransform.localPosition += rectTransform.localRotation * deltaPosition;
    }

    #endregion

    #region Events

    /// <summary>
    /// Calls every delegate of the list with args; an exception in one is logged and the rest
    /// still run.
    /// </summary>
    public static void InvokeEventSafely(Delegate[] invocationList, object[] args)
    {
        foreach (Delegate handler in invocationList)
        {
            try
            {
                handler.DynamicInvoke(args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    #endregion
}
