/*
 * Drives the RBG mode through Session.Play scripts of presses, waits and commands, then reads ball
 * fields, the ball manager's children and the text dump that "show" returns. Most tests enter the
 * mode with "wait 3|click RBG|wait 1.8" and fire with a press and release at 320,500. A fired ball
 * is then moved and stopped by hand, so it grows at a chosen spot. Balls() is called again after
 * each step, because balls are created and destroyed during play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RbgTests
{
    static RBGMgr World { get { return RBGMgr.Instance; } }
    /// <summary>
    /// Searches the ball manager's children, so a destroyed ball drops out; FireAndRest takes
    /// Last() as the ball just fired.
    /// </summary>
    static BallRBG[] Balls() { return World._ballsMgr.GetComponentsInChildren<BallRBG>(); }

    // Fires from the arrow and brings the ball to rest at the given screen point, then lets it grow.
    static BallRBG FireAndRest(Session s, float x, float y)
    {
        s.Play("press 320 500|wait 0.1|release");
        BallRBG ball = Balls().Last();
        // Placing the ball and zeroing its velocity leaves it at rest at the given point. The
        // two-second wait matches the main test, where a rested ball is Expanded after "wait 2".
        Engine.Place(ball.gameObject, x, y);
        ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        s.Play("wait 2");
        return ball;
    }

    [Fact]
    public void J8_FireGrowCountDownScoreFailAndContinue()
    {
        using (Session s = new Session())
        {
            // Best is set before entering, so the dump shows "Best: 5" and the later score of 1
            // does not become a record.
            RecordMgr.Instance.BestScoreRBG = 5;
            s.Play("wait 3|click RBG|wait 1.8");
            Assert.Contains("GameMode: OCCUPY\n  Score: 0\n  Best: 5\n", s.Play("show"));
            Transform arrow = World._arrowMgr._arrow;
            // This is the angle before the wait. Below, adding 540, taking mod 360 and subtracting
            // 180 maps the change into −180..180, so a sway across 0° still gives a small number:
            // 356° to 4° gives (4 − 356 + 540) % 360 − 180 = 8. That result is compared at one
            // decimal place.
            float swaying = arrow.eulerAngles.z;
            s.Play("wait 0.2");
            // 40 degrees a second, at any frame rate.
            Assert.Equal(8, System.Math.Abs((arrow.eulerAngles.z - swaying + 540) % 360 - 180), 1);

            s.Play("press 320 500|wait 0.1|release");
            BallRBG first = Balls().Single();
            // At score 0 the first ball carries 2, in line with GetNumber giving only 2 below a
            // score of 10.
            Assert.Equal(2, first._number);
            Assert.True(first.GetComponent<Rigidbody2D>().velocity.y < -50);
            // A wall bounces it and leaves its number.
            Assert.Contains("played: rbgShoot, rbgBounce\n", s.Play("hit BallRBG(Clone) BorderLeft|show"));
            Assert.Equal(2, first._number);
            // Not ready again until the ball has grown: no second ball, and the arrow stands still.
            float held = arrow.eulerAngles.z;
            s.Play("press 320 500|wait 0.1|release|wait 0.1");
            Assert.Single(Balls());
            Assert.Equal(held, arrow.eulerAngles.z);

            // The ball is moved to 320,300 and stopped, then has two seconds to grow. Its radius
            // of 182 agrees with GetMinDistance below: from y 158 the nearest border is 40 away,
            // so it lies at y 118, and 300 − 118 = 182.
            s.Play("put BallRBG(Clone) 320 300|rest BallRBG(Clone)|wait 2");
            Assert.Equal(StatusRBG.Expanded, first._status);
            Assert.Equal(182, first._ballCollider.radius, 0);
            Assert.Equal(1, RecordMgr.Instance.RBGBallCount);

            // A rushing ball counts the grown one down; at 0 it breaks and scores.
            s.Play("press 320 500|wait 0.1|release");
            BallRBG second = Balls().Single(b => b != first);
            // Each contact from the moving ball lowers the grown ball's number by one, 2 to 1 and
            // then 1 to 0. Its colour follows the new number through GetColor.
            Engine.Contact(second.gameObject, first.gameObject);
            Assert.Equal("1", first._text.text);
            Assert.Equal(World.GetColor(1), first.GetComponent<Image>().color);
            Engine.Contact(second.gameObject, first.gameObject);
            // Unity's overloaded == makes a destroyed object equal null, which is why this is
            // checked with == rather than Assert.Null.
            Assert.True(first == null);
            // The score rises to 1, which is still under the best of 5, and a ScoreUp popup shows
            // +1. The check after the one-second wait shows the popup is gone.
            Assert.Contains("Score: 1\n  Best: 5\n  Number: 2\n  ScoreUp(Clone): +1\n", s.Play("show"));
            Assert.NotNull(GameObject.Find("EffectPink(Clone)"));
            s.Play("wait 1");
            Assert.Null(GameObject.Find("ScoreUp(Clone)"));

            // Leaving through the menu and coming back brings the balls back.
            s.Play("put BallRBG(Clone) 200 700|rest BallRBG(Clone)|wait 2");
            // Records position, collider radius, number and the size of the second RectTransform
            // under each ball (index 0 is the ball's own). Returning through the menu must restore
            // the layout as well as the numbers.
            string Board() => string.Join(";", Balls().Select(b => b.transform.position + "/" + b._ballCollider.radius + "/" + b._number + "/" + b.GetComponentsInChildren<RectTransform>()[1].sizeDelta));
            string before = Board();
            // Leaving through the pause menu empties the ball manager; coming back rebuilds the
            // same board and keeps the score of 1.
            s.Play("key Escape|wait 0.6|click Menu|wait 1.2");
            Assert.Empty(Balls());
            s.Play("click RBG|wait 1.8");
            Assert.Equal(before, Board());
            Assert.Equal(1, World._currentScore);

            // A ball falling across the fail line stops; a second later the game is over.
            s.Play("press 320 500|wait 0.1|release|put BallRBG(Clone)#2 320 990");
            Engine.Contact(Balls().Last().gameObject, Session.Find("FailLine"));
            Assert.Single(Balls());
            // At 0.9 s the game layer is still on top. By 2.1 s the over layer shows the score of
            // 1, and no saved RBG game is left to continue.
            Assert.Equal("[GameRBGLayer]", s.Play("wait 0.9|show").Split('\n')[0]);
            Assert.StartsWith("[OverLayer]\n  GameMode: OCCUPY\n  Score: 1\n", s.Play("wait 1.2|show"));
            Assert.False(RecordMgr.Instance.IsGameContinueRBG);
        }
    }

    [Fact]
    public void J9_HoldToAimShowsPreviewsAndReleaseFiresTowardTheArrow()
    {
        using (Session s = new Session())
        {
            // "aim hold" selects the hold-to-aim control, so the test then looks for ArrowCtrlRBG2
            // under the RBG layer.
            s.Play("wait 3|aim hold|click RBG|wait 1.8");
            ArrowCtrlRBG2 aim = LayerMgr.Instance._gameRBGLayer.GetComponentInChildren<ArrowCtrlRBG2>();

            // A press held low at y 1100, and then one at the upper right corner, are each
            // released without firing.
            s.Play("press 320 1100|wait 0.5|release|wait 0.1");
            s.Play("press 620 175|wait 0.5|release|wait 0.1");
            Assert.Empty(Balls());

            // A few frames at a flat angle on the way: the previews still stop at 18.
            s.Play("press 420 268|wait 0.2|move 620 175|wait 0.05|move 420 268|wait 1");
            Assert.True(aim._arrow.activeSelf);
            Assert.Equal(18, aim._shootPoint.childCount);
            s.Play("release|wait 0.1");
            BallRBG ball = Balls().Single();
            Vector2 v = ball.GetComponent<Rigidbody2D>().velocity;
            // atan(y/x) of the launch velocity gives the firing angle, which must round to 45
            // degrees; half a second after firing the arrow is hidden again.
            Assert.Equal(45, Mathf.Atan(v.y / v.x) * Mathf.Rad2Deg, 0);
            Assert.Equal(2, ball._number);
            s.Play("wait 0.5");
            Assert.False(aim._arrow.activeSelf);
        }
    }

    [Fact]
    public void GetMinDistanceTakesTheNearestBorderOrBallEdge()
    {
        using (Session s = new Session())
        {
            // Seeds one saved ball before the mode opens, at x 320, y 500 with radius 50 (index 2
            // is the radius, as the growth test reads it).
            RecordMgr.Instance.RBGBallCount = 1;
            RecordMgr.SetBallInfo(0, new float[] { 320, 500, 50, 3 });
            s.Play("wait 3|click RBG|wait 1.8");
            // From y 300 the ball's edge is 500 − 50 − 300 = 150 away, nearer than any border.
            Assert.Equal(150, World.GetMinDistance(new Vector3(320, 300, 0)), 2);
            // The ball's own centre is skipped; then the side borders, 300 away, are nearest.
            Assert.Equal(300, World.GetMinDistance(new Vector3(320, 500, 0)), 2);
            // From y 158 the ball's edge is 500 − 50 − 158 = 292 away, so the border 40 away wins.
            Assert.Equal(40, World.GetMinDistance(new Vector3(320, 158, 0)), 2);
        }
    }

    [Fact]
    public void GetNumberRisesWithTheScore()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            // Sets the score, draws 100 numbers and keeps the distinct values in order. The rows
            // show the range climbing: only 2 below 10, 2 or 3 at 10, only 3 at 30, 3 or 4 at 60
            // and only 4 at 100.
            int[] Numbers(int score)
            {
                World._currentScore = score;
                return Enumerable.Range(0, 100).Select(i => World._ballsMgr.GetNumber()).Distinct().OrderBy(n => n).ToArray();
            }
            Assert.Equal(new[] { 2 }, Numbers(9));
            Assert.Equal(new[] { 2, 3 }, Numbers(10));
            Assert.Equal(new[] { 3 }, Numbers(30));
            Assert.Equal(new[] { 3, 4 }, Numbers(60));
            Assert.Equal(new[] { 4 }, Numbers(100));
        }
    }

    [Fact]
    public void GrowthStopsWithinHalfAUnitThenSavesAndReopensFiring()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click RBG|wait 1.8");
            // 0.4 s after resting, the ball is still Static: firing stays closed and no RBG game
            // is saved to continue.
            s.Play("press 320 500|wait 0.1|release|put BallRBG(Clone) 320 300|rest BallRBG(Clone)|wait 0.4");
            BallRBG ball = Balls().Single();
            Assert.Equal(StatusRBG.Static, ball._status);
            Assert.False(World.CheckReadyToShoot());
            Assert.False(RecordMgr.Instance.IsGameContinueRBG);
            // After 1.6 s more the radius is within half a unit below its target and the body is
            // kinematic. The saved info holds the final radius at index 2, and firing reopens
            // through both CheckReadyToShoot and ReadyToShoot.
            s.Play("wait 1.6");
            Assert.InRange(ball._targetRadius - ball._ballCollider.radius, 0, 0.5f);
            Assert.True(ball.GetComponent<Rigidbody2D>().isKinematic);
            Assert.Equal(ball._ballCollider.radius, RecordMgr.GetBallInfo(0)[2]);
            Assert.True(World.CheckReadyToShoot());
            Assert.True(World.ReadyToShoot);
        }
    }
}
