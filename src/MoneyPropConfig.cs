/*
 * Parses MoneyPropConfig.xml on the first use of Instance into MoneyProp entries of id and ratio;
 * getMoneyPropByPropId returns the first entry with that id, or null if there is none.
 */
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// The props sold for money, read from MoneyPropConfig.xml.
/// </summary>
public class MoneyPropConfig
{
    static MoneyPropConfig instance;

    public static MoneyPropConfig Instance
    {
        get
        {
            if (instance == null) instance = new MoneyPropConfig();
            return instance;
        }
    }

    List<MoneyProp> money_props = new List<MoneyProp>();

    MoneyPropConfig()
    {
        foreach (XElement item in XElement.Parse(Utils.LoadConfig("MoneyPropConfig.xml")).Elements("MoneyProp"))
        {
            // The ratio is read as an XML float, so it takes a dot as the decimal mark whatever
            // the locale.
            money_props.Add(new MoneyProp { id = (int)item.Attribute("id"), ratio = (float)item.Attribute("ratio") });
        }
    }

    public MoneyProp getMoneyPropByPropId(int prop_id)
    {
        return money_props.Find(prop => prop.id == prop_id);
    }
}
