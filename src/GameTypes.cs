using System;
using System.Collections;

/// <summary>
/// Tile kinds. Those after Brid (Second, Step, Score) are drawn as a coloured bun with an overlay
/// (see SpriteBun.SetBunImage); Color names the colour goals.
/// </summary>
public enum BunEffect
{
    Bun,
    Cage,
    Wood,
    Counter,
    Grass,
    Guid,
    Mud,
    Bug,
    Pet,
    Wall,
    Bomb,
    Cross,
    Colour,
    Push,
    Brid,
    Second,
    Step,
    Score,
    Color
}

/// <summary>
/// The colours are 1..5 (SpriteBun.OnBunReborn casts a random 1..5).
/// </summary>
public enum BunType
{
    Empty,
    Blue,
    Green,
    Orange,
    Purple,
    Red,
    Other
}

public enum BunAction
{
    Move,
    Locked
}

public enum BunStatus
{
    Yes,
    Born,
    Empty,
    Moving,
    Die,
    Dieing,
    Died,
    Fall,
    Falling,
    Falled,
    Left,
    Lefting,
    Lefed,
    Reborn,
    Reborning,
    Reborned,
    Unlock,
    Skin,
    Decrease,
    Bug,
    BugingVertical,
    BugingHorizontal,
    Buged
}

public enum PlayStatus
{
    Start,
    Loading,
    Waiting,
    Play,
    Pause,
    Moving,
    Buying,
    Die,
    Failed,
    Clear,
    Next,
    Retry
}

public enum TargetSet
{
    Move,
    Second
}

public enum ChooseLevel
{
    SubLevel
}

public enum CellGroupType
{
}

public enum ScreenAspectRatio
{
    AR_Unknown,
    AR_3_2_480x320_960x640,
    AR_4_3_640x480_1024x768,
    AR_5_3_800x480,
    AR_5_4_1280x1024,
    AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576,
    AR_16_9_1024x600,
    AR_16_10_1920x1200
}

/// <summary>
/// The goal of a level: Rest is the moves (or seconds) left of Total; List holds its TargetValue
/// items, each counting up from 0 to its Total.
/// </summary>
public struct Target
{
    public TargetSet Set;
    public Int32 Total;
    public Int32 Rest;
    public ArrayList List;
}

/// <summary>
/// A tool the player owns: its PlayerPrefs key and the tile kind it becomes.
/// </summary>
public struct EffectTool
{
    public String toolName;
    public BunEffect Effect;
}
