using System;

/// <summary>
/// Thrown by a tutorial condition that is set up wrongly, such as one with no task to watch.
/// </summary>
public class ConditionInvalidException : Exception
{
    public ConditionInvalidException(string message) : base(message)
    {
    }
}
