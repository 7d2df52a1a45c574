/*
 * Draws a value as a row of indicator images: the first count indicators use ActiveSprite and the
 * rest use UnactiveSprite, so a count of 3 out of 5 lights three. A count above the row length
 * lights all of them, and zero or below lights none.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class UISkillProcessWidget : View<App>
{
    public Sprite UnactiveSprite;
    public Sprite ActiveSprite;
    public Image[] Indicators;

    public int IndicatorsMaxCount => Indicators.Length;

    public void Initialize(int count)
    {
        for (var i = 0; i < Indicators.Length; i++)
        {
            if (i < count)
                Indicators[i].sprite = ActiveSprite;
            else
                Indicators[i].sprite = UnactiveSprite;
        }
    }
    
    
}
