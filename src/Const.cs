/*
 * Collects game-wide settings in one static class: limits, leaderboard and record file names,
 * Android call names, preference keys, grid dimensions, score thresholds and animation timings. It
 * also defines four small value structs that bundle bun effect, type, action and count, target
 * progress, board sizing, and overall game status. Most constants are static readonly and get
 * their values only from their initializers. BUN_TAG_BASE, CountBunColor, the Time values and the
 * two level file names at the end are plain static fields that any code can reassign at runtime,
 * so the values here are only starting values.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;
using LitJson;

internal static class Const
{
    public static readonly Int32 MAX_FINGER_COUNT       = 10;
    public static readonly Int32 MAX_USERTIP_COUNT      = 10;
    public static readonly Int32 MAX_AUTO_TIPTIME       = 5;

    public static readonly String FILE_LEADERBOARD_CLASSIC    = "LeaderBoardByClassic.leader";
    public static readonly String FILE_LEADERBOARD_TIMEATTACK = "LeaderBoardByTimeAttack.leader";
    public static readonly String FILE_LEADERBOARD_NIGHTMARE  = "LeaderBoardByNightmare.leader";

    public static readonly String FILE_RECORD_CLASSIC           = "RecordByClassic.record";
    public static readonly String FILE_RECORD_TIMEATTACK        = "RecordByTimeAttack.record";
    public static readonly String FILE_RECORD_NIGHTMARE         = "RecordByNightmare.record";

    public static readonly String ANDROID_CALL_GOOGLE_PLUS_SIGN_IN  = "loginGooglePlus";
    public static readonly String ANDROID_CALL_GOOGLE_PLUS_SIGN_OUT = "outGooglePlus";
    public static readonly String ANDROID_CALL_GOOGLE_PLUS_TotalHighScore = "submitGooglePlusTotalHighScore";
    public static readonly String ANDROID_CALL_GOOGLE_PLUS_TotalScore = "submitGooglePlusTotalScore";
    public static readonly String ANDROID_CALL_GOOGLE_PLUS_RANK = "getGooglePlusRank";
    public static readonly String ANDROID_CALL_RATE = "openRate";
    public static readonly String KEY_TOP_SCORE = "key_top_score";

    public static readonly String KEY_TOTAL_TOP_SCORE="key_total_top_score";
    public static readonly String KEY_TOTAL_SCORE = "key_total_score";

    public static readonly String FILE_ENCRYPT_PASSWD = "ENCRYPTION_PASSWORD_PLACEHOLDER";

    public static Int32 BUN_TAG_BASE = 100;

    public static readonly String FILE_LEVEL_DATA       = "level062318100.data";
    /// <summary>
    /// The row and column maxima are separate from the SCREEN_ counts: both sets have 8 columns,
    /// while 50 rows is well above the 9 screen rows.
    /// </summary>
    public static readonly Int32 MAX_ROWS_COUNT         = 50;
    public static readonly Int32 MAX_COLS_COUNT         = 8;
    public static readonly Int32 SCREEN_ROWS_COUNT      = 9;
    public static readonly Int32 SCREEN_COLS_COUNT      = 8;
    public static readonly Single SCREEN_GRID_WIDTH     = 100.0f;
    /// <summary>
    /// Evaluates to 0.390625, which is 50 divided by 128. Both operands are float literals, so the
    /// division is done in floating point; integer division would give 0.
    /// </summary>
    public static readonly Single SCREEN_SCALE          = 50.0f / 128.0f;

    public static readonly Int32 ROCKET_SET_SCORE       = 1000;
    public static readonly Int32 BRID_SET_SCORE         = 2000;

    public static readonly Int32 BUY_STEP_COUNT         = 1; // 购买步数(Buying Stepping Counting)

    public static Int32 CountBunColor                   = 5;
    public static Single TimeByRemoveBun                = 0.05f;    // 移除一个球的效果时间
    public static Single TimeByMoveToPosition           = 0.2f;     // 移动一个球到指定位置所需时间
    public static Single TimeByMoveToScreen             = 1.0f;     // 移动球阵到屏幕上方所需的时间
    public static Single TimeByMoveToScreenPerRow       = 0.1f;     // 移动球阵到屏幕上方一行所需的时间
    public static Single TimeMoveToDelay                = 0.5f;     // 补充一行球后的延迟时间
    public static Single TimePushMove                   = 1.0f;     // Push启用后的可移动时间
    public static Single TimeShowTips                   = 5.0f;     // 显示灯泡的时间
    public static Single TimeShowTipsOfDie              = 1.2f;     // die tip togather with disable btn
    public static Single TimeEffectDestroyDelay         = 1.0f;     // stop and delay 1s
    public static Single TimeHidden                     = 0.6f;     // 隐藏模型素材的时间

    public static string FILE_LEVEL_STAR_DATA_NAME      = "Level_Star_Data_UI_Yse";
    public static string FILE_LEVEL_FIRST_COIN = "File_Level_First_Coin";
}

/// <summary>
/// Bundles a bun's effect, type, action and an integer count. As a struct it is copied on
/// assignment, so changing one field of GridCell.Type means reading it, editing the copy and
/// assigning it back.
/// </summary>
public struct TypeSet
{
    public BunEffect Effect;
    public BunType Set;
    public BunAction Action;
    public Int32 Count;

    /// <summary>
    /// Arguments come in effect, type, action, count order, and the BunType argument lands in the
    /// field named Set.
    /// </summary>
    public TypeSet(BunEffect e, BunType t, BunAction a, Int32 c)
    {
        Action = a;
        Effect = e;
        Set = t;
        Count = c;
    }
}

/// <summary>
/// Tracks one goal for an effect and type, with Total as the required amount and Rest as what
/// remains. The constructor stores both as given, so nothing keeps Rest within 0 and Total.
/// </summary>
public struct TargetValue
{
    public BunEffect Effect;
    public BunType Type;
    public Int32 Total;
    public Int32 Rest;

    public TargetValue(BunEffect e, BunType t, Int32 c, Int32 r)
    {
        Effect = e;
        Type = t;
        Total = c;
        Rest = r;
    }
}

/// <summary>
/// Describes one board layout: column and row counts, grid cell width, bun scale and number of bun
/// types, filled from the constructor's c, r, g, s, t in that order.
/// </summary>
public struct GameSizeItem
{
    public Int32 columns;
    public Int32 rows;
    public Single gridWidth;
    public Single bunScale;
    public Int32 bunTypeCount;

    public GameSizeItem(Int32 c, Int32 r, Single g, Single s, Int32 t)
    {
        columns = c;
        rows = r;
        gridWidth = g;
        bunScale = s;
        bunTypeCount = t;
    }
};

/// <summary>
/// totalScore is an unsigned 64-bit value, so it can never be negative; in an unchecked context,
/// subtracting past zero wraps around to a very large number.
/// </summary>
public struct GameStatus
{
    public Int32 difficulty;        // 难易度
    public Int32 stars;             // 关卡总星数
    public Int32 totalLevel;        // 难易等级的总关数
    public Int32 currentLevel;      // 所选择的关卡级数
    public UInt64 totalScore;       // 总分，包含历次关卡的得分
    public PlayStatus playStatus;   // 游戏状态

    public GameStatus(Int32 d, Int32 s, Int32 tl, Int32 cl, UInt64 ts, PlayStatus ps)
    {
        difficulty = d;
        stars = s;
        totalLevel = tl;
        currentLevel = cl;
        totalScore = ts;
        playStatus = ps;
    }
}
