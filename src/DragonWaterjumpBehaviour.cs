/*
 * On state entry, dips DragonRoot to local Y -Depth with an ease-out, then rises back to 0 with an
 * ease-in, each leg taking TransitionDuration.
 */
using UnityEngine;
using DG.Tweening;

public class DragonWaterjumpBehaviour : StateMachineBehaviour
{
    private Tweener _tweener;

    public float Depth = 1f;
    public float TransitionDuration = 1f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var dragon = animator.GetComponent<CaveDragonView>();
        if(!dragon)
            return;

        // The completion callback stores the rise in _tweener, so this kill stops whichever leg is
        // running at re-entry.
        if(_tweener != null)
            _tweener.Kill();

        _tweener = dragon.DragonRoot.DOLocalMoveY(-Depth, TransitionDuration)
            .SetEase(Ease.OutCubic).OnComplete(
                () =>
                {
                    _tweener = dragon.DragonRoot.DOLocalMoveY(0f, TransitionDuration).SetEase(Ease.InCubic);
                });
    }
}
