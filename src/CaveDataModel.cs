/*
 * Owns the saved CaveData and answers cave queries about elements, activation, exit pose, award
 * timing and quest progress. Every mutator writes into the data object and then raises OnUpdate;
 * unlocking also logs analytics and raises OnElementUnlocked. Unlock prerequisites come from a
 * serialized dependency list, not from saved data. Element lookups by id create missing records on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CaveDataModel : AbstractSavableDataModel<CaveData>
{
    public event Action<CaveElement> OnElementUnlocked = (CaveElement a) => { };

    [SerializeField]
    List<CaveElementDependency> _elementsDependencies = new List<CaveElementDependency>();

    [SerializeField]
    CaveData _caveData;

    public IEnumerable<CaveElementData> GetAllElements()
    {
        // Skips null entries in the stored list; every element query below goes through here.
        return _caveData.elements.Where(e => e != null);
    }

    public IEnumerable<CaveElementData> GetUnlockedElements()
    {
        return GetAllElements().Where(e => e.isUnlocked);
    }

    public CaveElementData GetElement(CaveElement id)
    {
        // Returns the first record with this id. If none exists, it creates a locked record,
        // stores it and raises OnUpdate, so even a read can change saved data.
        var element = GetAllElements().FirstOrDefault(e => e.id == id);

        if (element != null)
            return element;

        element = new CaveElementData(id);

        _caveData.elements.Add(element);

        CallOnUpdate();

        return element;
    }

    /// <summary>
    /// Goes through GetElement, so asking about an unknown element adds a locked record for it.
    /// </summary>
    public bool IsElementUnlocked(CaveElement id)
    {
        return GetElement(id).isUnlocked;
    }

    public bool IsElementActivated(CaveInteractableElement id)
    {
        // Linear scan of the activated list; ActivateElement keeps each id in it at most once.
        return GetData().activatedElements.Any(e => e == id);
    }

    public void ActivateElement(CaveInteractableElement id)
    {
        if (IsElementActivated(id))
        {
            return;
        }

        GetData().activatedElements.Add(id);

        CallOnUpdate();
    }

    public void DeactivateElement(CaveInteractableElement id)
    {
        if (!IsElementActivated(id))
        {
            return;
        }

        // RemoveAll clears every copy of the id, not only the first.
        GetData().activatedElements.RemoveAll(e => e == id);

        CallOnUpdate();
    }

    public bool RequiredElementsUnlocked(CaveElement id)
    {
        // An element with no dependency entry has no prerequisites. Otherwise each required
        // element must be unlocked, and an empty RequiredElements list passes because All returns
        // true.
        var dependency = GetElementDependency(id);

        if (dependency == null)
            return true;

        return dependency.RequiredElements.All(e => IsElementUnlocked(e));
    }

    public void UnlockElement(CaveElement id)
    {
        // The early return keeps repeat calls from raising events or logging analytics twice. The
        // order is: set the flag, raise OnUpdate, log cave_element_bought with the element name,
        // then raise OnElementUnlocked.
        if (IsElementUnlocked(id))
        {
            return;
        }

        GetElement(id).isUnlocked = true;

        CallOnUpdate();

        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.cave_element_bought.ToString(), AnalyticsModel.Parameters.name.ToString(), id.ToString());

        OnElementUnlocked(id);
    }
    
    public CaveElementDependency GetElementDependency(CaveElement id)
    {
        return _elementsDependencies.FirstOrDefault(d => d.Element == id);
    }

    public bool IsQuestFinished
    {
        get
        {
            return _caveData.questComplete;
        }
    }
    public void FinishQuest()
    {
        if (IsQuestFinished)
        {
            return;
        }

        _caveData.questComplete = true;

        // The event carries the sign check count reached at the moment the quest is finished.
        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.quest_complete.ToString(), AnalyticsModel.Parameters.signs_checks.ToString(), _caveData.signsCheckCount);

        CallOnUpdate();
    }

    public void SignChecked()
    {
        _caveData.signsCheckCount++;

        CallOnUpdate();
    }

    public Vector3 GetExitPosition()
    {
        return _caveData.exitData.ExitPosition;
    }

    public Vector3 GetExitRotation()
    {
        return _caveData.exitData.ExitRotation;
    }

    public bool GetExitByPortal()
    {
        return _caveData.exitData.ExitByPortal;
    }

    public void SetExitPosition(Vector3 position)
    {
        _caveData.exitData.ExitPosition = position;

        CallOnUpdate();
    }

    public void SetExitRotation(Vector3 rotation)
    {
        _caveData.exitData.ExitRotation = rotation;

        CallOnUpdate();
    }

    public void SetExitByPortal(bool value)
    {
        _caveData.exitData.ExitByPortal = value;

        CallOnUpdate();
    }

    public void SetNextAwardSpawnTime(DateTime time)
    {
        _caveData.awardsData.NextAwardSpawnTime = time;

        CallOnUpdate();
    }

    public DateTime GetNextAwardSpawnTime()
    {
        return _caveData.awardsData.NextAwardSpawnTime;
    }

    public IEnumerable<CaveAwardPointData> GetAwardsPointsIndexes()
    {
        return _caveData.awardsData.spawnPointsIndexes;
    }

    public void SetAwardsPointsIndexes(IEnumerable<CaveAwardPointData> indexes)
    {
        // ToList copies the sequence into a new list, so later changes to the caller's collection
        // do not reach the stored points.
        _caveData.awardsData.spawnPointsIndexes = indexes.ToList();
        CallOnUpdate();
    }

    #region model implementation
    public override string Key
    {
        get
        {
            return "CAVE_DATA";
        }
    }

    public override CaveData GetData()
    {
        return _caveData;
    }

    public override CaveData GetDefaultData()
    {
        return new CaveData();
    }

    /// <summary>
    /// Replaces the data object outright and raises no update; Reset raises OnUpdate itself
    /// afterwards.
    /// </summary>
    public override void Initialize(CaveData data)
    {
        _caveData = data;
    }
    #endregion
}
