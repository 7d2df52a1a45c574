/*
 * Food area: the dragon flies to the area's start point and lands, and is retargeted there every
 * second while it stays. On exit it flies up and the nav agent is warped to its position.
 */
using System.Collections;
using ObreMex.SuperInvoke;
using UnityEngine;

public class FoodDragonBehaviour : AbstractDragonAreaBehaviour {

    private CaveFoodElementView _foodArea;
    
    public override void Awake() {
        base.Awake();

        // Null unless the looked-up area is a CaveFoodElementView; the sequences and the coroutine
        // all dereference it.
        _foodArea = area as CaveFoodElementView;
    }
    
    public override void Reset() {}

    protected override ISuperInvokeSequence StartAreaSequence() {
        var sequence = SuperInvoke.CreateSequence();
        
        sequence.AddMethod(() => {
            DragonNavigation.Target = _foodArea.AreaStartPoint;
        });
        
        sequence.AddDelay(1.0f);
        
        sequence.AddSequence(DragonNavigation.LandSequence());
        
        return sequence;
    }

    protected override ISuperInvokeSequence ExitAreaSequence() {
        var sequence = DragonNavigation.FlyUpSequence();

        sequence.AddMethod(() => {
            DragonNavigation.WarpNavAgent();
        });

        return sequence;
    }

    protected override IEnumerator AreaCoroutine() {
        while (true) {
            DragonNavigation.Target = _foodArea.AreaStartPoint;
            yield return new WaitForSeconds(1f);
        }
    }
}
