/*
 * Drives the game through the Session host's text commands and checks what "show" prints. The
 * checks cover the splash giving way to the mode picker, the picker's best scores, each picker
 * button opening its game and coming back, and the picker's animator replaying its entry. Every
 * test starts from a fresh Session, so records set in one test don't carry into the next.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void J1_TheSplashShowsThenTheGameSceneOpensTheModePicker()
    {
        using (Session s = new Session())
        {
            // At 2.4 seconds only the splash is listed. Another 0.2 seconds opens the picker, and
            // by then the manager's splash reference is cleared.
            Assert.Equal("[SplashLayer]\n", s.Play("wait 2.4|show"));
            string shown = s.Play("wait 0.2|show");
            Assert.StartsWith("[ModeLayer]", shown);
            Assert.Null(LayerMgr.Instance._splashLayer);
        }
    }

    [Fact]
    public void J2_ThePickerShowsTheBestsAndEachButtonOpensItsGame()
    {
        using (Session s = new Session())
        {
            // Bests are written to the record manager before the picker opens so its text picks
            // them up. Modes with no stored best print "--".
            RecordMgr.Instance.BestScore = 7;
            RecordMgr.Instance.BestScoreCatchCup = 30;
            string picker = s.Play("wait 3|show");
            Assert.Contains("BestClassic: 7\n  BestAdvanced: --\n  BestRBG: --\n  Best1010: --\n  BestCatchCup: 30\n", picker);
            Assert.Contains("buttons: Classic, Advanced, RBG, 1010, CatchCup, Back", picker);

            // Each later game is left the same way: Escape, then after 0.8 s the Menu button, then
            // 1.2 s for the picker to come back, as the next assertion checks.
            Assert.Contains("GameMode: CLASSIC", s.Play("click Classic|wait 1.2|show"));
            Assert.StartsWith("[ModeLayer]", s.Play("key Escape|wait 0.8|click Menu|wait 1.2|show"));
            Assert.Contains("GameMode: ADVANCED", s.Play("click Advanced|wait 1.2|show"));
            s.Play("key Escape|wait 0.8|click Menu|wait 1.2");
            Assert.StartsWith("[GameRBGLayer]", s.Play("click RBG|wait 1.2|show"));
            s.Play("key Escape|wait 0.8|click Menu|wait 1.2");
            Assert.StartsWith("[CatchCupLayer]", s.Play("click CatchCup|wait 1.2|show"));
            s.Play("key Escape|wait 0.8|click Menu|wait 1.2");
            // The 1010 game is left differently: its TimeOutBtn, then the resource button under
            // btnMenu, then 1.6 s.
            Assert.StartsWith("[MainGameUI(Clone)]", s.Play("click 1010|wait 1.2|show"));
            s.Play("click TimeOutBtn|wait 0.1|click btnMenu/btnResource|wait 1.6");

            // Back, or Escape, closes the picker and opens it again: its animator runs the entry once more.
            UnityEngine.Animator animator = Session.Find<UnityEngine.Animator>("ModeLayer");
            s.Play("click Back|wait 0.6");
            // 0.6 s after closing, the animator is still running. By 1.1 s it has switched itself
            // off, so this proves Escape turns it back on.
            Assert.True(animator.enabled);
            s.Play("wait 0.5");
            Assert.False(animator.enabled);
            s.Play("key Escape|wait 0.6");
            Assert.True(animator.enabled);
            Assert.StartsWith("[ModeLayer]", s.Play("wait 0.5|show"));
        }
    }
}
