/*
 * Collects Resources-relative paths for prefabs, effects, audio clips and JSON configs. Each path
 * joins a folder prefix with an asset name. The properties boss_da and pengzhuang_huohua are
 * recomputed on every read and end in a random digit from 1 to 4, because Unity's int Random.Range
 * excludes its upper bound. Every other path is a readonly string fixed when the class is first
 * used.
 */
using UnityEngine;

public class ResPath
{
    #region 资源路径

    public static readonly string prefabsPath = "Prefabs/";
    
    #region 人物模型路径

    //陀螺
    public static readonly string tuoluoPath = prefabsPath + "tuoluo/tuoluo";


    #endregion

    #region 场景模型路径

    //boss

    public static readonly string bossPath = "NewPrefabs/";
    /// <summary>
    /// Joins to "NewPrefabs/s".
    /// </summary>
    public static readonly string boss_Shou = bossPath  + "s";
   

    #endregion

    #region 特效模型路径
    public static readonly string effectPath = "Effect/";
    /// <summary>
    /// boss脱位
    /// </summary>
    public static readonly string boss_tuowei = effectPath + "boss_tuowei";
    /// <summary>
    /// boss死亡
    /// </summary>
    public static readonly string boss_siwang = effectPath + "boss_siwang";

    public static readonly string shengli = effectPath + "shengli";// 胜利

    //boss攻击
    public static string boss_da => effectPath + "boss_robat" + Random.Range(1, 5);
    //宝箱
    public static readonly string baoxiang = effectPath + "baoxiang";
    //合成
    public static readonly string hecheng = effectPath + "hecheng";
    //合体提示
    public static readonly string hengcheng_tishi = effectPath + "hengcheng_tishi";
    //金币回收
    public static readonly string jinbihuishou = effectPath + "jinbihuishou";
    //子弹碰撞火华
    public static string pengzhuang_huohua => effectPath + "pengzhuang_huohua" + Random.Range(1, 5);
    /// <summary>
    /// 我方脱位
    /// </summary>
    public static readonly string wofang_tuowei = effectPath + "wofang_tuowei";
    #endregion

    #region 音效
    public static readonly string audiosPath = "Audios/";

    //陀螺
    public static readonly string clip_tlzj = audiosPath + "tlzj";// 陀螺自动
    //boss召唤
    public static readonly string clip_boss_da = audiosPath + "zhaohuan";
    //boss攻击
    public static readonly string clip_boss_s = audiosPath;

    #endregion

    #region 配置踏
    /// <summary>
    /// DataManager.OnJsonInit loads the four paths below with Resources.Load and parses each one as
    /// a DataJsonRoot.
    /// </summary>
    public static readonly string configsPath = "Configs/";

    //英雄
    public static readonly string tuoluobasePath = configsPath + "TuoLuoBase";
    public static readonly string taskdataPath = configsPath + "TaskData";
    public static readonly string bossdataPath = configsPath + "BossBase";

    public static readonly string guidedataPath = configsPath + "GuideBase";
    #endregion
    #endregion
}
