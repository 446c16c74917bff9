/*
 * Wraps PlayerPrefs. Named properties and slot methods map to fixed string keys and go through
 * ReadIntConfig, WriteIntConfig or the private float pair, while the RBG ball slots are stored
 * directly as comma-joined text. A mode counts as continuable while its marker key exists, and
 * ClearAllData removes those keys along with the block and ball slots. Nothing here calls
 * PlayerPrefs.Save.
 */
using System.Globalization;
using UnityEngine;
using XFramework;

/// <summary>
/// Saved data in one PlayerPrefs store: the config values, the best scores, and each mode's saved game.
/// Every value is kept as a string, so what WriteConfig or WriteIntConfig writes ReadIntConfig reads.
/// </summary>
public class RecordMgr : XSingleton<RecordMgr>
{
    // The board is 7 columns; a block's slot is its row age, 0 for the newest row.
    const int Columns = 7;
    /// <summary>
    /// ClearAllData clears block slots over both ranges, 7 x 9 = 63 keys for each name prefix.
    /// </summary>
    const int Rows = 9;

    private RecordMgr()
    {
    }

    #region Config
    /// <summary>
    /// A missing key, or text that is not a whole number such as "abc" or "1.5", returns
    /// defaultValue instead of throwing.
    /// </summary>
    public int ReadIntConfig(string key, int defaultValue)
    {
        int value;
        return int.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
    }

    public void WriteConfig(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public void WriteIntConfig(string key, int value)
    {
        WriteConfig(key, value.ToString());
    }

    /// <summary>
    /// Missing or unparsable values read as 0. Parsing uses the invariant culture, so a value
    /// written under one device culture reads back under another.
    /// </summary>
    float ReadFloatConfig(string key)
    {
        float value;
        return float.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    void WriteFloatConfig(string key, float value)
    {
        // "R" with the invariant culture writes text that parses back to the same float, always
        // with a point as the separator; 1.5f becomes "1.5".
        WriteConfig(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
    #endregion

    #region Best scores
    public int BestScore
    {
        get { return ReadIntConfig("score", 0); }
        set { WriteIntConfig("score", value); }
    }

    public int BestScoreAdvanced
    {
        get { return ReadIntConfig("scoreAdvanced", 0); }
        set { WriteIntConfig("scoreAdvanced", value); }
    }

    public int BestScoreRBG
    {
        get { return ReadIntConfig("bestScoreRBG", 0); }
        set { WriteIntConfig("bestScoreRBG", value); }
    }

    public int BestScoreCatchCup
    {
        get { return ReadIntConfig("bestScoreCatchCup", 0); }
        set { WriteIntConfig("bestScoreCatchCup", value); }
    }

    /// <summary>
    /// Finished games.
    /// </summary>
    public int PlayTimeTrack
    {
        get { return ReadIntConfig("playTimeTrack", 0); }
        set { WriteIntConfig("playTimeTrack", value); }
    }
    #endregion

    #region Saved games
    /// <summary>
    /// A mode's save holds a game from its first save until ClearAllData.
    /// </summary>
    public bool IsGameContinue { get { return PlayerPrefs.HasKey("autoSaveScore"); } }
    /// <summary>
    /// Each check only asks whether the key exists, so the first write of AutoSaveScoreAdvanced or
    /// RBGBallCount marks a game to continue, even when the written value is 0.
    /// </summary>
    public bool IsGameContinueAdvanced { get { return PlayerPrefs.HasKey("autoSaveScoreAdvanced"); } }
    public bool IsGameContinueRBG { get { return PlayerPrefs.HasKey("rbgBallCount"); } }

    public int AutoSaveScore
    {
        get { return ReadIntConfig("autoSaveScore", 0); }
        set { WriteIntConfig("autoSaveScore", value); }
    }

    public int AutoSaveBall
    {
        get { return ReadIntConfig("autoSaveBall", 0); }
        set { WriteIntConfig("autoSaveBall", value); }
    }

    public float AutoSaveBallPosX
    {
        get { return ReadFloatConfig("autoSaveBallPosX"); }
        set { WriteFloatConfig("autoSaveBallPosX", value); }
    }

    public int AutoSaveScoreAdvanced
    {
        get { return ReadIntConfig("autoSaveScoreAdvanced", 0); }
        set { WriteIntConfig("autoSaveScoreAdvanced", value); }
    }

    public int AutoSaveBallAdvanced
    {
        get { return ReadIntConfig("autoSaveBallAdvanced", 0); }
        set { WriteIntConfig("autoSaveBallAdvanced", value); }
    }

    public float AutoSaveBallPosXAdvanced
    {
        get { return ReadFloatConfig("autoSaveBallPosXAdvanced"); }
        set { WriteFloatConfig("autoSaveBallPosXAdvanced", value); }
    }

    public int AutosaveScoreRBG
    {
        get { return ReadIntConfig("autoSaveScoreRBG", 0); }
        set { WriteIntConfig("autoSaveScoreRBG", value); }
    }

    public int RBGBallCount
    {
        get { return ReadIntConfig("rbgBallCount", 0); }
        set { WriteIntConfig("rbgBallCount", value); }
    }

    // A block's number (0 for an empty slot, -1 for a pickup block), by column and row age.
    static string Slot(string name, int row, int layer)
    {
        // The two numbers are joined with an underscore, so column 1 and age 12 give asNumber1_12
        // while column 11 and age 2 give asNumber11_2, two distinct keys.
        return name + row + "_" + layer;
    }

    public int GetASNumber(int row, int layer) { return ReadIntConfig(Slot("asNumber", row, layer), 0); }
    public void SetASNumber(int row, int layer, int number) { WriteIntConfig(Slot("asNumber", row, layer), number); }
    public int GetASNumberAdvanced(int row, int layer) { return ReadIntConfig(Slot("asNumberAdvanced", row, layer), 0); }
    public void SetASNumberAdvanced(int row, int layer, int number) { WriteIntConfig(Slot("asNumberAdvanced", row, layer), number); }
    public int GetASShapeCode(int row, int layer) { return ReadIntConfig(Slot("asShape", row, layer), 0); }
    public void SetShapeCode(int row, int layer, int shapeCode) { WriteIntConfig(Slot("asShape", row, layer), shapeCode); }
    public int GetASRotation(int row, int layer) { return ReadIntConfig(Slot("asRotation", row, layer), 0); }
    public void SetASRotation(int row, int layer, int rotationPara) { WriteIntConfig(Slot("asRotation", row, layer), rotationPara); }

    /// <summary>
    /// One RBG ball: x, y, radius and number.
    /// </summary>
    public static void SetBallInfo(int index, float[] values)
    {
        // Each value is written round-trip and invariant, so a ball saved as {12.5, 300, 20, 4} is
        // stored as "12.5,300,20,4".
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString("rbgBall" + index, string.Join(",", parts));
    }

    public static float[] GetBallInfo(int index)
    {
        // A ball that was never saved reads as four zeros. A stored part that is not a number
        // makes float.Parse throw a FormatException, and the array holds as many values as there
        // are stored parts.
        string[] parts = PlayerPrefs.GetString("rbgBall" + index, "0,0,0,0").Split(',');
        float[] values = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return values;
    }

    /// <summary>
    /// Clears every mode's saved game; best scores and config stay.
    /// </summary>
    public void ClearAllData()
    {
        // These are the plain keys of the Classic and Advanced saves plus the RBG score;
        // IsGameContinue and IsGameContinueAdvanced turn false once their score keys go.
        string[] keys = { "autoSaveScore", "autoSaveBall", "autoSaveBallPosX", "autoSaveScoreAdvanced", "autoSaveBallAdvanced", "autoSaveBallPosXAdvanced", "autoSaveScoreRBG" };
        foreach (string key in keys)
        {
            PlayerPrefs.DeleteKey(key);
        }
        // Slots are deleted for all 7 columns and 9 row ages under the four block prefixes, 252
        // keys in all, whether or not they were ever written.
        for (int row = 0; row < Columns; row++)
        {
            for (int layer = 0; layer < Rows; layer++)
            {
                PlayerPrefs.DeleteKey(Slot("asNumber", row, layer));
                PlayerPrefs.DeleteKey(Slot("asNumberAdvanced", row, layer));
                PlayerPrefs.DeleteKey(Slot("asShape", row, layer));
                PlayerPrefs.DeleteKey(Slot("asRotation", row, layer));
            }
        }
        // The ball slots are cleared while RBGBallCount can still be read. If rbgBallCount were
        // deleted first, the count would read 0 and every rbgBall key would be left behind.
        for (int i = 0; i < RBGBallCount; i++)
        {
            PlayerPrefs.DeleteKey("rbgBall" + i);
        }
        // Removing this key last is what makes IsGameContinueRBG false.
        PlayerPrefs.DeleteKey("rbgBallCount");
    }
    #endregion
}
