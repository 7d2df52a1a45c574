/*
 * An empty MonoBehaviour component with no state or behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIResultStarsIndicator : MonoBehaviour
{
}
