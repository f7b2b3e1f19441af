using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// The levels and their stages, read from LevelConfig.xml; every level has max_sub_level_num stages.
/// </summary>
public class LevelConfig
{
    static LevelConfig instance;

    public static LevelConfig Instance
    {
        get
        {
            if (instance == null) instance = new LevelConfig(Utils.LoadConfig("LevelConfig.xml"));
            return instance;
        }
    }

    public int max_sub_level_num;
    int level_num;
    List<SubLevelInfo> sub_levels = new List<SubLevelInfo>();

    LevelConfig(string xml)
    {
        XElement root = XElement.Parse(xml);
        max_sub_level_num = (int)root.Attribute("max_sub_level_num");
        foreach (XElement level in root.Elements("Level"))
        {
            level_num++;
            for (int sub_level_id = 1; sub_level_id <= max_sub_level_num; sub_level_id++)
                sub_levels.Add(new SubLevelInfo { level_id = (int)level.Attribute("id"), sub_level_id = sub_level_id });
        }
    }

    /// <summary>
    /// The stage after the given one: the next stage of its level, else stage 1 of the next level;
    /// the last stage of the last level gives itself.
    /// </summary>
    public Hashtable getNextLevelAndSubLevelId(int level_id, int sub_level_id)
    {
        Hashtable next = new Hashtable();
        if (sub_level_id < max_sub_level_num)
        {
            sub_level_id++;
        }
        else if (level_id < level_num)
        {
            level_id++;
            sub_level_id = 1;
        }
        next["next_level_id"] = level_id;
        next["next_sub_level_id"] = sub_level_id;
        return next;
    }

    public SubLevelInfo getSubLevel(int level_id, int sub_level_id)
    {
        return sub_levels.Find(info => info.level_id == level_id && info.sub_level_id == sub_level_id);
    }
}
