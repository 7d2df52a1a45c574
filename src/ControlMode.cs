/// <summary>
/// Player control schemes; None, the first member, equals default(ControlMode).
/// </summary>
public enum ControlMode
{
    None,
    Joystic,
    Swipe,
    Gyro
}
