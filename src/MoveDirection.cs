/// <summary>
/// Four move directions; as enum values they run from 0 to 3.
/// </summary>
public enum MoveDirection
{
    Left,
    Right,
    Up,
    Down
}
