/// <summary>
/// A prop sold for money, and the attribute ratio that it gives.
/// </summary>
public class MoneyProp
{
    public int id;
    public float ratio;
}
