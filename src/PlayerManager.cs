/// <summary>
/// The player's state, which the game scene reads; a paid revive sets Resurrection.
/// </summary>
public class PlayerManager
{
    public enum PlayerState
    {
        Normal,
        Resurrection
    }

    public static PlayerState playerState;
}
