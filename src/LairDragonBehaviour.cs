/*
 * Lair area: the dragon follows the area path mover in reverse, lands and settles on the last
 * waypoint, then alternates random sleep and wake-up animation. Leaving flies it up, runs the path
 * back and returns control to the nav agent.
 */
using System.Collections;
using System.Linq;
using ObreMex.SuperInvoke;
using UnityEngine;

public class LairDragonBehaviour : AbstractDragonAreaBehaviour {

    [Header("Wake up randomization")]
    public float MinWakeUpDelay = 7;
    public float MaxWakeUpDelay = 20;

    public float MinWakeUpTime = 7;
    public float MaxWakeUpTime = 20;
    
    public float PathSpeed;
    
    private Vector3 _offset;

    public override void Reset() {
        // Called from OnDisable while still in the area, to put the path mover back for reuse.
        area.PathMover.Reverse();
        area.ResetPath();
    }

    protected override ISuperInvokeSequence StartAreaSequence() {
        area.PathMover.speed = PathSpeed;
        _offset = Vector3.zero;

        var sequence = SuperInvoke.CreateSequence();

        //Set travel destination
        sequence.AddMethod(() => { DragonNavigation.Target = area.PathMover.transform; });
        //Add travel sequence from point 2 to point 5
        sequence.AddMethod(() => { area.PathMover.Reverse(); });
        // The path duration is read when the sequence is built, not when it runs; the extra 2 s
        // leaves time to arrive before landing.
        sequence.AddDelay(AreaPath.GetDuration(PathSpeed) + 2);

        sequence.AddSequence(DragonNavigation.LandSequence());

        // Read at build time; the dragon is retargeted to this waypoint once it has landed.
        var lastPoint = AreaPath.waypoints.LastOrDefault().transform;
        sequence.AddMethod(() => { DragonNavigation.Target = lastPoint; });

        return sequence;
    }

    protected override ISuperInvokeSequence ExitAreaSequence() {
        var flyUpSequence = DragonNavigation.FlyUpSequence();
        
        var sequence = SuperInvoke.CreateSequence();
        
        sequence.AddSequence(flyUpSequence);
        
        sequence.AddDelay(3.0f);
        sequence.AddMethod(() => { DragonNavigation.Target = area.PathMover.transform; });
        //Add travel sequence from 5 to 2 point
        sequence.AddMethod(() => { area.PathMover.Reverse(); });
        sequence.AddDelay(AreaPath.GetDuration(PathSpeed) + 1);

        sequence.AddMethod(() => { DragonNavigation.WarpNavAgent(); });
        sequence.AddMethod(ExitPath);
        
        return sequence;
    }

    protected override IEnumerator AreaCoroutine() {
        yield return new WaitForSeconds(3);

        while (true) {
            // Each cycle draws a new sleep delay and a new wake-up length; with the defaults, each
            // is between 7 and 20 s.
            yield return new WaitForSeconds(Random.Range(MinWakeUpDelay, MaxWakeUpDelay));
            Dragon.DragonAnimator.SetBool("WakeUp", true);
            yield return new WaitForSeconds(Random.Range(MinWakeUpTime, MaxWakeUpTime));
            Dragon.DragonAnimator.SetBool("WakeUp", false);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag != "Ring") {
            return;
        }

        Dragon.DragonAnimator.SetTrigger("Ring");
    }
}
