/*
 * Keeps one lazily created shared instance that stores an ads flag through PlayerPrefsHelper, and
 * picks one of three fixed item-name pools by score using a weighted random roll, where higher
 * scores shift weight toward the later pools.
 */
using UnityEngine;

public class GameData
{
    private static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if (null == _instance)
                _instance = new GameData();
            return _instance;
        }
    }

    #region UserState
    /// <summary>
    /// Each get and set goes straight through PlayerPrefsHelper under one key, so a value that was
    /// never saved reads as 0.
    /// </summary>
    public int showAds
    {
        get
        {
            return PlayerPrefsHelper.GetIntData("ShowAds", 0);
        }
        set
        {
            PlayerPrefsHelper.SaveIntData("ShowAds", value);
        }
    }
    #endregion

    #region Difficulty
    public static string[] Level1 = { "Item1_0", "Item2_0", "Item2_1", "Item3_0", "Item3_1", "Item3_2", "Item3_3", "Item3_4", "Item3_5", "Item4_0", "Item4_1", "Item4_2", "Item4_3" };
    public static string[] Level2 = { "Item5_0", "Item5_1", "Item5_2", "Item5_3", "Item5_4", "Item5_5" };
    public static string[] Level3 = { "Item5_6", "Item5_7", "Item9_0" };

    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99. For a score of 100 or less, Level1 takes 71 of 100
    /// rolls, Level2 takes 25 and Level3 takes 4. Up to 300 the split is 66/25/9, and above 300 it
    /// is 61/25/14. The shared static arrays are returned as they are, so callers must not modify
    /// them.
    /// </summary>
    public static string[] GetDifficultyByScore(int score)
    {
        int rad = Random.Range(0, 100);
        if (score <= 100)
        {
            if (rad <= 70)
            {
                return Level1;
            }
            else if (rad <= 95)
            {
                return Level2;
            }
            else
            {
                return Level3;
            }
        }
        else if (score <= 300)
        {
            if (rad <= 65)
            {
                return Level1;
            }
            else if (rad <= 90)
            {
                return Level2;
            }
            else
            {
                return Level3;
            }
        }
        else
        {
            if (rad <= 60)
            {
                return Level1;
            }
            else if (rad <= 85)
            {
                return Level2;
            }
            else
            {
                return Level3;
            }
        }
    }
    #endregion
}
