/*
 * Base for shop tabs: each supplies the name it is listed under, an Initialize that fills its
 * content and a SetVisible that shows or hides it.
 */
using thelab.mvc;
using UnityEngine;

public abstract class UIShopWidget : View<App>
{
    public abstract string Name { get; }
    public abstract void Initialize();
    public abstract void SetVisible(bool visible);
}
