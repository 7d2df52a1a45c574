/*
 * Arena area: the dragon flies to the area start point, lands and turns on its collider. While it
 * stays in the Idle state, it plays randomly timed animator triggers. Leaving turns the collider
 * off, flies up and warps the nav agent to the dragon.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObreMex.SuperInvoke;
using UnityEngine;

public class ArenaDragonBehaviour : AbstractDragonAreaBehaviour {

    /// <summary>
    /// One idle animation burst: once NextCallTime passes, TriggerName is fired up to Count times,
    /// then a new time and count are drawn.
    /// </summary>
    [System.Serializable]
    public class IdleTransitionParams {
        public float NextCallTime { get; private set; }
        public string TriggerName;

        public float Count { get; private set; }

        public int Counter { get; set; }

        [SerializeField]
        private float _minDelay;

        [SerializeField]
        private float _maxDelay;
        
        [SerializeField]
        private int _minCount;

        [SerializeField]
        private int _maxCount;

        public void SetNextCallTime() {
            NextCallTime = Time.time + Random.Range(_minDelay, _maxDelay);
            Counter = 0;
            // Integer Random.Range excludes its upper bound, hence the +1: with min 1 and max 3
            // the count is 1, 2 or 3.
            Count = Random.Range(_minCount, _maxCount + 1);
        }
    }

    public List<IdleTransitionParams> IdleTransitions = new List<IdleTransitionParams>();

    public override void Reset() {}

    protected override ISuperInvokeSequence StartAreaSequence() {
        var sequence = SuperInvoke.CreateSequence();
                
        sequence.AddMethod(() => {
            DragonNavigation.Target = AreaStartPoint;
        });
        
        sequence.AddDelay(1.0f);
        
        sequence.AddSequence(DragonNavigation.LandSequence());

        sequence.AddMethod(() => {
            Dragon.cachedCollider.enabled = true;
        });
        
        return sequence;
    }

    protected override ISuperInvokeSequence ExitAreaSequence() {
        var sequence = SuperInvoke.CreateSequence();

        sequence.AddMethod(() => {
            Dragon.cachedCollider.enabled = false;
        });
        
        sequence.AddSequence(DragonNavigation.FlyUpSequence());

        sequence.AddMethod(() => {
            DragonNavigation.WarpNavAgent();
        });

        return sequence;
    }

    protected override IEnumerator AreaCoroutine() {
        foreach (var transition in IdleTransitions) {
            transition.SetNextCallTime();
        }

        while (true) {
            // Transitions are checked only while the base layer plays Idle; in any other state the
            // loop just waits a frame.
            if (Dragon.DragonAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
                // Sorted by due time, so the earliest overdue transition runs, and the break
                // allows only one per frame.
                foreach (var transition in IdleTransitions.OrderBy(t => t.NextCallTime)) {
                    if (transition.NextCallTime <= Time.time) {
                        RunTransition(transition);
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
            } else {
                yield return null;
            }
        }
    }

    private void RunTransition(IdleTransitionParams transition) {
        // A due transition keeps firing on later idle frames until Counter reaches Count, and the
        // next due visit then reschedules instead of firing. For example, Count 2 gives two
        // triggers, then a new draw; Count 0 only reschedules.
        if (transition.Counter >= transition.Count) {
            transition.SetNextCallTime();
            return;
        }

        Dragon.DragonAnimator.SetTrigger(transition.TriggerName);
        transition.Counter++;
    }
    
}
