/*
 * Drives one cave area the dragon can visit, identified by its CaveElement id. CaveDragonAreasView
 * forwards EnterArea, AreaActions and ExitArea here by id. Entering and exiting each run a
 * sequence built by the subclass, then send ENTERED or ENDED to the dragon's PlayMaker FSM.
 * AreaActions runs the subclass's looping area coroutine. The dragon, its navigation view and the
 * area view are found on first use and cached.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using ObreMex.SuperInvoke;
using UnityEngine;

public abstract class AbstractDragonAreaBehaviour : thelab.mvc.View<App>, IDragonAreaBehaviour {

    [SerializeField]
    private CaveElement _id;

    public bool IsInArea {
        get { return _isInArea; }
    }

    /// <summary>
    /// Индегтификатор игрового объекта, для которого этот скрипт будет вызываться
    /// </summary>
    public CaveElement Id {
        get { return _id; }
    }

    [SerializeField]
    private PlayMakerFSM _dragonFsm;

    private DragoEyes _dragoEyes;

    public override void Awake() {
        base.Awake();
        // Needs a CaveDragonView on a parent object, and this lookup through Dragon also fills its
        // cache.
        _dragoEyes = Dragon.GetComponent<DragoEyes>();
    }

    private bool _isInArea;

    /// <summary>
    /// Запускается при входе дракона в текущую область 
    /// </summary>
    public void EnterArea() {
        // Set before the sequence starts and cleared only at the end of the exit sequence, so
        // OnDisable resets the area at any point in between.
        _isInArea = true;

        area.EnterArea();
        Dragon.DragonAnimator.SetInteger("AreaID", (int) Id);
        
        // The subclass builds the movement steps, and ENTERED is appended so the FSM gets it only
        // after they finish.
        var sequence = StartAreaSequence();
        sequence.AddMethod(() => { _dragonFsm.SendEvent("ENTERED"); });
        sequence.Run().KillOnDestroy(gameObject);

        if (_dragoEyes) {
            _dragoEyes.Eyes(1);
        }
    }

    /// <summary>
    /// Запускается при выходе дракона из текущей области
    /// </summary>
    public void ExitArea() {
        // Stops the AreaCoroutine loop started by AreaActions before the exit steps move the
        // dragon away.
        StopAllCoroutines();

        var sequence = ExitAreaSequence();
        sequence.AddMethod(() => { _dragonFsm.SendEvent("ENDED"); });
        sequence.AddMethod(() => { _isInArea = false; });

        sequence.Run().KillOnDestroy(gameObject);

        if (_dragoEyes) {
            _dragoEyes.Eyes(1);
        }
    }

    /// <summary>
    /// Запускается, когда дракон сели в текущую область
    /// </summary>
    public void AreaActions() {
        // Any earlier area coroutine is stopped first, so only one loop drives the animator.
        StopAllCoroutines();
        StartCoroutine(AreaCoroutine());
    }
    
    protected abstract ISuperInvokeSequence StartAreaSequence();
    protected abstract ISuperInvokeSequence ExitAreaSequence();
    protected abstract IEnumerator AreaCoroutine();
    public abstract void Reset();

    protected SWS.PathManager AreaPath {
        get { return area.PathMover.pathContainer; }
    }

    protected Transform AreaStartPoint {
        get { return area.AreaStartPoint; }
    }

    public void FollowAreaPath() {
        if (area == null) {
            return;
        }
        
        DragonNavigation.Target = area.PathMover.transform;
        area.DoPath();
    }

    /// <summary>
    /// Hands the dragon's follow target back to the cave nav agent and resets the area path mover.
    /// </summary>
    public void ExitPath() {
        DragonNavigation.Target = app.view.Cave.CaveNavAgent.cachedTransform;
        area.ResetPath();
    }

    protected CaveDragonView Dragon {
        get {
            if (_dragon == null) {
                _dragon = gameObject.GetComponentInParent<CaveDragonView>();
            }
            return _dragon;
        }
    }

    protected CaveDragonNavigationView DragonNavigation {
        get {
            if (_dragonNavigation == null) {
                _dragonNavigation = gameObject.GetComponentInParent<CaveDragonNavigationView>();
            }
            return _dragonNavigation;
        }
    }

    /// <summary>
    /// Looked up in the cave's element list by Id on first use, and a null result is looked up
    /// again on the next access.
    /// </summary>
    protected CaveElementView area {
        get {
            if (_area == null) {
                _area = app.view.Cave.Elements.GetElementById(Id);
            }
            return _area;
        }
    }
    
    /// <summary>
    /// Возвращаем все в иходное состояние, для пула
    /// </summary>
    private void OnDisable() {
        if (IsInArea) {
            Reset();
        }
    }

    private CaveDragonView _dragon;
    private CaveDragonNavigationView _dragonNavigation;
    private CaveElementView _area;
}
