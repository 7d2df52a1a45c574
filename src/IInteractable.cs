/*
 * An interactable object; the lowercase members match Unity component properties, so a
 * MonoBehaviour already provides them.
 */
using UnityEngine;

public interface IInteractable
{
    Transform transform { get; }

    bool enabled { get; }
}
