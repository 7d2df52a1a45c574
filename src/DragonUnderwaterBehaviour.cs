/*
 * On state entry, waits TransitionInterval and then sinks DragonRoot to local Y -Depth over
 * TransitionDuration. On exit, raises it back to local Y 0 over the same time. Without a
 * CaveDragonView on the animator's object, both do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class DragonUnderwaterBehaviour : StateMachineBehaviour
{
    private Tweener _tweener;
    private Sequence _sequence;

    public float Depth = 1f;
    public float TransitionInterval = 0.5f;
    public float TransitionDuration = 1f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var dragon = animator.GetComponent<CaveDragonView>();
        if(!dragon)
            return;

        // Re-entering restarts the dive instead of stacking a second sequence on the first.
        if(_sequence != null)
            _sequence.Kill();

        _sequence = DOTween.Sequence();
        _sequence.AppendInterval(TransitionInterval);
        _sequence.Append(dragon.DragonRoot.DOLocalMoveY(-Depth, TransitionDuration));

        _sequence.Play();
    }
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var dragon = animator.GetComponent<CaveDragonView>();
        if(!dragon)
            return;

        // A dive still waiting out its interval is dropped, so it cannot sink the dragon after the rise.
        if(_sequence != null)
            _sequence.Kill();

        // An earlier rise still running is dropped, so two tweens do not drive the same axis.
        if(_tweener != null)
            _tweener.Kill();

        _tweener = dragon.DragonRoot.DOLocalMoveY(0, TransitionDuration);
    }
}
