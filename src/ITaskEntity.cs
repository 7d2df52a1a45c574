/*
 * A task placed in the scene that reports completion through IsComplete and OnCompleteEvent.
 */
using System;
using UnityEngine;

public interface ITaskEntity
{
    Transform transform { get; }

    bool IsComplete { get; }

    event Action<ITaskEntity> OnCompleteEvent;
}
