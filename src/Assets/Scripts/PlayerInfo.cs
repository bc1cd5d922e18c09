/*
 * Keeps the player's save as static fields: InitPlayerInfo fills them from PlayerPrefs, and each
 * setter changes a field and writes it back at once as a string through SaveData. Reads go through
 * GetValue, which falls back to the default_value of the Config_PlayerInfo row whose id equals a
 * numeric key and writes that default on first read, so LoadConfigData's tables must be loaded
 * before InitPlayerInfo runs. Upgrade levels pick Config_Props rows that give the upgrade values,
 * and level progress is compared as (level, item) pairs. Coins share the item path under id 10101.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;
using WelneLor;

/// <summary>
/// 玩家数据：PlayerPrefs 中的存档，默认值来自 Config_PlayerInfo 表（id 即存档键）
/// </summary>
public class PlayerInfo
{
    //语言（GameGate.Init 在 InitPlayerInfo 之前读取）
    public static Language language = Language.en;

    //关卡
    public static int current_level = 101001;
    public static int current_item = 0;
    public static int max_level = 101001;
    public static int max_item = 0;

    //子弹与金币
    public static int current_bullet = 10103;
    public static int current_coin = 0;

    //升级等级
    public static int fire_rate_level = 1;
    public static int fly_rate_level = 1;
    public static int attack_level = 1;
    public static int laser_level = 1;

    //升级数值（Config_Props 中对应等级的行）
    public static int attack_value = 1;
    public static float laser_value = 0.1f;
    public static float fire_rate_value = 0.25f;
    public static float fly_rate_value = 0.3f;

    //教学
    public static bool isShootTeach = false;
    public static bool isLevelTeach = false;

    //美元活动
    public static bool isDollar = true;
    public static float dollar = 0;
    public static int create_time = 0;
    public static int play_count = 0;
    public static bool isPlay = false;

    //每日奖励
    public static int award_day = 1;
    public static string award_date = "";
    public static string today = "";
    public static bool is_auto_open_award = true;

    //转盘
    public static long last_turntable_time = 0;

    //图鉴
    public static bool isNew = false;
    public static Dictionary<string, byte> collection_state = new Dictionary<string, byte>();

    //存档键
    public const string KEY_LEVEL = "100201";
    private const string KEY_ITEM = "100202";
    private const string KEY_MAX_LEVEL = "100203";
    private const string KEY_MAX_ITEM = "100204";
    private const string KEY_BULLET = "100301";
    private const string KEY_COIN = "10101";
    private const string KEY_FIRE_RATE = "100401";
    private const string KEY_FLY_RATE = "100402";
    private const string KEY_ATTACK = "100403";
    private const string KEY_LASER = "100404";
    private const string KEY_SHOOT_TEACH = "100501";
    private const string KEY_LEVEL_TEACH = "100502";
    private const string KEY_IS_DOLLAR = "100601";
    private const string KEY_DOLLAR = "100602";
    private const string KEY_CREATE_TIME = "100603";
    private const string KEY_IS_PLAY = "100604";
    /// <summary>
    /// Not numeric, so GetValue finds no table default for it: an unsaved play count reads as an
    /// empty string and GetInt turns that into 0.
    /// </summary>
    public const string KEY_PLAY_COUNT = "playcount";
    private const string KEY_AWARD_DAY = "100701";
    private const string KEY_AWARD_DATE = "100702";
    private const string KEY_TODAY = "100703";
    private const string KEY_TURNTABLE_TIME = "100801";
    private const string KEY_IS_NEW = "100901";
    private const string KEY_COLLECTION = "100902";
    private const string KEY_MUSIC = "101101";
    private const string KEY_AUDIO = "101102";
    private const string KEY_SHAKE = "101103";
    public const string KEY_RATE = "10010";

    //读取全部存档
    public static void InitPlayerInfo()
    {
        // The field initializers above only hold until this runs; on first launch each read here
        // may also write a table default to PlayerPrefs.
        current_level = GetInt(KEY_LEVEL);
        current_item = GetInt(KEY_ITEM);
        max_level = GetInt(KEY_MAX_LEVEL);
        max_item = GetInt(KEY_MAX_ITEM);
        current_bullet = GetInt(KEY_BULLET);
        current_coin = GetInt(KEY_COIN);

        fire_rate_level = GetInt(KEY_FIRE_RATE);
        fly_rate_level = GetInt(KEY_FLY_RATE);
        attack_level = GetInt(KEY_ATTACK);
        laser_level = GetInt(KEY_LASER);
        // Must follow the four level reads, since it looks up the Config_Props rows for those
        // levels.
        SetPropsValue();

        isShootTeach = GetBool(KEY_SHOOT_TEACH);
        isLevelTeach = GetBool(KEY_LEVEL_TEACH);

        isDollar = GetBool(KEY_IS_DOLLAR);
        dollar = GetFloat(KEY_DOLLAR);
        play_count = GetInt(KEY_PLAY_COUNT);
        isPlay = GetBool(KEY_IS_PLAY);

        award_day = GetInt(KEY_AWARD_DAY);
        award_date = GetValue(KEY_AWARD_DATE);
        today = TimeTools.GetShortDate();
        // Reset to true on every launch rather than read from the save.
        is_auto_open_award = true;

        last_turntable_time = GetLong(KEY_TURNTABLE_TIME);

        isNew = GetBool(KEY_IS_NEW);
        // An empty or missing save gives an empty dictionary without parsing; otherwise the whole
        // JSON object is read in one go.
        string collection = GetValue(KEY_COLLECTION);
        collection_state = string.IsNullOrEmpty(collection) ? new Dictionary<string, byte>()
            : JsonMapper.ToObject<Dictionary<string, byte>>(collection);

        GameOptionState.isMusic = GetBool(KEY_MUSIC);
        GameOptionState.isAudio = GetBool(KEY_AUDIO);
        GameOptionState.isShake = GetBool(KEY_SHAKE);

        //第一次启动：记录创建时间
        if (PlayerPrefs.HasKey(KEY_CREATE_TIME))
        {
            // The HasKey test above must come before any GetValue on KEY_CREATE_TIME: if the table
            // has a row for it, GetValue would write that default and the timestamp branch would
            // then never run.
            create_time = GetInt(KEY_CREATE_TIME);
        }
        else
        {
            create_time = (int)TimeTools.GetCurrentTimestamp(false);
            SaveData(KEY_CREATE_TIME, create_time + "");
        }
    }

    public static void SaveData(string key, string value)
    {
        // Every value is stored as a string and saved at once; the Get helpers parse it back.
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void ChangeCurrentCoin(int delta)
    {
        // A negative delta lowers the total; the new total is saved straight away.
        current_coin += delta;
        SaveData(KEY_COIN, current_coin + "");
    }

    //保存关卡，超过最远进度时前移最远进度
    public static void SaveLevelData()
    {
        SaveData(KEY_LEVEL, current_level + "");
        SaveData(KEY_ITEM, current_item + "");
        // Example: max (101001, 2) and current (101001, 3) gives true, so max moves to (101001, 3)
        // and isNew is set; replaying (101001, 1) saves only the current pair.
        if (IsPast(current_level, current_item, max_level, max_item))
        {
            max_level = current_level;
            max_item = current_item;
            SaveData(KEY_MAX_LEVEL, max_level + "");
            SaveData(KEY_MAX_ITEM, max_item + "");
            SetIsNew(true);
        }
    }

    //重玩低于最远进度的关卡
    public static bool GetMaxThanCurrent()
    {
        // True when the farthest pair is beyond the current one; equal pairs give false.
        return IsPast(max_level, max_item, current_level, current_item);
    }

    public static void SaveOptionData()
    {
        SaveData(KEY_MUSIC, ToValue(GameOptionState.isMusic));
        SaveData(KEY_AUDIO, ToValue(GameOptionState.isAudio));
        SaveData(KEY_SHAKE, ToValue(GameOptionState.isShake));
    }

    public static void SaveVideoTurntable()
    {
        today = TimeTools.GetShortDate();
        SaveData(KEY_TODAY, today);
    }

    public static void CloseDollar()
    {
        isDollar = false;
        SaveData(KEY_IS_DOLLAR, ToValue(isDollar));
    }

    public static void SetPlayCount()
    {
        // Clears isPlay only; play_count is not changed here.
        isPlay = false;
        SaveData(KEY_IS_PLAY, ToValue(isPlay));
    }

    //领取今日奖励，进入下一天（5 之后回到 1）
    public static void SetAwardDay()
    {
        award_date = TimeTools.GetShortDate();
        // Cycles 1 to 5: 1 gives 2, 5 gives 1, and a 0 from an empty save gives 1.
        award_day = award_day % 5 + 1;
        SaveData(KEY_AWARD_DATE, award_date);
        SaveData(KEY_AWARD_DAY, award_day + "");
    }

    //10101 是金币，其他道具按 id 保存数量
    public static void SaveItem(int id, int count)
    {
        // Coins live in current_coin, so they skip the per-id key; for every id the count is added
        // to the held amount, not set.
        if (id == 10101)
        {
            ChangeCurrentCoin(count);
            return;
        }
        // The id doubles as the PlayerPrefs key, and GetItemCount may first write the table
        // default; e.g. a stored 3 plus a count of 2 saves "5".
        SaveData(id + "", GetItemCount(id) + count + "");
    }

    public static int GetItemCount(int id)
    {
        if (id == 10101)
        {
            // Returns the in-memory total, which InitPlayerInfo and ChangeCurrentCoin keep in step
            // with the save.
            return current_coin;
        }
        return GetInt(id + "");
    }

    public static void SavePropsLevel()
    {
        SaveData(KEY_FIRE_RATE, fire_rate_level + "");
        SaveData(KEY_FLY_RATE, fly_rate_level + "");
        SaveData(KEY_ATTACK, attack_level + "");
        SaveData(KEY_LASER, laser_level + "");
        // Refreshes the upgrade values so they match the levels just saved.
        SetPropsValue();
    }

    public static void FinishUpgradeTeach()
    {
        isLevelTeach = true;
        SaveData(KEY_LEVEL_TEACH, ToValue(isLevelTeach));
    }

    public static void FinishShootTeach()
    {
        isShootTeach = true;
        SaveData(KEY_SHOOT_TEACH, ToValue(isShootTeach));
    }

    //已评价
    public static void SetRate()
    {
        SaveData(KEY_RATE, "1");
    }

    public static void SetDollar(float amount)
    {
        // Rounded to two decimals before saving, e.g. 0.1 + 0.2 gives 0.3; the invariant culture
        // keeps a dot so GetFloat reads it back under any device locale.
        dollar = (float)Math.Round(dollar + amount, 2);
        SaveData(KEY_DOLLAR, dollar.ToString(CultureInfo.InvariantCulture));
    }

    //已收集数量：id 小于最远进度物品的物品（与图鉴点亮规则相同）
    public static int GetCollectionCount()
    {
        // Stays 0 when max_level has no row or max_item is past the end of its item list, and then
        // no item with a positive id is counted.
        int max_id = 0;
        if (LoadConfigData._Config_LevelManager.JudgeHasData(max_level))
        {
            // items is a comma list of item ids indexed by max_item, e.g. "201,202,203" with
            // max_item 1 gives max_id 202, so only items below 202 count.
            string[] items_id = LoadConfigData._Config_LevelManager.GetData(max_level).items.Split(',');
            if (max_item < items_id.Length)
            {
                max_id = int.Parse(items_id[max_item]);
            }
        }
        int count = 0;
        foreach (Config_Item v in LoadConfigData._Config_ItemManager.GetList())
        {
            if (v.id < max_id)
            {
                count++;
            }
        }
        return count;
    }

    public static void SetIsNew(bool b)
    {
        isNew = b;
        SaveData(KEY_IS_NEW, ToValue(isNew));
    }

    public static void SetCollectionData(Dictionary<string, byte> dict)
    {
        // Keeps the caller's dictionary itself, so later edits to it reach the save only on the
        // next call.
        collection_state = dict;
        SaveData(KEY_COLLECTION, JsonMapper.ToJson(collection_state));
    }

    public static void SaveTurntableTime()
    {
        last_turntable_time = TimeTools.GetCurrentTimestamp(false);
        SaveData(KEY_TURNTABLE_TIME, last_turntable_time + "");
    }

    //升级数值取 Config_Props 对应等级的行
    private static void SetPropsValue()
    {
        // Each upgrade looks up the Props row for its own level; a missing row leaves the previous
        // value, so the field initializers remain if no row matches.
        Config_Props props = LoadConfigData._Config_PropsManager.GetData(fire_rate_level);
        if (props != null) fire_rate_value = props.fire_rate;
        props = LoadConfigData._Config_PropsManager.GetData(fly_rate_level);
        if (props != null) fly_rate_value = props.fly_rate;
        props = LoadConfigData._Config_PropsManager.GetData(attack_level);
        if (props != null) attack_value = props.attack;
        props = LoadConfigData._Config_PropsManager.GetData(laser_level);
        if (props != null) laser_value = props.laser;
    }

    //(level_a, item_a) 在 (level_b, item_b) 之后
    private static bool IsPast(int level_a, int item_a, int level_b, int item_b)
    {
        // Orders by level first, then item: (101002, 0) is past (101001, 5).
        return level_a > level_b || (level_a == level_b && item_a > item_b);
    }

    //存档值，没有时取表中的默认值
    private static string GetValue(string key)
    {
        string default_value = string.Empty;
        int id;
        // Non-numeric keys such as "playcount" and ids without a row keep an empty default, and
        // nothing is written.
        if (int.TryParse(key, out id) && LoadConfigData._Config_PlayerInfoManager.JudgeHasData(id))
        {
            default_value = LoadConfigData._Config_PlayerInfoManager.GetData(id).default_value;
            //第一次读取时写入默认值
            if (!PlayerPrefs.HasKey(key))
            {
                // Written only once, so a later change to the table does not replace a value
                // already saved.
                SaveData(key, default_value);
            }
        }
        return PlayerPrefs.GetString(key, default_value);
    }

    private static int GetInt(string key)
    {
        int value;
        // A failed parse leaves 0, so an empty or non-integer string such as "2.5" reads as 0;
        // GetLong and GetFloat behave the same way.
        int.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    private static long GetLong(string key)
    {
        long value;
        long.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    private static float GetFloat(string key)
    {
        float value;
        float.TryParse(GetValue(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    //"1" 或 "true" 为真
    private static bool GetBool(string key)
    {
        string value = GetValue(key).Trim();
        // Anything else, such as "0", "" or "yes", is false; ToValue writes "1" or "0", so saved
        // flags round-trip.
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    private static string ToValue(bool b)
    {
        return b ? "1" : "0";
    }
}
