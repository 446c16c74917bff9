/*
 * Exercises the Classic and Advanced ball modes through a scripted Session: aiming and firing
 * volleys, breaking blocks, landing balls to bring in a new row, switching speed, saving and
 * restoring games, and the block palette. Balls are reached through BallMgr.Instance._ballsMgr and
 * blocks through _blocksMgr, so the helpers work only once a mode is open. Fire presses at (320,
 * 700), holds, releases and waits. Flying picks the moving balls on the ball layer, and Land
 * reports a contact with DownCheck. After a landing, a wait of about 0.7 s lets the new row come
 * in and the score rise before a test reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClassicTests
{
    /// <summary>
    /// Both read the live BallMgr, so each access follows the current game.
    /// </summary>
    static Balls BallsMgr { get { return BallMgr.Instance._ballsMgr; } }
    static Blocks BlocksMgr { get { return BallMgr.Instance._blocksMgr; } }

    /// <summary>
    /// mode is the label of the mode button to click, such as Classic or Advanced.
    /// </summary>
    static void Open(Session s, string mode) { s.Play("wait 3|click " + mode + "|wait 1.8"); }

    // Aims straight up from the balls, releases, and lets the volley go.
    static void Fire(Session s, float seconds = 0.1f) { s.Play("press 320 700|wait 0.3|release|wait " + seconds); }

    /// <summary>
    /// A ball counts as flying only while it is on the ball layer and its velocity is not zero, so
    /// balls at rest are left out.
    /// </summary>
    static Ball[] Flying() { return BallsMgr.GetComponentsInChildren<Ball>().Where(b => b.gameObject.layer == XFramework.ResMgr.LayerBall && b.GetComponent<Rigidbody2D>().velocity != Vector2.zero).ToArray(); }

    /// <summary>
    /// A contact with DownCheck is how these tests end a ball's flight.
    /// </summary>
    static void Land(Ball ball) { Engine.Contact(ball.gameObject, Session.Find("DownCheck")); }

    [Fact]
    public void J4_ClassicAimFireBreakLandNewRowAndGameOver()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            string game = s.Play("show");
            // A new Classic game starts with a score of 1 and a best of 1.
            Assert.Contains("GameMode: CLASSIC\n  Score: 1\n  Best: 1\n", game);
            Assert.NotEmpty(BlocksMgr.GetComponentsInChildren<Square>());

            // While the press is held, aim dots appear under Dots.
            s.Play("press 320 700|wait 0.3");
            Assert.NotEmpty(Session.Find("Dots").transform.GetComponentsInChildren<Image>());
            s.Play("release|wait 0.1");
            // Aiming straight up fires a single ball with velocity (0, 1500).
            Ball ball = Flying().Single();
            Assert.Equal(0, ball.GetComponent<Rigidbody2D>().velocity.x, 2);
            Assert.Equal(1500, ball.GetComponent<Rigidbody2D>().velocity.y, 2);

            // The block labelled "1" breaks on one hit and leaves a BlockEffect clone, which is
            // gone within 1.1 s.
            Square block = BlocksMgr.GetComponentsInChildren<Square>().First(b => b._text.text == "1");
            Engine.Contact(ball.gameObject, block.gameObject);
            Assert.True(block == null);
            Assert.NotNull(GameObject.Find("BlockEffect(Clone)"));
            s.Play("wait 1.1");
            Assert.Null(GameObject.Find("BlockEffect(Clone)"));

            // Landing the only ball ends the volley: the score and the best both reach 2, and the
            // new row holds one BlockAddBall pickup.
            Land(ball);
            s.Play("wait 0.7");
            Assert.Equal(2, BallMgr.Instance._currentScore);
            Assert.Equal(2, RecordMgr.Instance.BestScore);
            Assert.Single(BlocksMgr.GetComponentsInChildren<BlockAddBall>());
            Assert.Contains("Score: 2\n  Best: 2\n", s.Play("show"));

            // A block lingering in the warning zone lights the line; one on the fail line ends the game.
            Square low = BlocksMgr.GetComponentsInChildren<Square>()[0];
            Engine.Contact(low.gameObject, Session.Find("WarningZone"));
            s.Play("wait 0.1");
            // The warning shows as the integer parameter "warning" on the _lineDown animator.
            Assert.Equal(1, BlocksMgr._lineDown.GetInteger("warning"));
            Engine.Contact(low.gameObject, Session.Find("FailLine"));
            string over = s.Play("wait 1.1|show");
            Assert.StartsWith("[OverLayer]\n  GameMode: CLASSIC\n  Score: 2\n", over);
            Assert.Contains("gameOver, cheer", over);
        }
    }

    [Fact]
    public void AimRefusesTouchesAboveThePlayAreaAndNearFlatAngles()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            // A press at height 1050 is above the play area, and one at (630, 212) aims at a
            // near-flat angle; neither fires a ball or shows ArrowNormal.
            s.Play("press 320 1050|wait 0.3|release|wait 0.1");
            s.Play("press 630 212|wait 0.3|release|wait 0.1");
            Assert.Empty(Flying());
            Assert.False(Session.Find("Arrow").transform.Find("ArrowNormal").gameObject.activeSelf);
            // A few frames at a flat angle, then back: the dots still stop at 20.
            s.Play("press 320 700|wait 0.2|move 630 212|wait 0.05|move 320 700|wait 0.6");
            Assert.Equal(20, Session.Find("Dots").transform.childCount);
            // Moving the aim left to x 100 before the release fires the ball with a negative x
            // velocity.
            s.Play("move 100 500|wait 0.1|release|wait 0.1");
            Assert.True(Flying().Single().GetComponent<Rigidbody2D>().velocity.x < 0);
        }
    }

    [Fact]
    public void APickupAddsABallAndTheVolleyFiresEachBall013ApartWhileTheCountFollows()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            // The first volley only brings in a row with a pickup, which the second volley hits.
            Fire(s);
            Land(Flying().Single());
            s.Play("wait 0.7");
            Fire(s);
            Ball fired = Flying().Single();
            // Hitting the pickup adds a second ball that falls at a y velocity of -1500.
            Engine.Contact(fired.gameObject, BlocksMgr.GetComponentsInChildren<BlockAddBall>().Single().gameObject);
            Ball added = BallsMgr.GetComponentsInChildren<Ball>().Single(b => b != fired);
            Assert.Equal(-1500, added.GetComponent<Rigidbody2D>().velocity.y);
            // The put command places Ball(Clone)#2 at (100, 300) before both balls land, with the
            // added ball landing first.
            s.Play("put Ball(Clone)#2 100 300");
            Land(added);
            Land(fired);
            s.Play("wait 0.5");
            Assert.Equal(2, BallsMgr.BallsCount);
            // Both wait where the first landed.
            Assert.All(BallsMgr.GetComponentsInChildren<Ball>(), b => Assert.Equal(-220, b.GetComponent<RectTransform>().anchoredPosition.x, 1));

            // With two balls, the first is fired at once, and the counter reads x1 for the one
            // still waiting.
            s.Play("press 320 700|wait 0.3|release|wait 0.02");
            Assert.Single(Flying());
            Assert.Equal("x1", BallMgr.UI._txBalls.text);
            // 0.12 s after the release only one ball is out, and by 0.17 s both are, which fits a
            // 0.13 s gap; the counter then goes empty.
            s.Play("wait 0.1");
            Assert.Single(Flying());
            s.Play("wait 0.05");
            Assert.Equal(2, Flying().Length);
            Assert.Equal("", BallMgr.UI._txBalls.text);
        }
    }

    [Fact]
    public void J5_SpeedSwitchShowsAfter13SecondsTogglesAndResetsOnTheNextRow()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            // After 12.8 s of flight the Speed button is still hidden, and by 13.1 s it shows at
            // x1.
            Fire(s, 12.8f);
            Assert.DoesNotContain("Speed", s.Play("show"));
            Assert.Contains("buttons: Pause, Speed[speedX1]\n", s.Play("wait 0.3|show"));
            Ball ball = Flying().Single();
            // Clicking Speed doubles the flying ball's y velocity from 1500 to 3000; a second
            // click brings it back.
            Assert.Contains("Speed[speedX2]", s.Play("click Speed|show"));
            Assert.Equal(3000, ball.GetComponent<Rigidbody2D>().velocity.y);
            Assert.Contains("Speed[speedX1]", s.Play("click Speed|show"));
            Assert.Equal(1500, ball.GetComponent<Rigidbody2D>().velocity.y);

            // Speed is left at x2 before the landing, and the new row hides the button and sets
            // _velocityRate back to 1.
            s.Play("click Speed");
            Land(ball);
            Assert.DoesNotContain("Speed", s.Play("wait 0.7|show"));
            Assert.Equal(1, BallsMgr._velocityRate);
            Fire(s, 13.2f);
            Assert.Contains("Speed[speedX1]", s.Play("show"));
            Assert.Contains("Speed[speedX2]", s.Play("click Speed|show"));

            // A new game starts at x1, icon and all.
            Engine.Contact(BlocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            s.Play("wait 1.2|click Play|wait 1.8");
            Fire(s, 13.2f);
            Assert.Contains("Speed[speedX1]", s.Play("show"));
        }
    }

    [Fact]
    public void SpeedRatesScaleTheBallsInFlight()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            Fire(s);
            Rigidbody2D body = Flying().Single().GetComponent<Rigidbody2D>();
            // SwitchSpeed sets _shootRate to 0.05, and SpeedUp then gives 0.065, a factor of 1.3.
            BallsMgr.SwitchSpeed();
            Assert.Equal(0.05f, BallsMgr._shootRate);
            // SpeedUp multiplies on top of the rate already in force.
            BallsMgr.SpeedUp();
            Assert.Equal(0.065f, BallsMgr._shootRate);
            Assert.Equal(7500, body.velocity.y);
            // SpeedDown doubles _shootRate to 0.13 while the flying ball keeps its y velocity of
            // 7500.
            BallsMgr.SpeedDown();
            Assert.Equal(0.13f, BallsMgr._shootRate);
            Assert.Equal(7500, body.velocity.y);
        }
    }

    [Fact]
    public void J6_AdvancedShowsItsBestAndShapesFollowTheScore()
    {
        using (Session s = new Session())
        {
            // Seeded records: a best of 40 and an autosaved score of 29, which the Advanced game
            // resumes from.
            RecordMgr.Instance.BestScoreAdvanced = 40;
            RecordMgr.Instance.AutoSaveScoreAdvanced = 29;
            Open(s, "Advanced");
            Assert.Contains("GameMode: ADVANCED\n  Score: 29\n  Best: 40\n", s.Play("show"));
            Fire(s);
            Land(Flying().Single());
            s.Play("wait 0.7");
            // One landing takes the score from 29 to 30, and the newest row has a GetHang() of 30;
            // each triangle in it is turned 90 × rotationPara degrees.
            Block[] row = BlocksMgr.GetComponentsInChildren<Block>().Where(b => b.GetHang() == 30).ToArray();
            Assert.NotEmpty(row);
            Assert.All(row, b => Assert.True(b is Square || b is Triangle || b is Hexagon));
            foreach (Triangle t in row.OfType<Triangle>())
            {
                Assert.Equal(90 * t.rotationPara, t.transform.eulerAngles.z, 1);
            }
        }
    }

    [Fact]
    public void GetShapeBySquaresUnder5ThenTrianglesHexagonsFrom30CirclesFrom50()
    {
        using (Session s = new Session())
        {
            Open(s, "Advanced");
            // kinds samples GetShape 200 times at one score and joins the distinct type names in
            // sorted order, so each case shows which shapes can appear.
            System.Func<int, string> kinds = score => string.Join(",", Enumerable.Range(0, 200).Select(i => BlocksMgr.GetShape(score).GetType().Name).Distinct().OrderBy(n => n));
            Assert.Equal("Square", kinds(4));
            Assert.Equal("Square,Triangle", kinds(29));
            // Hexagon first shows up at 30, and Circle at 50.
            Assert.Equal("Hexagon,Square,Triangle", kinds(30));
            Assert.Equal("Circle,Hexagon,Square,Triangle", kinds(50));
        }
    }

    [Fact]
    public void J7_LeavingThroughThePauseMenuAndPickingTheModeAgainRestoresTheGame()
    {
        using (Session s = new Session())
        {
            Open(s, "Advanced");
            // Six volleys take the Advanced score from 1 to 7 and bring in enough rows for
            // triangles to appear.
            for (int i = 0; i < 6; i++)
            {
                Fire(s);
                Land(Flying().Single());
                s.Play("wait 1.2");
            }
            string At(Transform t) => System.Math.Round(t.position.x) + "," + System.Math.Round(t.position.y);
            // Board describes each block by type, label, rounded position and z rotation, adds
            // each pickup's position, and sorts the lot, so two boards compare as strings whatever
            // their child order.
            string Board() => string.Join(";", BlocksMgr.GetComponentsInChildren<Block>().Select(b => b.GetType().Name + b._text.text + "@" + At(b.transform) + "/" + System.Math.Round(b.transform.eulerAngles.z))
                .Concat(BlocksMgr.GetComponentsInChildren<BlockAddBall>().Select(b => "add@" + At(b.transform))).OrderBy(x => x));
            string before = Board();
            Assert.Contains("Triangle", before);
            // Escape opens the pause layer, and Menu leaves the game, clearing the board.
            s.Play("key Escape|wait 0.6|click Menu|wait 1.2");
            Assert.Empty(BlocksMgr.GetComponentsInChildren<Block>());

            // Picking Advanced again restores the same score, the same board and a single ball.
            s.Play("click Advanced|wait 1.2");
            Assert.Equal(7, BallMgr.Instance._currentScore);
            Assert.Equal(before, Board());
            Assert.Equal(1, BallsMgr.BallsCount);

            // Classic has no save of its own now; its first save clears Advanced's.
            Assert.False(RecordMgr.Instance.IsGameContinue);
            s.Play("key Escape|wait 0.6|click Menu|wait 1.2|click Classic|wait 1.8");
            Assert.Equal(1, BallMgr.Instance._currentScore);
            Assert.True(RecordMgr.Instance.IsGameContinue);
            Assert.False(RecordMgr.Instance.IsGameContinueAdvanced);

            // After a game over the next game starts fresh.
            Engine.Contact(BlocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            s.Play("wait 1.1|click Play|wait 1.8");
            Assert.Equal(1, BallMgr.Instance._currentScore);
        }
    }

    [Fact]
    public void TheFirstRowIsNeverEmptyAndHasNoPickup()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            // _probabilityBlock is set to 0 before the click, yet the first row still gets exactly
            // one square and no pickup.
            BlocksMgr._probabilityBlock = 0;
            s.Play("click Classic|wait 1.2");
            Assert.Single(BlocksMgr.GetComponentsInChildren<Square>());
            Assert.Empty(BlocksMgr.GetComponentsInChildren<BlockAddBall>());
        }
    }

    [Fact]
    public void GameReliveClearsTheThreeOldestRowsAndTheSaveSlotIsTheRowAge()
    {
        using (Session s = new Session())
        {
            Open(s, "Classic");
            // With _probabilityBlock at 1, eight more rows on top of the first take the score to
            // 9.
            BlocksMgr._probabilityBlock = 1;
            for (int i = 0; i < 8; i++) BlocksMgr.AddNewLayer();
            s.Play("wait 0.7");
            Assert.Equal(9, BallMgr.Instance._currentScore);
            for (int age = 0; age < 9; age++)
            {
                // For each age, GetASNumber(column, age) is non-zero for exactly as many columns
                // as there are blocks and pickups in the row at hang 9 − age; age 0 is the newest
                // row, at hang 9.
                int saved = Enumerable.Range(0, 7).Count(column => RecordMgr.Instance.GetASNumber(column, age) != 0);
                Assert.Equal(BlocksMgr.GetComponentsInChildren<Block>().Count(b => b.GetHang() == 9 - age)
                    + BlocksMgr.GetComponentsInChildren<BlockAddBall>().Count(b => b.GetHang() == 9 - age), saved);
            }

            // After GameRelive the remaining hangs are 1 and 5 to 9, so rows 2, 3 and 4 are gone
            // and IsReady is set.
            BlocksMgr.GameRelive();
            s.Play("wait 0.1");
            Assert.Equal(new[] { 1, 5, 6, 7, 8, 9 }, BlocksMgr.GetComponentsInChildren<Block>().Select(b => b.GetHang()).Distinct().OrderBy(h => h));
            Assert.True(BlocksMgr.IsReady);
        }
    }

    [Fact]
    public void ColorResBlendsBetweenPaletteColoursByStepAndWraps()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            // The palette sits on the BallMgr object in the game layer, so no mode has to be open.
            ColorRes colors = GameObject.Find("UICanvas").transform.Find("GameLayer/BallMgr").GetComponent<ColorRes>();
            Color[] a = colors._blockColorsIn;
            // GetColorIn moves one palette entry every 5 steps and blends linearly in between: 5
            // gives a[1], 7 lies 2/5 of the way from a[1] to a[2], 21 lies 1/5 from a[4] back to
            // a[0], and 25 wraps round to a[0].
            Assert.Equal(a[0], colors.GetColorIn(0));
            Assert.Equal(a[1], colors.GetColorIn(5));
            Assert.Equal(a[1] + (a[2] - a[1]) * 0.4f, colors.GetColorIn(7));
            Assert.Equal(a[4] + (a[0] - a[4]) * 0.2f, colors.GetColorIn(21));
            Assert.Equal(a[0], colors.GetColorIn(25));
            // GetColorOut steps the same way through _blockColorsOut.
            Assert.Equal(colors._blockColorsOut[1], colors.GetColorOut(5));
        }
    }
}
