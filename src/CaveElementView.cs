/*
 * Represents one selectable cave area. It shows or hides an activation object and reports entry
 * through OnAreaEntered. It can reset an optional spline mover to the area's start point and
 * switches child objects to match the selected dragon's type. Awake subscribes to dragon selection
 * and resets the path, OnEnable applies the current selection again, and OnDestroy removes the
 * subscription.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using thelab.mvc;
using UnityEngine;

public class CaveElementView : View<App>
{
    public event Action<CaveElement> OnAreaEntered = delegate { };

    public CaveElement Id;
    public GameObject AreaActivationObject;
    public bool ActiveOnStart;

    [SerializeField]
    protected Transform _areaStartPoint;
    public SWS.splineMove PathMover;
    public bool MoveToPath;

    public List<DragonTypeArea> DragonTypeAreas = new List<DragonTypeArea>();

    public virtual Transform AreaStartPoint
    {
        get
        {
            return _areaStartPoint;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The handler stays subscribed while the object is disabled and is removed only in
        // OnDestroy.
        app.model.Game.Dragons.OnDragonSelected += SetDragonAreas;
        ResetPath();
    }

    void Start()
    {
        SetActive(ActiveOnStart);
    }

    private void OnEnable()
    {
        SetDragonAreas(app.model.Game.Dragons.SelectedDragon);
    }

    public void SetActive(bool active)
    {
        if (AreaActivationObject == null)
        {
            return;
        }

        // The activation object is the inverse of the area state: it shows while the area is
        // inactive and is hidden once the area becomes active.
        AreaActivationObject.SetActive(!active);
        if (active)
        {
            // Publishes the area number to the PlayMaker global int so that state machines can
            // read which area is current.
            FsmVariables.GlobalVariables.FindFsmInt("CurrentAreaID").Value = (int)Id;

            // Activation from Start with ActiveOnStart set is not logged; only later activations
            // are.
            if (!ActiveOnStart)
            {
                app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.cave_zone_clicked.ToString(), AnalyticsModel.Parameters.name.ToString(), Id.ToString());
            }
        }
    }

    public void EnterArea()
    {
        OnAreaEntered.Invoke(Id);
    }

    public void Unlock()
    {
        gameObject.SetActive(true);
    }

    public void ResetPath()
    {
        if (PathMover == null)
        {
            return;
        }

        // The mover is set up and rewound to its first point before it is placed at the start
        // point.
        PathMover.moveToPath = MoveToPath;
        PathMover.Initialize();
        PathMover.currentPoint = 0;
        PathMover.Stop();
        // AreaStartPoint is virtual, so a subclass can change the point the mover is placed at.
        PathMover.transform.position = AreaStartPoint.position;
        PathMover.transform.rotation = AreaStartPoint.rotation;
    }

    public void DoPath()
    {
        PathMover.StartMove();
    }

    private void SetDragonAreas(DragonModel dragon)
    {
        foreach (var dragonTypeArea in DragonTypeAreas)
        {
            // Each area object is active only when its DragonType equals the dragon's type, so
            // entries for other types are switched off.
            dragonTypeArea.AreaObject.SetActive(dragon.Resource.GetDragonType() == dragonTypeArea.DragonType);
        }
    }

    void OnDestroy()
    {
        app.model.Game.Dragons.OnDragonSelected -= SetDragonAreas;
    }

    [Serializable]
    public class DragonTypeArea
    {
        public DragonType DragonType;
        public GameObject AreaObject;
    }
}
