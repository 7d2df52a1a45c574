/*
 * Pops the scalable widget in from zero scale, holds it, then shrinks it and hides the panel: 0.3
 * s up, 0.4 s hold, 0.3 s down.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class StartScreenPanel : PanelView
{
    public RectTransform ScalableWidget;
        
    public override void Show()
    {
        base.Show();
        this.ScalableWidget.localScale = Vector3.zero;
        
        Sequence sq = DOTween.Sequence();
        sq.Append(ScalableWidget.DOScale(Vector3.one, .3f));
        sq.AppendInterval(.4f);
        sq.Append(ScalableWidget.DOScale(Vector3.zero, .3f).OnComplete(Hide));
    }

    public override void Initialize()
    {
    }
}
