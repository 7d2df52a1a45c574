/*
 * An item view type with no members beyond those of ItemView.
 */
using UnityEngine;

public class Item3DView : ItemView
{

}
