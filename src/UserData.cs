using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The player's progress, gold and props, kept in UserData.xml by GameData and read back on first use.
/// </summary>
public class UserData
{
    static UserData instance;

    public static UserData Instance
    {
        get
        {
            if (instance == null) instance = GameData.Instance.ReadUserData();
            return instance;
        }
    }

    // Level 1 stage 0: no stage passed yet.
    public int max_passed_level_id = 1;
    public int max_passed_sub_level_id = 0;
    public int gold;
    public List<UserProp> props = new List<UserProp>();

    [XmlIgnore]
    public PlayerAttribute player_attribute = new PlayerAttribute();

    /// <summary>
    /// Records the stage only if it is further than the furthest passed, so replaying an old stage
    /// loses nothing.
    /// </summary>
    public void setPassedUserLevelAndSubLevelId(int level_id, int sub_level_id)
    {
        if (level_id > max_passed_level_id || (level_id == max_passed_level_id && sub_level_id > max_passed_sub_level_id))
        {
            max_passed_level_id = level_id;
            max_passed_sub_level_id = sub_level_id;
        }
    }

    /// <summary>
    /// Opens the given stage by recording the stage before it as passed.
    /// </summary>
    public void UnLockLevel(int level_id, int sub_level_id)
    {
        if (sub_level_id > 1)
            setPassedUserLevelAndSubLevelId(level_id, sub_level_id - 1);
        else
            setPassedUserLevelAndSubLevelId(level_id - 1, LevelConfig.Instance.max_sub_level_num);
    }

    public void AddGold(int num)
    {
        gold += num;
    }

    public void AddUserProp(int prop_id, int count, float ratio)
    {
        UserProp prop = props.Find(p => p.id == prop_id);
        if (prop == null)
        {
            prop = new UserProp { id = prop_id };
            props.Add(prop);
        }
        prop.count += count;
        prop.ratio = ratio;
    }
}
