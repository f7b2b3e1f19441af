/// <summary>
/// A ShopWindow that adds nothing; Host puts it on the GoldShop screen.
/// </summary>
public class MoneyGoldShop : ShopWindow
{
}
