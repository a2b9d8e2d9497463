/*
 * Keeps the game's saved state in PlayerPrefs and its static config tables loaded from JSON, and
 * offers helpers that read and change them. OnInitData must run first. It seeds missing keys with
 * defaults, loads the four configs into static dictionaries, creates the per-item purchase
 * counters and then caches the total income. Each merge slot is stored as two '#'-separated
 * numbers whose first field is a level. A level maps to config id 1000 + level, and the income,
 * price and free-gold helpers all rely on that mapping. DataEvents supplies the key strings and
 * the Messenger event names shared with the UI panels.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Newtonsoft.Json;
using JsonConfigs;
using MoreMountains.NiceVibrations;

//数据事件转移
public class DataEvents
{   
    /// <summary>
    /// Keys ending in an underscore are prefixes: callers append a slot index or an id, so Data_TL_
    /// + 3 becomes "Data_TL_3".
    /// </summary>
    public static string Data_TL_ = "Data_TL_";
    public static string Data_TL_Fire_ = "Data_TL_Fire_";
    public static string Data_Tl_Merge_Max = "Data_Tl_Merge_Max";//最大等级
    
    //存储商店机甲的购买次数
    public static string Data_buy_gold_ = "Data_buy_gold_";
    public static string Data_buy_diamond_ = "Data_buy_diamond_";
    public static string Data_buy_ads_ = "Data_buy_ads_";

    public static string Data_Totol_Gold = "Data_Totol_Gold";
    public static string Data_Totol_Diamond = "Data_Totol_Diamond";
    //boss等级
    public static string Data_boss_level = "Data_boss_level";
    //boss血量
    public static string Data_boss_blood = "Data_boss_blood";
    //boss宝箱钻石
    public static string Data_boss_box_diamond = "Data_boss_box_diamond";
    //计算离线收益相关
    public static string Data_player_offline_time = "Data_player_offline_time";

    /// <summary>
    /// Holds the last result of OnGetAllIncome as a decimal string.
    /// </summary>
    public static string Data_shouyi_money = "Data_shouyi_money";

    //登录事件
    public static string Data_login_time0 = "Data_login_time0";

    //广告次数 2次后触发完美解锁
    public static string Data_ads_number = "Data_ads_number";

    //弹幕次数
    public static string Data_hc_number = "Data_hc_number";
    //任务
    public static string Data_today_task_ = "Data_today_task_";
    //关卡任务
    public static string Data_today_level_ = "Data_today_level_";

    //设置 1开启0关闭
    public static string Data_audio_state = "Data_audio_state";
    public static string Data_vitate_state = "Data_vitate_state";

    /// <summary>
    /// Event_ names are not PlayerPrefs keys. They are message names passed to
    /// AdsManager.GameShowReward and Messenger.AddListener.
    /// </summary>
    public static string Event_IsFire = "Event_IsFire";//是否在发射
    //广告事件
    public static string Event_ads_merge = "Event_ads_merge";

    public static string Event_ads_Offline = "Event_ads_Offline";
    public static string Event_ads_shop_gold = "Event_ads_shop_gold";
    public static string Event_ads_shop_diamond = "Event_ads_shop_diamond";
    public static string Event_ads_shop_item = "Event_ads_shop_item";
    public static string Event_ads_upgrade = "Event_ads_upgrade";

    public static string Event_ads_buy_tuoluo = "Event_ads_buy_tuoluo";
}



/// <summary>
/// All members are static. State lives in PlayerPrefs and in the cfg_ dictionaries, which
/// OnInitData fills and which are keyed by each entry's ID.
/// </summary>
public class DataManager
{
    /// <summary>
    /// Config ids run from 1001 to 1000 + this value (1015). OnBuyNumberInit and the shop list both
    /// size themselves from it.
    /// </summary>
    public static int TUOLUO_MAX_LEVEL = 15;  //陀螺能升到的最大等级
    public static float JUMP_MONEY_TIME = 10f;//几秒金币变化一次
    /// <summary>
    /// Sets the number of Data_TL_ slot keys, so TuoLuoBaseData and OnGetAllIncome both loop over
    /// slots 0 to 11.
    /// </summary>
    public static int MERGE_MAX_POS = 12; // 合成区域数量
    public static int FIRE_NUMBER = 5; //发射数量
    public static float AUTO_MERGE_TIME = 60;//广告自动合成时间
    public static int AUTO_BUY_DIAMOND = 10;//免费x个钻石
    public static int BOSS_DIE_DIAMOND = 2;//boss死亡掉落钻石数
    public static int SHOW_FULL_ADS_TIME = 60;//自动全屏时间
    public static Dictionary<int, TuoLuoBase> cfg_tuoluobase = new Dictionary<int, TuoLuoBase>();//陀螺数据库
    public static Dictionary<int, TaskData> cfg_taskdata = new Dictionary<int, TaskData>();//每日任务数据库
    public static Dictionary<int, BossBase> cfg_bossdata = new Dictionary<int, BossBase>();//boss数据
    public static Dictionary<int, GuideBase> cfg_guidedata = new Dictionary<int, GuideBase>();

    #region 数据储存解析
    //数据保存
    public static void OnInitData()
    {
        // Must run before OnGetAllIncome, because that method int.Parses every slot string and
        // would get an empty string for a key that was never written.
        TuoLuoBaseData();
        // Configs must load before OnGetAllIncome, which looks up each slot's income by id.
        OnJsonInit();
        OnBuyNumberInit();
        OnGetAllIncome();
    }

    //基础数据
    public static void TuoLuoBaseData()
    {
        //初始化数据陀螺数据

        //合成区数据
        for (int i = 0; i < MERGE_MAX_POS; i++)
        {
            // Only missing keys are written, so saved progress survives every start. Slot 0 begins
            // with level 1 and every other slot with level 0.
            if (!PlayerPrefs.HasKey(DataEvents.Data_TL_ + i))
            {

                if (i == 0)
                {//初始陀螺id=1001
                    PlayerPrefs.SetString(DataEvents.Data_TL_ + i, 1 + "#" + 0);
                }
                else
                {
                    PlayerPrefs.SetString(DataEvents.Data_TL_ + i, 0 + "#" + 0);
                }
            }
        }
        //用户最大陀螺等级
        if (!PlayerPrefs.HasKey(DataEvents.Data_Tl_Merge_Max))
        {
            PlayerPrefs.SetInt(DataEvents.Data_Tl_Merge_Max, 1);//初始能合成到1级
        }
        //金币基数
        if (!PlayerPrefs.HasKey(DataEvents.Data_Totol_Gold))
        {
            // Gold is stored as a decimal string because OnChangeGold and MathChange handle it as
            // a BigInteger.
            PlayerPrefs.SetString(DataEvents.Data_Totol_Gold, "256");//初始
        }
        //钻石
        if (!PlayerPrefs.HasKey(DataEvents.Data_Totol_Diamond))
        {
            PlayerPrefs.SetInt(DataEvents.Data_Totol_Diamond, 0);
        }
        //boss基础数据
        if (!PlayerPrefs.HasKey(DataEvents.Data_boss_level))
        {
            PlayerPrefs.SetInt(DataEvents.Data_boss_level, 1);
        }
        if (!PlayerPrefs.HasKey(DataEvents.Data_boss_blood))
        {
            PlayerPrefs.SetFloat(DataEvents.Data_boss_blood, 0);
        }
        if (!PlayerPrefs.HasKey(DataEvents.Data_boss_box_diamond))
        {
            PlayerPrefs.SetInt(DataEvents.Data_boss_box_diamond, 0);
        }
        //离线收益
        if (!PlayerPrefs.HasKey(DataEvents.Data_player_offline_time))
        {
            PlayerPrefs.SetString(DataEvents.Data_player_offline_time, TimeManger.OnAtGameTime().ToString());
        }
        if (!PlayerPrefs.HasKey(DataEvents.Data_shouyi_money))
        {
            PlayerPrefs.SetString(DataEvents.Data_shouyi_money, "0");
        }

        //登录时间
        if (!PlayerPrefs.HasKey(DataEvents.Data_login_time0))
        {
            // This key must exist before OnTodayUpdateTask below, which long.Parses it.
            PlayerPrefs.SetString(DataEvents.Data_login_time0, TimeManger.OnGetActionTime().ToString());
        }
        //任务
        for (int i = 0; i < 60; i++)
        {
            // Seeds sixty daily task entries, Data_today_task_0 to _59, each starting as "0#0".
            // OnTodayUpdateTask resets the same range.
            if (!PlayerPrefs.HasKey(DataEvents.Data_today_task_ + i))
            {
                PlayerPrefs.SetString(DataEvents.Data_today_task_ + i, "0#0");
            }
        }
        //广告次数 2次后触发完美解锁
        if (!PlayerPrefs.HasKey(DataEvents.Data_ads_number))
        {
            PlayerPrefs.SetInt(DataEvents.Data_ads_number, 0);
        }
        //弹幕次数
        if (!PlayerPrefs.HasKey(DataEvents.Data_hc_number))
        {
            PlayerPrefs.SetInt(DataEvents.Data_hc_number, 0);
        }
        //不同关卡的任务 3的倍数任务自动升级对应等级的机器人
        OnTodayUpdateTask();
        // Seeds level-task keys for multiples of three only: i = 1 gives Data_today_level_3 and i
        // = 2000 gives Data_today_level_6000. OnTodayUpdateTask does not reset these.
        for (int i = 1; i <= 2000; i++)
        {
            if (!PlayerPrefs.HasKey(DataEvents.Data_today_level_ + (i * 3)))
            {
                PlayerPrefs.SetString(DataEvents.Data_today_level_ + (i * 3), "0#0");
            }
        }
        //设置
        if (!PlayerPrefs.HasKey(DataEvents.Data_audio_state))
        {
            // Settings use 1 for on, and OnVibrate checks for exactly 1.
            PlayerPrefs.SetInt(DataEvents.Data_audio_state, 1);
        }
        if (!PlayerPrefs.HasKey(DataEvents.Data_vitate_state))
        {
            PlayerPrefs.SetInt(DataEvents.Data_vitate_state, 1);
        }
    }
    /// <summary>
    /// 计算每日任务登录
    /// </summary>
    private static void OnTodayUpdateTask()
    {
        // Only when the current TimeManger.OnGetActionTime value is larger than the stored one is
        // it saved, and the ad counter, Data_hc_number and all sixty daily tasks reset. An equal
        // or smaller value leaves everything untouched.
        long last_time = long.Parse(PlayerPrefs.GetString(DataEvents.Data_login_time0));
        //保存
        if (TimeManger.OnGetActionTime() > last_time)
        {
            PlayerPrefs.SetString(DataEvents.Data_login_time0, TimeManger.OnGetActionTime().ToString());
            PlayerPrefs.SetInt(DataEvents.Data_ads_number, 0);
            PlayerPrefs.SetInt(DataEvents.Data_hc_number, 0);
            for (int i = 0; i < 60; i++)
            {
                PlayerPrefs.SetString(DataEvents.Data_today_task_ + i, "0#0");
            }
        }
    }
    //计算保存生产总收益
    public static int OnGetAllIncome()
    {
        // Sums the config Income of every occupied slot. A slot holding "3#0" adds
        // cfg_tuoluobase[1003].Income, while a slot whose first field is 0 adds nothing.
        int _income = 0;
        for (int i = 0; i < MERGE_MAX_POS; i++)
        {
            string[] tuoluoid = PlayerPrefs.GetString(DataEvents.Data_TL_ + i).Split('#');
            if (int.Parse(tuoluoid[0]) > 0)
            {
                _income += DataManager.cfg_tuoluobase[int.Parse(tuoluoid[0]) + 1000].Income;
            }
        }
        // With no occupied slots the income falls back to 10 rather than 0. The result is also
        // cached in Data_shouyi_money.
        _income = _income == 0 ? 10 : _income;
        PlayerPrefs.SetString(DataEvents.Data_shouyi_money, _income.ToString());
        return _income;
    }
    //判断是否有离线收益需要结算
    public static bool IsCheckOpenOffline()
    {
        // Only a positive span from the saved offline time is handed to OfflineUI.total_gold. The
        // saved time then moves to now, so the next check measures from this moment.
        BigInteger _time = TimeManger.DateStringFromNow(PlayerPrefs.GetString(DataEvents.Data_player_offline_time));

        //必须离线收益大于
        if (_time > 0)
        {
            OfflineUI.total_gold = _time;
            //更新本地离线时间
            PlayerPrefs.SetString(DataEvents.Data_player_offline_time, TimeManger.OnAtGameTime().ToString());
            return true;
        }
        return false;
    }
    //保存离线时间
    public static void OnUpdateOfflineTime()
    {
        // Writes only when the key already exists, so the call does nothing before TuoLuoBaseData
        // has run.
        if (PlayerPrefs.HasKey(DataEvents.Data_player_offline_time))
        {
            PlayerPrefs.SetString(DataEvents.Data_player_offline_time, TimeManger.OnAtGameTime().ToString());
        }
    }

    /// <summary>
    /// 商店免费金币数量（最大等级-4的机甲价格，最低1001）
    /// </summary>
    /// <returns></returns>
    public static int OnAddShopGold()
    {
        // Prices the item four levels below the highest merged level: a highest level of 9 gives
        // id 1005. A highest level of 4 or lower gives 1000 or less, so the 1001 price is used
        // instead.
        int _tuoluoId = GetMergeMax() + 1000 - 4;
        if (_tuoluoId >= 1001)
        {
            return OnGetTuoLuoBuyGold(_tuoluoId);
        }
        return OnGetTuoLuoBuyGold(1001);
    }

    /// <summary>
    /// 保存金币
    /// </summary>
    /// <param name="gold"></param>
    /// <returns></returns>
    public static string OnChangeGold(BigInteger gold)
    {
        // Adds gold, which may be negative, to the stored BigInteger total and returns the new
        // total. ShopPanel passes 0 just to read the current total.
        BigInteger _gold_addd = BigInteger.Parse(PlayerPrefs.GetString(DataEvents.Data_Totol_Gold)) + gold;
        PlayerPrefs.SetString(DataEvents.Data_Totol_Gold, _gold_addd.ToString());
        return _gold_addd.ToString();
    }
    /// <summary>
    /// 保存钻石
    /// </summary>
    /// <param name="diamond"></param>
    /// <returns></returns>
    public static int OnChangeDiamond(int diamond)
    {
        // Follows the same pattern with int arithmetic, and OnChangeDiamond(0) reads the diamond
        // total.
        int _diamond_add = PlayerPrefs.GetInt(DataEvents.Data_Totol_Diamond) + diamond;
        PlayerPrefs.SetInt(DataEvents.Data_Totol_Diamond, _diamond_add);
        return _diamond_add;
    }

    public static int GetMergeMax()
    {
        return PlayerPrefs.GetInt(DataEvents.Data_Tl_Merge_Max);
    }

    #endregion
    /// <summary>
    /// 购买次数
    /// </summary>
    public static void OnBuyNumberInit()
    {

        // Creates one gold purchase counter per id from 1001 to 1015 and leaves existing counts
        // alone. OnGetTuoLuoBuyGold raises prices by these counts.
        for (int i = 1001; i <= 1000 + TUOLUO_MAX_LEVEL; i++)
        {
            if (!PlayerPrefs.HasKey(DataEvents.Data_buy_gold_ + i))
            {
                PlayerPrefs.SetInt(DataEvents.Data_buy_gold_ + i, 0);
            }
        }
    }
    /// <summary>
    /// 随机获取商店的机甲id(广告解锁的金币购买 1002-1005) 金币购买最低的机甲+4步
    /// </summary>
    /// <returns></returns>
    public static int OnGetFreeTuoLuoId()
    {
        // Unity's int Random.Range excludes its upper bound, so this yields 1002, 1003 or 1004.
        return Random.Range(1002, 1005);
    }
    public static void OnUpdateTuoLuoBuyNumber(int tuoluoid)
    {

        // Each increment multiplies this item's next gold price by its BeiLv once more.
        int _number = PlayerPrefs.GetInt(DataEvents.Data_buy_gold_ + tuoluoid) + 1;
        PlayerPrefs.SetInt(DataEvents.Data_buy_gold_ + tuoluoid, _number);
        Debug.Log(tuoluoid + " number buy = " + PlayerPrefs.GetInt(DataEvents.Data_buy_gold_ + tuoluoid));
    }

    public static int OnGetTuoLuoBuyGold(int tuoluoid)
    {
        int _number = PlayerPrefs.GetInt(DataEvents.Data_buy_gold_ + tuoluoid);
        // The price grows geometrically with purchases: Gold 100, BeiLv 1.2 and 2 purchases give
        // 100 × 1.44 = 144. The result is truncated to int.
        return (int)(cfg_tuoluobase[tuoluoid].Gold * Mathf.Pow(cfg_tuoluobase[tuoluoid].BeiLv, _number));
    }

    /// <summary>
    /// 获取boss总血量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static float OnGetBossTotalBlood(int level)
    {
        // Above level 1000 health grows 5 percent per level on top of the last config entry
        // (1000), e.g. level 1010 is about 1.63× its Blood.
        if(level>1000)
        {
            return cfg_bossdata[1000].Blood * Mathf.Pow(1.05f, level - 1000);

        }
        else
        {
            // Levels of 1000 or below read the config directly, so the requested level must exist
            // as a BossBase ID.
            return cfg_bossdata[level].Blood;
        }
    }
    /// <summary>
    /// 震动
    /// </summary>
    public static void OnVibrate()
    {
        if (PlayerPrefs.GetInt(DataEvents.Data_vitate_state)==1)
        {
            MMVibrationManager.Vibrate();
        }
    }

    private static void OnJsonInit()
    {
        // Each config is a JSON file under Resources whose root holds one list per table, and only
        // the list matching that file is copied.
        string _data = Resources.Load(ResPath.tuoluobasePath).ToString();
        if (_data != null)
        {
            DataJsonRoot _dataJson = JsonConvert.DeserializeObject<DataJsonRoot>(_data);
            foreach (var item in _dataJson.TuoLuoBase)
            {
                // Dictionary.Add throws on a repeated ID, so IDs must be unique per file. This
                // must also run once per process, because the static tables are not cleared here.
                cfg_tuoluobase.Add(item.ID, item);
            }
        }
        string _data2 = Resources.Load(ResPath.taskdataPath).ToString();
        if (_data2 != null)
        {
            DataJsonRoot _dataJson = JsonConvert.DeserializeObject<DataJsonRoot>(_data2);
            foreach (var item in _dataJson.TaskData)
            {
                cfg_taskdata.Add(item.ID, item);
            }
        }
        string _data3 = Resources.Load(ResPath.bossdataPath).ToString();
        if (_data3 != null)
        {
            DataJsonRoot _dataJson = JsonConvert.DeserializeObject<DataJsonRoot>(_data3);
            foreach (var item in _dataJson.BossBase)
            {
                cfg_bossdata.Add(item.ID, item);
            }

        }
        string _data4 = Resources.Load(ResPath.guidedataPath).ToString();
        if (_data4 != null)
        {
            DataJsonRoot _dataJson = JsonConvert.DeserializeObject<DataJsonRoot>(_data4);
            foreach (var item in _dataJson.GuideBase)
            {
                cfg_guidedata.Add(item.ID, item);
            }

        }
    }
}
