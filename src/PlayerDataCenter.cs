/*
 * Static accessors over PlayerPrefs for saved progress: reward count, three upgrade levels, their
 * decay values, the best score and a music flag. Each getter reads and each setter writes its key
 * directly, without caching, so a value set here is what the next get returns anywhere. A key that
 * was never set reads as 0. The three decay getters also clamp a stored negative value to 0,
 * writing the 0 back before returning it.
 */
using UnityEngine;

public class PlayerDataCenter
{
    // 奖励数量
    public static int RewardNum
    {
        get
        {
            return PlayerPrefs.GetInt("RewardNum");
        }
        set
        {
            PlayerPrefs.SetInt("RewardNum", value);
        }
    }

    // 性能等级
    public static int PerformanceLevel
    {
        get
        {
            // PlayerController reads this every frame for its speed cap and distance score, and
            // level 3 or more unlocks QTE fights.
            return PlayerPrefs.GetInt("PerformanceLevel");
        }
        set
        {
            PlayerPrefs.SetInt("PerformanceLevel", value);
        }
    }

    // 灵敏等级
    public static int DexterityLevel
    {
        get
        {
            return PlayerPrefs.GetInt("DexterityLevel");
        }
        set
        {
            PlayerPrefs.SetInt("DexterityLevel", value);
        }
    }

    // 智慧等级
    public static int WisdomLevel
    {
        get
        {
            return PlayerPrefs.GetInt("WisdomLevel");
        }
        set
        {
            PlayerPrefs.SetInt("WisdomLevel", value);
        }
    }

    // 性能衰减值
    public static int PerformanceDecay
    {
        get
        {
            // Example: a stored -2 is rewritten as 0 and 0 is returned. The setter itself still
            // accepts negative values.
            if (PlayerPrefs.GetInt("PerformanceDecay") < 0)
                PlayerPrefs.SetInt("PerformanceDecay", 0);
            return PlayerPrefs.GetInt("PerformanceDecay");
        }
        set
        {
            PlayerPrefs.SetInt("PerformanceDecay", value);
        }
    }

    // 灵敏衰减值
    public static int DexterityDecay
    {
        get
        {
            if (PlayerPrefs.GetInt("DexterityDecay") < 0)
                PlayerPrefs.SetInt("DexterityDecay", 0);
            return PlayerPrefs.GetInt("DexterityDecay");
        }
        set
        {
            PlayerPrefs.SetInt("DexterityDecay", value);
        }
    }

    // 智慧衰减
    public static int WisdomDecay
    {
        get
        {
            if (PlayerPrefs.GetInt("WisdomDecay") < 0)
                PlayerPrefs.SetInt("WisdomDecay", 0);
            return PlayerPrefs.GetInt("WisdomDecay");
        }
        set
        {
            PlayerPrefs.SetInt("WisdomDecay", value);
        }
    }

    // 最高分数
    public static int TheHighestScore
    {
        get
        {
            return PlayerPrefs.GetInt("TheHighestScore");
        }
        set
        {
            PlayerPrefs.SetInt("TheHighestScore", value);
        }
    }

    // 音乐是否播放
    public static int MusicActiveMark
    {
        get
        {
            // The key is MusicActive, which differs from the property name.
            return PlayerPrefs.GetInt("MusicActive");
        }

        set
        {
            PlayerPrefs.SetInt("MusicActive", value);
        }
    }
}
