/// <summary>
/// A ShopWindow that adds nothing; Host puts it on the MoneyShop screen.
/// </summary>
public class LevelShop : ShopWindow
{
}
