/// <summary>
/// A prop the player holds: how many, and the attribute ratio that each one gives.
/// </summary>
public class UserProp
{
    public int id;
    public int count;
    public float ratio;
}
