/*
 * Checks RecordMgr's stored values inside a Session built with false. The first test writes
 * through named properties and reads them back by raw config keys, which shows which key each
 * property uses. The second saves games in progress for several modes, saves and resets from the
 * session's prefs path, and reads them back. It then calls ClearAllData and checks what is cleared
 * and what is kept.
 */
using UnityEngine;
using Xunit;

public class RecordTests
{
    static RecordMgr Record { get { return RecordMgr.Instance; } }

    [Fact]
    public void ConfigAndBestScoresShareOneStoreUnderTheKeysTheirReadersUse()
    {
        using (new Session(false))
        {
            // "effect" gives its default of 1 while unset and 0 after the string "0" is written,
            // so string writes and int reads share one store.
            Assert.Equal(1, Record.ReadIntConfig("effect", 1));
            Record.WriteConfig("effect", "0");
            Record.BestScore = 12;
            Record.BestScoreAdvanced = 13;
            Record.BestScoreRBG = 14;
            Record.WriteIntConfig("totalScore1010", 15);

            Assert.Equal(0, Record.ReadIntConfig("effect", 1));
            Assert.Equal(12, Record.ReadIntConfig("score", 0));
            Assert.Equal(13, Record.ReadIntConfig("scoreAdvanced", 0));
            Assert.Equal(14, Record.ReadIntConfig("bestScoreRBG", 0));
            Assert.Equal(15, Record.ReadIntConfig("totalScore1010", 0));
        }
    }

    [Fact]
    public void SavesHoldAGameUntilClearedAndOutlastARestart()
    {
        using (Session session = new Session(false))
        {
            Assert.False(Record.IsGameContinue);
            Record.AutoSaveScore = 4;
            Record.AutoSaveBallPosX = -12.5f;
            Record.SetASNumber(6, 8, 7);
            Record.SetASNumberAdvanced(0, 1, -1);
            Record.SetShapeCode(0, 1, 3);
            Record.SetASRotation(0, 1, 2);
            Record.RBGBallCount = 1;
            RecordMgr.SetBallInfo(0, new[] { 1.5f, 2, 3, 4 });
            Record.BestScoreCatchCup = 9;
            Record.PlayTimeTrack++;
            PlayerPrefs.Save();
            Engine.Reset(session.PrefsPath);

            // Classic and RBG count as continuable after the reset. Advanced does not, even though
            // one of its cells was set to −1.
            Assert.True(Record.IsGameContinue);
            Assert.False(Record.IsGameContinueAdvanced);
            Assert.True(Record.IsGameContinueRBG);
            Assert.Equal(-12.5f, Record.AutoSaveBallPosX);
            Assert.Equal(7, Record.GetASNumber(6, 8));
            Assert.Equal(-1, Record.GetASNumberAdvanced(0, 1));
            Assert.Equal(3, Record.GetASShapeCode(0, 1));
            Assert.Equal(2, Record.GetASRotation(0, 1));
            // The float array comes back exactly, including the fractional 1.5.
            Assert.Equal(new[] { 1.5f, 2, 3, 4 }, RecordMgr.GetBallInfo(0));

            // ClearAllData drops the saved games and their cells but keeps BestScoreCatchCup and
            // PlayTimeTrack. PlayTimeTrack reads 1 after the single ++ above.
            Record.ClearAllData();
            Assert.False(Record.IsGameContinue);
            Assert.False(Record.IsGameContinueRBG);
            Assert.Equal(0, Record.AutoSaveScore);
            Assert.Equal(0, Record.GetASNumber(6, 8));
            Assert.Equal(0, Record.GetASShapeCode(0, 1));
            Assert.Equal(9, Record.BestScoreCatchCup);
            Assert.Equal(1, Record.PlayTimeTrack);
        }
    }
}
