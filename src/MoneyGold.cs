/// <summary>
/// A paid item: the billing product (paycode) that buys it and the gold that it gives.
/// </summary>
public class MoneyGold
{
    public int id;
    public string product_id;
    public int gold;
}
