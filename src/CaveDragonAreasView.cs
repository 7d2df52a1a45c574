/*
 * Collects the area behaviours on active children at Awake and routes start, actions and exit
 * calls to the one whose Id matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CaveDragonAreasView : thelab.mvc.View<App> {
    
    private List<IDragonAreaBehaviour> _areaBehaviours = new List<IDragonAreaBehaviour>();

    public override void Awake() {
        base.Awake();

        _areaBehaviours = gameObject.GetComponentsInChildren<IDragonAreaBehaviour>().ToList();
    }

    public void AreaStart(int id) {
        GetAreaBehaviour(id).EnterArea();
    }

    public void AreaActions(int id) {
        GetAreaBehaviour(id).AreaActions();
    }

    public void AreaExit(int id) {
        GetAreaBehaviour(id).ExitArea();
    }

    public IDragonAreaBehaviour GetAreaBehaviour(int index) {
        return GetAreaBehaviour((CaveElement) index);
    }
    
    public IDragonAreaBehaviour GetAreaBehaviour(CaveElement id) {
        // On duplicate ids the first match wins; an unknown id returns null, so the forwarding
        // methods above would throw.
        return _areaBehaviours.FirstOrDefault(e => e.Id == id);
    }
}
