/*
 * Checks the preferences helper, the ads flag on GameData and the difficulty draw, each inside a
 * Session built with false. The first test writes one value of each kind and calls
 * PlayerPrefs.Save and Engine.Reset on the session's prefs path before reading, so every value is
 * read back after a reset rather than straight after it was written. The difficulty test draws
 * thousands of times and compares each set's share with expected percentages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// Holds a string, an int, a list of floats and a Vector2, so a single object round trip checks
    /// each kind of field.
    /// </summary>
    [Serializable]
    public class Profile
    {
        public string Name;
        public int Level;
        public List<float> Times;
        public Vector2 Spot;
    }

    [Fact]
    public void J19_PlayerPrefsHelperKeepsEachKindOfValueAndIgnoresEmptyKeys()
    {
        using (Session s = new Session(false))
        {
            PlayerPrefsHelper.SaveBoolData("sound", true);
            PlayerPrefsHelper.SaveIntData("coins", 42);
            PlayerPrefsHelper.SaveStringData("name", "ann");
            PlayerPrefsHelper.SaveObjectData("profile", new Profile { Name = "ann", Level = 3, Times = new List<float> { 1.5f, 2 }, Spot = new Vector2(1, -2) });
            PlayerPrefsHelper.SaveListData("scores", new List<int> { 3, 1, 2 });
            PlayerPrefsHelper.SaveDicData("items", new Dictionary<string, int> { { "gem", 2 }, { "key", 1 } });
            // An empty key and a null key are passed on purpose; HasKey("") below shows the empty
            // one was not stored.
            PlayerPrefsHelper.SaveIntData("", 7);
            PlayerPrefsHelper.SaveStringData(null, "x");
            PlayerPrefs.Save();
            Engine.Reset(s.PrefsPath);

            Assert.True(PlayerPrefsHelper.GetBoolData("sound"));
            Assert.Equal(42, PlayerPrefsHelper.GetIntData("coins"));
            Assert.Equal("ann", PlayerPrefsHelper.GetStringData("name"));
            Profile p = PlayerPrefsHelper.GetObjectData<Profile>("profile");
            Assert.Equal("ann", p.Name);
            Assert.Equal(3, p.Level);
            Assert.Equal(new List<float> { 1.5f, 2 }, p.Times);
            Assert.Equal(new Vector2(1, -2), p.Spot);
            Assert.Equal(new List<int> { 3, 1, 2 }, PlayerPrefsHelper.GetListData<int>("scores"));
            Assert.Equal(new Dictionary<string, int> { { "gem", 2 }, { "key", 1 } }, PlayerPrefsHelper.GetDicData<string, int>("items"));
            Assert.False(PlayerPrefs.HasKey(""));

            // Never saved: the default given, or an empty list or dictionary.
            Assert.Equal(9, PlayerPrefsHelper.GetIntData("", 9));
            Assert.Equal(5, PlayerPrefsHelper.GetIntData("none", 5));
            Assert.Equal("d", PlayerPrefsHelper.GetStringData("none", "d"));
            Assert.False(PlayerPrefsHelper.GetBoolData("none"));
            Assert.Null(PlayerPrefsHelper.GetObjectData<Profile>("none"));
            Assert.Empty(PlayerPrefsHelper.GetListData<int>("none"));
            Assert.Empty(PlayerPrefsHelper.GetDicData<string, int>("none"));
            // Only 1 reads as true.
            PlayerPrefsHelper.SaveIntData("sound", 2);
            // The bool was saved under "sound" and then overwritten with the int 2, and the bool
            // read now gives false, so both reads use the same key and 2 does not count as true.
            Assert.False(PlayerPrefsHelper.GetBoolData("sound"));
        }
    }

    [Fact]
    public void J19_ShowAdsIsZeroUntilSet()
    {
        using (new Session(false))
        {
            // The setter also writes the "ShowAds" preference, as the last assert reads it
            // straight from PlayerPrefs.
            Assert.Equal(0, GameData.Instance.showAds);
            GameData.Instance.showAds = 2;
            Assert.Equal(2, GameData.Instance.showAds);
            Assert.Equal(2, PlayerPrefs.GetInt("ShowAds"));
        }
    }

    /// <summary>
    /// Each row gives a score and the expected percentages for Level1 and Level2, and Level3 takes
    /// the rest. Scores 300 and 301 sit on either side of a change, where Level1 drops from 66 to
    /// 61.
    /// </summary>
    [Theory]
    [InlineData(100, 71, 25)]
    [InlineData(300, 66, 25)]
    [InlineData(301, 61, 25)]
    public void GetDifficultyByScoreDrawsTheSetsInTheirShares(int score, int level1, int level2)
    {
        using (new Session(false))
        {
            // With 20000 draws, one percentage point is about three standard deviations of
            // sampling noise for shares near 25 or 70 percent.
            const int draws = 20000;
            string[][] sets = Enumerable.Range(0, draws).Select(i => GameData.GetDifficultyByScore(score)).ToArray();
            // == on string[] compares references, so each count finds which of the three stored
            // arrays the draw returned.
            Assert.InRange(100.0 * sets.Count(d => d == GameData.Level1) / draws, level1 - 1, level1 + 1);
            Assert.InRange(100.0 * sets.Count(d => d == GameData.Level2) / draws, level2 - 1, level2 + 1);
            // Level3's window is 100 − level1 − level2 ± 1; for score 100 that is 3 to 5.
            Assert.InRange(100.0 * sets.Count(d => d == GameData.Level3) / draws, 99 - level1 - level2, 101 - level1 - level2);
        }
    }
}
