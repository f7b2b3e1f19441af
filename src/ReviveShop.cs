/// <summary>
/// A ShopWindow that adds nothing of its own.
/// </summary>
public class ReviveShop : ShopWindow
{
}
