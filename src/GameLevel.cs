/*
 * Drives the level-select panel. Start takes the first unpassed sub-level from the user's progress
 * and makes it the current selection. It then paints each level flag and sub-level tile as locked
 * or unlocked, enables key navigation on open tiles, and 0.3 seconds later gives focus to the
 * current tile. isSubLevelOpenForUser decides openness for all of these steps and for
 * EnterSubLevel, and it recomputes the answer from UserData on every call. Choosing an open tile
 * stores the choice in static fields, which GameOver also reads and advances, and replaces this
 * panel with the loading screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameLevel : MonoBehaviour {
    /// <summary>
    /// getUnlockedName swaps "locked" for this postfix to form the open sprite name.
    /// </summary>
    const string Unlocked_Postfix = "unlocked";

    public UIAtlas atlas;

    /// <summary>
    /// Open sub-level tiles keyed 1, 2, 3 and so on, in the order RefreshLevelInfo visits them:
    /// levels array order, then sub-level 1 upward.
    /// </summary>
    public Dictionary<int, GameObject> dict_Unlocked_subLevels = new Dictionary<int, GameObject>();

    /// <summary>
    /// 当前关卡（区域）信息
    /// </summary>
    public static int current_level_id;
    public static int next_level_id;

    /// <summary>
    /// 当前小关信息
    /// </summary>
    public static int next_sub_level_id;
    public static int current_sub_level_id;
    /// <summary>
    /// Config of the chosen sub-level. EnterSubLevel and GameOver.NextLevel replace it; until then
    /// it holds only the empty SubLevelInfo created in Start.
    /// </summary>
    public static SubLevelInfo current_sub_level_info;

    public UISprite level_bar;
    public UILabel[] level_label;
    /// <summary>
    /// Each entry must be named "Level_&lt;id&gt;" and have children "Flag" and "SubLevel_1" to
    /// "SubLevel_&lt;max&gt;". activateCustomKeysNavigation reads entry current_level_id - 1, so
    /// index i must be level i + 1.
    /// </summary>
    public GameObject[] levels;

    public static GameLevel _instance;
    /// <summary>
    /// Counter behind the dictionary keys; it is pre-incremented, so the first key is 1.
    /// </summary>
    int nowUnlockNumber_key = 0;

    // Use this for initialization
    void Start () {
        print(Utils.getDataPath() + "/UserData.xml");
        _instance = this;

        dict_Unlocked_subLevels.Clear();

        // 刷新一次角色属性
        UserData.Instance.player_attribute.RefreshAttributes();

        // 获取
        current_sub_level_info = new SubLevelInfo();

        // Finds the next playable stage after the furthest one passed. For example, if this yields
        // level 3 sub-level 2, the panel opens with 3-2 selected.
        System.Collections.Hashtable nextLevelIdInfo = LevelConfig.Instance.getNextLevelAndSubLevelId(UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id);
        next_level_id = (int)nextLevelIdInfo["next_level_id"];
        next_sub_level_id = (int)nextLevelIdInfo["next_sub_level_id"];

        Debug.Log("passed levelid:"+UserData.Instance.max_passed_level_id);
        Debug.Log("passed sub level Id:" + UserData.Instance.max_passed_sub_level_id);
        Debug.Log("next_levelId:" + next_level_id);
        Debug.Log("next_sub_level_id:" + next_sub_level_id);

        current_level_id = next_level_id;
        current_sub_level_id = next_sub_level_id;

        RefreshLevelInfo();

        activateAllPassedLevelsCtller();

        // Runs 0.3 seconds after activateAllPassedLevelsCtller has enabled the open tiles'
        // navigation components.
        Invoke("activateCustomKeysNavigation",0.3f);
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            Close();
        }
	}

    /// <summary>
    /// 激活当前所有已经通关的CustomUIKeysNavigation控件
    /// </summary>
    void activateAllPassedLevelsCtller()
    {
        // Walks only the first current_level_id entries. Any level after next_level_id has no open
        // tiles, so this covers every open tile. Locked tiles are left as they are.
        for (int i = 0; i < current_level_id; i++)
        {
            GameObject levelObj = levels[i];
            int level_id = int.Parse(levelObj.name.Substring("Level_".Length));

            GameObject flag = levels[i].transform.FindChild("Flag").gameObject;
            string flagSpriteName = flag.GetComponent<UISprite>().spriteName;

            for (int j = 1; j <= LevelConfig.Instance.max_sub_level_num; j++)
            {
                int sub_level_id = j;
                GameObject subLevelObj = levels[i].transform.FindChild("SubLevel_" + (j)).gameObject;

                bool isOpen = isSubLevelOpenForUser(level_id, sub_level_id);

                if (isOpen)
                {
                    subLevelObj.GetComponent<CustomUIKeysNavigation>().enabled = true;
                }
            }
        }
    }

    void activateCustomKeysNavigation()
    {
        //picked up the default one
        GameObject subLevelObj = levels[current_level_id -1].transform.FindChild("SubLevel_" + current_sub_level_id).gameObject;
        CustomUIKeysNavigation ctller = subLevelObj.GetComponent<CustomUIKeysNavigation>();

        // startsSelected marks this tile as the initial focus, and clearing selectOnRight removes
        // its explicit right-hand target. Toggling the component off and on re-runs Unity's
        // disable/enable callbacks, so the new settings apply now.
        ctller.startsSelected = true;
        ctller.selectOnRight = null;
        subLevelObj.GetComponent<CustomUIKeysNavigation>().enabled = false;
        subLevelObj.GetComponent<CustomUIKeysNavigation>().enabled = true;
    }

    string getUnlockedName(string lockname)
    {
        // For example, "flag_locked" becomes "flag_unlocked".
        return lockname.Replace("locked", Unlocked_Postfix);
    }

    void RefreshLevelInfo()
    {
        System.Collections.Hashtable nextLevelIdInfo = LevelConfig.Instance.getNextLevelAndSubLevelId(UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id);
        int next_level_id = (int)nextLevelIdInfo["next_level_id"];

        // Label index 1 shows the next level id; the other labels are not changed here.
        level_label[1].GetComponent<UILabel>().text = next_level_id.ToString();

        for (int i = 0; i < levels.Length; i++)
        {
            int level_id = int.Parse(levels[i].name.Substring("Level_".Length));

            GameObject flag = levels[i].transform.FindChild("Flag").gameObject;
            string flagSpriteName = flag.GetComponent<UISprite>().spriteName;

            // A level's flag counts as unlocked as soon as its first sub-level is open.
            if (isSubLevelOpenForUser(level_id, 1))
            {
                flag.GetComponent<UISprite>().spriteName = getUnlockedName(flagSpriteName);
            }
            else
            {
                // A locked flag keeps the sprite name it already has.
                flag.GetComponent<UISprite>().spriteName = flagSpriteName;
            }

            for (int j = 1; j <= LevelConfig.Instance.max_sub_level_num; j++)
            {
                int sub_level_id = j;
                GameObject subLevelObj = levels[i].transform.FindChild("SubLevel_" + (j)).gameObject;

                bool isOpen = isSubLevelOpenForUser(level_id, sub_level_id);

                if (isOpen)
                {
                    subLevelObj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sublevel_unlocked";

                    // Each open tile is added once per refresh. Start clears the dictionary just
                    // before this runs.
                    dict_Unlocked_subLevels.Add(++nowUnlockNumber_key, subLevelObj);
                }
                else
                {
                    subLevelObj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "sublevel_locked";
                }
            }
        }
    }

    void ButtonMessage(GameObject obj)
    {
        string objName = obj.name;
        switch (objName)
        {
            case "Close":
                Close();
                break;
            case "GoldShop":
                GoldShop();
                break;
            case "MoneyShop":
                MoneyShop();
                break;
            default:
                if (obj.name.Contains("SubLevel_"))
                {
                    // The sub-level id comes from the tile name and the level id from its parent.
                    // For example, "SubLevel_2" under "Level_3" gives EnterSubLevel(3, 2).
                    string sub_level_id_str = obj.name.Substring("SubLevel_".Length);
                    string level_id_str = obj.transform.parent.name.Substring("Level_".Length);

                    int sub_level_id = int.Parse(sub_level_id_str);
                    int level_id = int.Parse(level_id_str);
                    EnterSubLevel(level_id, sub_level_id);
                }
                break;
        }

    }

    void EnterSubLevel(int level_id, int sub_level_id)
    {
        // Clicks on locked tiles do nothing.
        if (isSubLevelOpenForUser(level_id, sub_level_id))
        {
            // 被选择的关卡
            current_level_id = level_id;
            current_sub_level_id = sub_level_id;

            current_sub_level_info = LevelConfig.Instance.getSubLevel(current_level_id, current_sub_level_id);
           
            // Shows the loading screen 25 units below this panel's z, then removes this panel.
            UIManager.UIManagerScript.ShowLoading(base.transform.localPosition.z - 25f);
            NGUITools.Destroy(this.gameObject);
        }
    }

    bool isSubLevelOpenForUser(int level_id ,int sub_level_id){
        System.Collections.Hashtable nextLevelIdInfo = LevelConfig.Instance.getNextLevelAndSubLevelId(UserData.Instance.max_passed_level_id, UserData.Instance.max_passed_sub_level_id);
        int next_level_id = (int)nextLevelIdInfo["next_level_id"];
        int next_sub_level_id = (int)nextLevelIdInfo["next_sub_level_id"];

        // Any sub-level of an earlier level is open. In the next level, sub-levels up to
        // next_sub_level_id are open. For example, with next (3, 2), 2-5 and 3-2 are open, while
        // 3-3 and 4-1 are not.
        if(next_level_id > level_id) return true;

        if(next_level_id == level_id && next_sub_level_id >= sub_level_id) return true;

        return false;
    }

    void Close()
    {
        NGUITools.Destroy(this.gameObject);
        // Background index 0 goes with the main menu; the shop buttons below use index 1.
        UIManager.UIManagerScript.ShowBackGround(0, 0f);
        UIManager.UIManagerScript.ShowGameMenu();
    }

    void GoldShop()
    {
        UIManager.UIManagerScript.ShowBackGround(1, 0f);
        // The shop opens 5 units below this panel's z, and this panel stays alive underneath it.
        UIManager.UIManagerScript.ShowGoldShop(base.transform.localPosition.z - 5);
    }
    void MoneyShop()
    {
        UIManager.UIManagerScript.ShowBackGround(1, 0f);
        UIManager.UIManagerScript.ShowMoneyShop(base.transform.localPosition.z - 5);        
    }
}
