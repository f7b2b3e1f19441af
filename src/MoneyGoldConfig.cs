/*
 * Parses MoneyGoldConfig.xml on the first use of Instance into one MoneyGold per MoneyGold
 * element, from its id, product_id and gold attributes; lookups scan that list by product id.
 */
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// The paid items, read from MoneyGoldConfig.xml.
/// </summary>
public class MoneyGoldConfig
{
    static MoneyGoldConfig instance;

    public static MoneyGoldConfig Instance
    {
        get
        {
            if (instance == null) instance = new MoneyGoldConfig();
            return instance;
        }
    }

    public List<MoneyGold> money_golds = new List<MoneyGold>();

    MoneyGoldConfig()
    {
        foreach (XElement item in XElement.Parse(Utils.LoadConfig("MoneyGoldConfig.xml")).Elements("MoneyGold"))
        {
            // A missing id or gold attribute makes the int cast throw, while a missing product_id
            // gives null.
            money_golds.Add(new MoneyGold { id = (int)item.Attribute("id"), product_id = (string)item.Attribute("product_id"), gold = (int)item.Attribute("gold") });
        }
    }

    public MoneyGold getMoneyGoldByProductId(string product_id)
    {
        return money_golds.Find(gold => gold.product_id == product_id);
    }
}
