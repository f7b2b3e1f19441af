/*
 * Handles billing results that arrive at this persistent object as a string message. Awake builds
 * paycode_list, mapping each MoneyGold id to its product id. onMMBillingFinish parses the message
 * and grants gold and item effects for the MoneyGold whose product id equals the reported paycode.
 * It then saves user data and closes whichever shop components sit on the static obj, which must
 * be set before a result arrives. The two static lookups map a product id back to an id.
 */
using System;
using System.Collections;
using UnityEngine;

public class MMPurchase : MonoBehaviour
{
    public static Hashtable paycode_list;
    public static GameObject obj;

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		paycode_list = new Hashtable();
		// Hashtable.Add throws if two entries share an id.
		foreach (MoneyGold gold in MoneyGoldConfig.Instance.money_golds)
			paycode_list.Add(gold.id, gold.product_id);
	}

    public void onMMBillingFinish(string message)
    {
        Debug.Log("onMMBillingFinish message:" + message);
        // The message is made of '|'-separated key:value pairs, so code:102|Paycode:P parses to
        // code 102 and Paycode P. A piece without ':' or a repeated key throws, and any text after
        // a second ':' is dropped.
        string[] array = message.Split('|');
        Hashtable hashtable = new Hashtable();

        foreach (string str2 in array)
        {
            string[] strArray2 = str2.Split(':');
            hashtable.Add(strArray2[0],strArray2[1]);
        }
        // A missing key reads as null, so a message without code throws here. The check passes
        // with code 102 or 104 plus OrderId, TradeID and OrderType, or with code 104 plus OrderId
        // alone.
        if ((((hashtable["code"].ToString() == "102") || (hashtable["code"].ToString() == "104")) && ((hashtable["OrderId"] != null) && (hashtable["TradeID"] != null)) && (hashtable["OrderType"] != null)) || ((hashtable["code"].ToString() == "104") && (hashtable["OrderId"] != null)))
        {
            //成功
            string paycode = hashtable["Paycode"].ToString();
            object obj2 = paycode;
            MoneyGold gold = MoneyGoldConfig.Instance.getMoneyGoldByProductId((string)obj2);
            int num2 = gold != null ? gold.id : 0;
            // Id 1 calls UnLockLevel(2, 1), and ids 11 to 15 add a prop using its MoneyPropConfig
            // ratio. Id 10 sets shield, resurrection and run state and restores Time.timeScale to
            // 1. Every found entry also adds its gold.
            if (gold != null)
            {
                if (num2 == 1)
                {
                    UserData.Instance.UnLockLevel(2, 1);
                }
                if ((num2 >= 11) && (num2 <= 15))
                {
                    int id = num2;
                    MoneyProp prop = MoneyPropConfig.Instance.getMoneyPropByPropId(id);
                    UserData.Instance.AddUserProp(id, 4, prop.ratio);
                }
                if (num2 == 10)
                {
                    UIManager.shieldProp = 1f;
                    PlayerManager.playerState = PlayerManager.PlayerState.Resurrection;
                    UIManager.gameState = UIManager.GameState.run;
                    UIManager.useSkill = true;
                    Time.timeScale = 1f;
                }
                UserData.Instance.AddGold(gold.gold);
            }
            // Data is saved and shops are closed even when no MoneyGold matched the paycode.
            GameData.Instance.WriteUserData();
            MoneyGoldShop component = obj.GetComponent<MoneyGoldShop>();
            if (component != null)
            {
                component.Close();
            }
            LevelShop shop2 = obj.GetComponent<LevelShop>();
            if (shop2 != null)
            {
                shop2.Close();
            }
            HintShop shop3 = obj.GetComponent<HintShop>();
            if (shop3 != null)
            {
                shop3.Close();
            }
            ReviveShop shop4 = obj.GetComponent<ReviveShop>();
            if (shop4 != null)
            {
                shop4.Close();
            }
        }
        else
        {
            Debug.Log("code is not 102 or 104");
        }
    }

    public static object getMoneyCodeByPayCode(string paycode)
    {
        // A linear scan returns the first id whose product id equals paycode, or null if none
        // does. Hashtable order is unspecified, so when ids share a product id, which one comes
        // back is not fixed.
        foreach (DictionaryEntry obj2 in paycode_list)
        {
            if (paycode.Equals(obj2.Value.ToString()))
            {
                return obj2.Key;
            }
        }
        return null;
    }

    public static object getMoneyGoldIdByPayCode(string paycode)
    {
        foreach (DictionaryEntry obj2 in paycode_list)
        {
            if (paycode.Equals(obj2.Value.ToString()))
            {
                return obj2.Key;
            }
        }
        return null;
    }
}
