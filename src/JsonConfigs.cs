using System.Collections.Generic;

namespace JsonConfigs
{
    /// <summary>
    /// 陀螺: ID is the level plus 1000.
    /// </summary>
    public class TuoLuoBase
    {
        public int ID;
        public int Income;
        public int Gold;
        public float BeiLv;
        public int Attack;
        public int Diamond;
    }

    /// <summary>
    /// 每日任务: showType 1 merges today, 0 ads watched today, 2 level reward.
    /// </summary>
    public class TaskData
    {
        public int ID;
        public string Icon;
        public int showType;
        public string Des;
        public int RewardNumber;
        public int Count;
    }

    /// <summary>
    /// boss: ID is the boss level; Name ends in a digit.
    /// </summary>
    public class BossBase
    {
        public int ID;
        public string Name;
        public float Blood;
        public string TuoLuoShou;
    }

    public class GuideBase
    {
        public int ID;
    }

    /// <summary>
    /// Each config file holds one of these lists.
    /// </summary>
    public class DataJsonRoot
    {
        public List<TuoLuoBase> TuoLuoBase;
        public List<TaskData> TaskData;
        public List<BossBase> BossBase;
        public List<GuideBase> GuideBase;
    }
}
