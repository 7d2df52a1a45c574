/*
 * Pool area: the dragon follows the area path at water-line height and, while there, jumps and
 * dives on two independent random timers. Exit first waits out a dive or jump that
 * StopAllCoroutines cut short. It then returns the dragon to the nav agent at zero offset and
 * flies it up.
 */
using System.Collections;
using ObreMex.SuperInvoke;
using SWS;
using UnityEngine;

public class PoolDragonBehaviour : AbstractDragonAreaBehaviour {

    [Header("Animation randomize")]
    public float MinJumpDelay;
    public float MaxJumpDelay;

    public float MinUnderwaterDelay;
    public float MaxUnderwaterDelay;

    public float MinUnderwaterTime;
    public float MaxUnderwaterTime;
    
    public float PathSpeed = 5.0f;
    
    private float _offset;

    private bool _isJumping;
    
    public override void Reset() {
        area.ResetPath();
    }

    protected override ISuperInvokeSequence StartAreaSequence() {
        area.PathMover.speed = PathSpeed;
        // Stored so the area loop can notice a later WaterLine change, such as one from a new
        // upgrade.
        _offset = Dragon.WaterLine;
        
        var sequence = SuperInvoke.CreateSequence();
        sequence.AddMethod(FollowAreaPath);
        sequence.AddMethod(() => { DragonNavigation.SetOffset(_offset); });
        sequence.AddMethod(() => { Dragon.DragonAnimator.SetBool("Flying", false); });
        sequence.AddDelay(3f);

        return sequence;
    }

    protected override ISuperInvokeSequence ExitAreaSequence() {
        var flyUpSequence = DragonNavigation.FlyUpSequence();
        var sequence = SuperInvoke.CreateSequence();
        // Checked when ExitArea builds the sequence, because the coroutine may have been stopped
        // mid-dive or mid-jump. The flag is cleared now, and up to 2 s of delay give the animator
        // time to leave those states.
        if(Dragon.DragonAnimator.GetBool("Underwater")) {
            Dragon.DragonAnimator.SetBool("Underwater", false);
            sequence.AddDelay(1);
        }
        if(_isJumping) {
            sequence.AddDelay(1);
        }
        sequence.AddMethod(() => { DragonNavigation.WarpNavAgent(); });
        sequence.AddMethod(ExitPath);
        sequence.AddMethod(() => { DragonNavigation.SetOffset(0f); });
        sequence.AddSequence(flyUpSequence);
        return sequence;
    }

    protected override IEnumerator AreaCoroutine() {
        var jumpTimer = 0.0f;
        var underwaterTimer = 0.0f;

        var nextJumpTime = Random.Range(MinJumpDelay, MaxJumpDelay);
        var nextUnderWaterTime = Random.Range(MinUnderwaterDelay, MaxUnderwaterDelay);
        var nextUnderwaterDuration = Random.Range(MinUnderwaterTime, MaxUnderwaterTime);

        while (true) {

            // Keeps the vertical offset matched to the current WaterLine every frame.
            if (_offset != Dragon.WaterLine) {
                _offset = Dragon.WaterLine;
                DragonNavigation.SetOffset(_offset);
            }
            
            if (jumpTimer > nextJumpTime) {
                jumpTimer = 0;
                nextJumpTime = Random.Range(MinJumpDelay, MaxJumpDelay);
                // A due jump is skipped while underwater, but its timer is still reset.
                if (!Dragon.DragonAnimator.GetBool("Underwater")) {
                    _isJumping = true;

                    JumpSequence().Run();

                    yield return new WaitForSeconds(1);

                    // The one-second jump wait counts toward the dive timer, but not toward the
                    // jump timer that was just reset.
                    underwaterTimer += 1;

                    _isJumping = false;
                }
            }

            if (underwaterTimer > nextUnderWaterTime) {
                underwaterTimer = 0;
                nextUnderWaterTime = Random.Range(MinUnderwaterDelay, MaxUnderwaterDelay);
                Dragon.DragonAnimator.SetBool("Underwater", true);
                yield return new WaitForSeconds(nextUnderwaterDuration + 1f);
                Dragon.DragonAnimator.SetBool("Underwater", false);
                yield return new WaitForSeconds(2f);
                // Credits the jump timer with the whole dive wait (duration + 1 + 2 s), so a 4 s
                // dive adds 7 s and a jump can follow soon after surfacing. The dive timer was
                // reset before the wait, so it counts from surfacing.
                jumpTimer += (nextUnderwaterDuration + 3f);
                nextUnderwaterDuration = Random.Range(MinUnderwaterTime, MaxUnderwaterTime);
            }

            jumpTimer += Time.deltaTime;
            underwaterTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
    private ISuperInvokeSequence JumpSequence() {
        var sequence = SuperInvoke.CreateSequence();

        sequence.AddMethod(() => { Dragon.DragonAnimator.SetTrigger("WaterJump"); });

        // Briefly speeds the path mover for the jump, then returns it to PathSpeed.
        sequence.AddMethod(() => { area.PathMover.ChangeSpeed(7); });
        sequence.AddDelay(1);
        sequence.AddMethod(() => { area.PathMover.ChangeSpeed(PathSpeed); });

        return sequence;
    }
}
