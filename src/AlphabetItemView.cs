/*
 * A sprite item view that also holds a Localization reference.
 */
using UnityEngine;

public class AlphabetItemView : ItemSpriteView
{
    public Localization AlphabetLocal;
}
