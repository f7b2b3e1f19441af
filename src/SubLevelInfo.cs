/// <summary>
/// One stage of a level, as LevelConfig lists it.
/// </summary>
public class SubLevelInfo
{
    public int level_id;
    public int sub_level_id;
}
