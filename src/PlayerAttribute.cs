/// <summary>
/// The player's attribute ratio, raised by the props held.
/// </summary>
public class PlayerAttribute
{
    public float ratio = 1f;

    public void RefreshAttributes()
    {
        ratio = 1f;
        foreach (UserProp prop in UserData.Instance.props)
        {
            ratio += prop.ratio * prop.count;
        }
    }
}
