/*
 * Drives the catch-cup mode through a scripted Session and checks both the ManagerCatchCup
 * singleton and the text that the "show" command prints. Every test opens the mode with Open
 * first. It then either plays timed input through s.Play or calls manager and Cup members
 * directly. Act makes a cup act at a chosen loop point without waiting for it to travel there.
 * Engine.Contact reports a collision between two objects, so catches and drops happen on demand.
 * The helpers read the live singleton, so they only mean something once the mode is open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CatchCupTests
{
    /// <summary>
    /// Reads Instance on every access, so each test sees the manager of its own session.
    /// </summary>
    static ManagerCatchCup World { get { return ManagerCatchCup.Instance; } }
    /// <summary>
    /// Unity's GetComponentsInChildren without arguments skips inactive objects, so only active
    /// cups under _cupBox are counted.
    /// </summary>
    static Cup[] Cups() { return World._cupBox.GetComponentsInChildren<Cup>(); }
    /// <summary>
    /// A ball counts as released once its Rigidbody2D is simulated. Destroyed entries compare equal
    /// to null under Unity's overloaded ==, so they are skipped after a ball is removed at the
    /// bottom.
    /// </summary>
    static int Released() { return World._balls.Count(b => b != null && b.simulated); }

    // The cup arrives at the point before, and so acts for point p.
    static void Act(Cup cup, int p)
    {
        // p must be at least 1 so that p - 1 indexes _loopPoints; for example, Act(cup, 8) puts
        // the cup on _loopPoints[7] with index 7 before CupLoop runs.
        cup._pointIndex = p - 1;
        cup.transform.position = cup._loopPoints[p - 1].position;
        cup.CupLoop();
    }

    static Rigidbody2D Ball(int i) { return World._balls[i]; }

    static void Open(Session s) { s.Play("wait 3|click CatchCup|wait 1.2"); }

    [Fact]
    public void J10_DropValvesCatchScoreDropAndGameOver()
    {
        using (Session s = new Session())
        {
            // The best is set to 1 so that the score of 2 later beats it, which gives BestScore: 2
            // and the NEW RECORD line.
            RecordMgr.Instance.BestScoreCatchCup = 1;
            Open(s);
            Assert.Contains("TotalScore: 0\n  GameLevel: Level 1\n  BestScore: 1\n  BallsLeft: 100\n", s.Play("show"));
            s.Play("wait 0.6");
            // Balls are released over time: after 0.6 s some are simulated but not all 40, and 0.1
            // s later there are more.
            int released = Released();
            Assert.InRange(released, 1, 39);
            s.Play("wait 0.1");
            Assert.True(Released() > released);

            // Holding a press at (320, 500) turns _leftValve to 270 degrees, and releasing brings
            // it back to 0.
            s.Play("press 320 500|wait 0.3");
            Assert.Equal(270, World._leftValve.eulerAngles.z, 0);
            s.Play("release|wait 0.1");
            Assert.Equal(0, World._leftValve.eulerAngles.z, 0);
            // A press at (320, 1100) leaves the valve at 0.
            s.Play("press 320 1100|wait 0.3|release");
            Assert.Equal(0, World._leftValve.eulerAngles.z, 0);

            // The first cup travels the loop; two balls caught on its way to point 7 score there.
            Cup cup = Cups().First();
            // Polls in 0.02 s steps, at most 300 times (6 s of play), until the cup reaches index
            // 7; the assert after the loop fails if it never does.
            for (int i = 0; i < 300 && cup._pointIndex != 7; i++) s.Play("wait 0.02");
            Assert.Equal(7, cup._pointIndex);
            // Both catches happen at point 7, so the cup's next arrival at point 8 scores them as
            // +2.
            Engine.Contact(Ball(0).gameObject, cup.gameObject);
            Engine.Contact(Ball(1).gameObject, cup.gameObject);
            // A caught ball takes the colour of the sprite on the cup's first child.
            Assert.Equal(cup.transform.GetChild(0).GetComponent<SpriteRenderer>().color, Ball(0).GetComponent<SpriteRenderer>().color);
            for (int i = 0; i < 300 && cup._pointIndex != 8; i++) s.Play("wait 0.02");
            string scored = s.Play("show");
            Assert.Contains("Score: +2", scored);
            Assert.Contains("TotalScore: 2\n  GameLevel: Level 1\n  BestScore: 2\n", scored);
            Assert.Equal(2, RecordMgr.Instance.BestScoreCatchCup);

            // A ball reaching the bottom lowers balls left, releases the next, and is gone 2 s later.
            released = Released();
            // A contact with the bottom takes BallsLeft from 100 to 99 and releases exactly one
            // more ball.
            Engine.Contact(Ball(2).gameObject, Session.Find("BottomCheck"));
            Assert.Contains("BallsLeft: 99", s.Play("show"));
            Assert.Equal(released + 1, Released());
            s.Play("wait 2.1");
            // Unity's overloaded == reports the destroyed ball as null.
            Assert.True(World._balls[2] == null);

            // With one ball left, the next bottom contact ends the game, and 1.1 s later the over
            // layer shows the score of 2 as a new record.
            World._numOfBallsLeft = 1;
            Engine.Contact(Ball(3).gameObject, Session.Find("BottomCheck"));
            Assert.StartsWith("[OverLayer]\n  GameMode: CATCHCUP\n  Score: 2\n  Record: NEW RECORD\n", s.Play("wait 1.1|show"));
        }
    }

    [Fact]
    public void EachCupAddsOneOnItsFirstLapUpTo8AndFourCupsSlowTheLoop()
    {
        using (Session s = new Session())
        {
            Open(s);
            s.Play("wait 0.6");
            Cup first = Cups().Single();
            // On a cup's first lap, acting at point 4 adds one cup; acting there again adds none.
            Act(first, 4);
            Assert.Equal(2, Cups().Length);
            Act(first, 4);
            Assert.Equal(2, Cups().Length);
            // The third cup comes from MakeOneCup, and its own first lap adds the fourth; with
            // four cups, _cupLoopSpeed is 0.03.
            World.MakeOneCup();
            s.Play("wait 0.02");
            Act(Cups()[1], 4);
            Assert.Equal(4, Cups().Length);
            Assert.Equal(0.03f, World._cupLoopSpeed);
            // Six more calls would make 10, but the test expects the count to stop at 8.
            for (int i = 0; i < 6; i++) World.MakeOneCup();
            Assert.Equal(8, Cups().Length);
        }
    }

    [Fact]
    public void TheGameLevelNeedsMoreCaughtBallsEachLevelAndSpeedsTheLoop()
    {
        using (Session s = new Session())
        {
            Open(s);
            // 20 caught balls keep level 1; the 21st moves the game to level 2 and raises
            // _cupLoopSpeed to 0.033.
            World.ScoreUp(0, 20);
            Assert.Equal(1, World._gameLevel);
            World.ScoreUp(0, 1);
            Assert.Equal(2, World._gameLevel);
            Assert.Equal(0.033f, World._cupLoopSpeed, 4);
            // 20 then 24 more: level 3 needs 44.
            World.ScoreUp(0, 22);
            Assert.Equal(2, World._gameLevel);
            World.ScoreUp(0, 1);
            Assert.Equal(3, World._gameLevel);
        }
    }

    [Fact]
    public void TheComboShowsAboveTenKeepsItsStateAtTenAndRaisesTheMultiplierFrom20()
    {
        using (Session s = new Session())
        {
            Open(s);
            // Ten catches keep the combo text hidden; the eleventh shows it, still at multiplier
            // 1.
            World.ScoreUp(0, 10);
            Assert.False(World._txCombo.enabled);
            World.ScoreUp(0, 1);
            Assert.True(World._txCombo.enabled);
            Assert.Equal(1, World._multiplier);
            // Nine more, 20 in all, raise the multiplier to 2.
            World.ScoreUp(0, 9);
            Assert.Equal(2, World._multiplier);
            Assert.Equal("x2", World._txComboMultiplier.text);

            // A drop ends the combo, so the next 10 count from zero and the multiplier falls back
            // to 1.
            World.BallDroped(null);
            World.ScoreUp(0, 10);
            Assert.Equal(1, World._multiplier);
            Assert.Equal("x1", World._txComboMultiplier.text);
            // A combo that opens above 20 shows the multiplier it scores with; the next catch raises it.
            World.ScoreUp(0, 30);
            Assert.Equal("x1", World._txComboMultiplier.text);
            World.ScoreUp(0, 1);
            Assert.Equal("x3", World._txComboMultiplier.text);
        }
    }

    [Fact]
    public void ACupScoresItsBallsLevelsUpByChanceAndBreaksWhenEmptyAtLevel1()
    {
        using (Session s = new Session())
        {
            Open(s);
            s.Play("wait 0.6");
            Cup cup = Cups().Single();
            // Acting at point 4 first, as a new cup does on its first lap, lets the later points
            // run in order.
            Act(cup, 4);
            cup._level = 3;
            Act(cup, 7);
            Ball(0).GetComponent<ballCatchCup>().Level = 2;
            Engine.Contact(Ball(0).gameObject, cup.gameObject);
            Engine.Contact(Ball(1).gameObject, cup.gameObject);
            Act(cup, 8);
            // Levels 2 and 1 at cup level 3: 6 + 3; the balls take the cup's level.
            Assert.Equal("+9", cup._scoreText.text);
            Assert.Equal(3, Ball(1).GetComponent<ballCatchCup>().Level);
            // Each of the two catches adds 1 to _cupExp.
            Assert.Equal(2, cup._cupExp);
            s.Play("wait 0.6");
            // Balls that have been scored stay held, not simulated, until the pour.
            Assert.False(Ball(0).simulated);
            // Pouring at point 15 lets them fall again.
            Act(cup, 15);
            s.Play("wait 0.6");
            Assert.True(Ball(0).simulated);
            // The poured cup's child turns both catch colliders back on.
            cup.GetComponentInChildren<CupChild>().RecoverCollider();
            Assert.True(cup.GetComponent<PolygonCollider2D>().enabled);

            // Enough experience for the next level: one level, two, or back to the level's start.
            cup._level = 1;
            cup._cupExp = 15;
            // Twenty runs cover the random outcome. Each run restarts from level 1 with 15
            // experience, and every outcome leaves _cupExp at 15 × (level − 1): 0, 15 or 30.
            for (int i = 0; i < 20; i++)
            {
                cup._level = 1;
                cup._cupExp = 15;
                Act(cup, 2);
                Assert.Contains(cup._level, new[] { 1, 2, 3 });
                Assert.Equal(15 * (cup._level - 1), cup._cupExp);
            }
            // At level 15 even 500 experience keeps the level.
            cup._level = 15;
            cup._cupExp = 500;
            Act(cup, 2);
            Assert.Equal(15, cup._level);

            // Empty at point 8: back to level 1, and at level 1 it breaks, the last cup ending the game.
            s.Play("wait 0.6");
            // Removing the other cups and every ball in this one leaves it empty and the last cup,
            // so its break ends the game.
            foreach (Cup other in Cups().Where(c => c != cup)) Object.DestroyImmediate(other.gameObject);
            foreach (ballCatchCup b in cup.GetComponentsInChildren<ballCatchCup>()) Object.DestroyImmediate(b.gameObject);
            Act(cup, 8);
            Assert.Equal(1, cup._level);
            // The second empty arrival, now at level 1, breaks the cup: within 1.1 s it is
            // destroyed and a CupEffect clone appears.
            Act(cup, 8);
            s.Play("wait 1.1");
            Assert.True(cup == null);
            Assert.NotNull(GameObject.Find("CupEffect(Clone)"));
            Assert.StartsWith("[OverLayer]", s.Play("wait 0.6|show"));
        }
    }
}
