/// <summary>
/// Left or right, or None for neither.
/// </summary>
public enum MovingDirection
{
    None,
    Left,
    Right
}
