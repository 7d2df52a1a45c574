using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Routes area events by int id (cast to CaveElement) to the child behaviour with that Id.
/// </summary>
public class CaveDragonAreasView : thelab.mvc.View<App> {
    
    private List<IDragonAreaBehaviour> _areaBehaviours = new List<IDragonAreaBehaviour>();

    public override void Awake() {
        base.Awake();

        // Collected once in Awake, so behaviours added as children later are not found.
        _areaBehaviours = gameObject.GetComponentsInChildren<IDragonAreaBehaviour>().ToList();
    }

    public void AreaStart(int id) {
        var idleBehaviour = GetAreaBehaviour(id);
        idleBehaviour.EnterArea();
    }

    public void AreaActions(int id) {
        var idleBehaviour = GetAreaBehaviour(id);
        idleBehaviour.AreaActions();
    }

    public void AreaExit(int id) {
        var idleBehaviour = GetAreaBehaviour(id);
        idleBehaviour.ExitArea();
    }

    public IDragonAreaBehaviour GetAreaBehaviour(int index) {
        var id = (CaveElement) index;
        return GetAreaBehaviour(id);
    }
    
    public IDragonAreaBehaviour GetAreaBehaviour(CaveElement id) {
        // Null when no child has this id, and the callers above do not check for it.
        return _areaBehaviours.FirstOrDefault(e => e.Id == id);
    }
}
