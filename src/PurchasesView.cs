/*
 * Declares a view with no members; its behavior comes only from the inherited View base.
 */
using UnityEngine;

public class PurchasesView : thelab.mvc.View<App>
{
}
