using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Game1010Tests
{
    static Transform Cell(int row, int column) { return MainGameUI.chipGridsDic["Image" + row + column]; }
    static Transform Slot(int i) { return MainGameUI.RaycastImages[i].transform; }
    static int Chips() { return MainGameUI.chipGridsDic.Values.Count(c => c.childCount > 0); }

    static void Open(Session s) { s.Play("wait 3|click 1010|wait 1.3"); }

    static void Fill(int row, int column)
    {
        GameObject piece = UIManager.InstantiatePrefab("Item1_0");
        Transform chip = piece.transform.GetChild(0);
        chip.SetParent(Cell(row, column));
        chip.localPosition = Vector3.zero;
        Object.DestroyImmediate(piece);
    }

    static void Deal(int slot, string piece)
    {
        foreach (Transform old in Enumerable.Range(0, Slot(slot).childCount).Select(i => Slot(slot).GetChild(i)).ToArray()) Object.DestroyImmediate(old.gameObject);
        GameObject go = UIManager.InstantiatePrefab(piece);
        go.transform.SetParent(Slot(slot));
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
    }

    // Drags the slot's piece so that its first chip lands on the cell (cells are 56 apart, Image00 at the
    // top left; the piece rides 120 above the pointer).
    static string Drop(Session s, int slot, int row, int column)
    {
        return s.Play("down RaycastImage" + slot + "|wait 0.1|move " + (68 + 56 * column) + " " + (900 - 56 * row) + "|wait 0.1|release|wait 0.05");
    }

    // A checkerboard no 3 x 3 piece fits, and a single chip dropped on it that clears no line.
    static void NoMoreMoves(Session s)
    {
        for (int row = 0; row < 10; row++)
            for (int column = 0; column < 10; column++)
                if ((row + column) % 2 == 0 && Cell(row, column).childCount == 0) Fill(row, column);
        Deal(0, "Item1_0");
        Deal(1, "Item9_0");
        Deal(2, "Item9_0");
        Drop(s, 0, 0, 1);
    }

    [Fact]
    public void J11_BoardDealDragClearRedealNoMoreMovesAndGameOver()
    {
        using (Session s = new Session())
        {
            RecordMgr.Instance.WriteIntConfig("totalScore1010", 5);
            s.Play("wait 3|click 1010|wait 0.5");
            Assert.DoesNotContain("MainGameUI", s.Play("show"));
            Assert.StartsWith("[MainGameUI(Clone)]\n  CurrentScore: 0\n  TotalScore: 5\n", s.Play("wait 0.2|show"));
            Assert.False(GameObject.Find("UICanvas") != null);
            string[] pieces = GameData.Level1.Concat(GameData.Level2).Concat(GameData.Level3).ToArray();
            for (int i = 0; i < 3; i++)
            {
                Transform piece = Slot(i).GetChild(0);
                Assert.Contains(piece.name.Replace("(Clone)", ""), pieces);
                Assert.Equal(0.6f, piece.localScale.x);
                Assert.True(piece.GetChild(0).localScale.x < 1);
            }
            s.Play("wait 0.5");
            Assert.Equal(1, Slot(0).GetChild(0).GetChild(0).localScale.x, 3);

            // A piece dropped over free cells fills them; a full row clears for 10 and beats the best.
            Deal(0, "Item2_0");
            for (int column = 2; column < 10; column++) Fill(0, column);
            Drop(s, 0, 0, 0);
            Assert.Equal(0, Slot(0).childCount);
            s.Play("wait 0.6");
            Assert.Equal(0, Chips());
            Assert.Contains("CurrentScore: 10\n  TotalScore: 10\n", s.Play("show"));
            Assert.Equal(10, RecordMgr.Instance.ReadIntConfig("totalScore1010", 0));

            // Off the board, or onto a taken cell, a piece goes back to its slot.
            Deal(1, "Item3_0");
            Drop(s, 1, 0, 8);
            Assert.Equal(1, Slot(1).childCount);
            Assert.Equal(0.6f, Slot(1).GetChild(0).localScale.x);
            Fill(4, 4);
            Drop(s, 1, 4, 3);
            Assert.Equal(1, Slot(1).childCount);
            Assert.Equal(1, Chips());

            // The last piece placed deals three new ones.
            Drop(s, 1, 5, 0);
            Deal(2, "Item1_0");
            Drop(s, 2, 9, 9);
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(1, Slot(i).childCount));

            // No piece fits any more: the banner drops in, then the game over panel.
            NoMoreMoves(s);
            Assert.True(Session.Find("NoMoreMoves").activeSelf);
            string over = s.Play("wait 1.6|show");
            Assert.Contains("[GameOverUI(Clone)]\n  CurrentScore: 10\n  BestScore: 10\n", over);
            Assert.Contains("btnSound/btnResource[soundOn]", over);
            Assert.Contains("1010Lose", over);
            Assert.Equal(0, Chips());

            Assert.Contains("btnSound/btnResource[soundOff]", s.Play("click btnSound/btnResource|show"));
            Assert.False(SpeakerMgr.Instance.IsEffectOpen);
            s.Play("click btnRank/btnResource|click btnRate/btnResource");
            Assert.Equal("https://play.google.com/store/apps/details?id=com.RendaZo.ClassicBalls", Engine.Opened.Single());

            // Play again: an empty board, a score of 0 and a new deal.
            Drop(s, 0, 0, 0);
            string again = s.Play("click btnPlay/btnResource|wait 0.6|show");
            Assert.StartsWith("[MainGameUI(Clone)]\n  CurrentScore: 0\n", again);
            Assert.DoesNotContain("GameOverUI", again);
            Assert.Equal(0, Chips());

            // Back to the picker, which shows the best.
            NoMoreMoves(s);
            Assert.Contains("[GameOverUI(Clone)]", s.Play("wait 1.6|show"));
            Assert.StartsWith("[ModeLayer]\n  BestClassic: --\n  BestAdvanced: --\n  BestRBG: --\n  Best1010: 10\n", s.Play("click btnBack/btnResource|wait 1.2|show"));
        }
    }

    [Fact]
    public void J11_PauseStopsTimeAndItsButtonsResumeReplayAndExit()
    {
        using (Session s = new Session())
        {
            Open(s);
            Deal(0, "Item1_0");
            Drop(s, 0, 0, 0);
            Assert.Equal(1, Chips());
            Assert.Contains("[PauseUI(Clone)]\n  buttons: btnResume/btnResource, btnReply/btnResource, btnMenu/btnResource, btnSound/btnResource[soundOn]", s.Play("click TimeOutBtn|wait 0.1|show"));
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("btnSound/btnResource[soundOff]", s.Play("click btnSound/btnResource|show"));
            s.Play("click btnResume/btnResource|wait 0.6");
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("PauseUI", s.Play("show"));

            s.Play("key Escape|wait 0.1");
            Assert.Equal(0, Time.timeScale);
            s.Play("key Escape|wait 0.6");
            Assert.DoesNotContain("PauseUI", s.Play("show"));

            s.Play("click TimeOutBtn|wait 0.1|click btnReply/btnResource|wait 0.6");
            Assert.Equal(0, Chips());
            Assert.Contains("CurrentScore: 0", s.Play("show"));

            // A row cleared for 10, then a chip left on the board.
            void ClearARow()
            {
                for (int column = 1; column < 10; column++) Fill(0, column);
                Deal(0, "Item1_0");
                Drop(s, 0, 0, 0);
            }
            ClearARow();
            Deal(0, "Item1_0");
            Drop(s, 0, 5, 5);
            string exit = s.Play("click TimeOutBtn|wait 0.1|click btnMenu/btnResource|wait 1.6|show");
            Assert.StartsWith("[ModeLayer]", exit);
            Assert.DoesNotContain("MainGameUI", exit);
            Assert.Equal(0, Chips());

            // The next game from the picker starts at 0, and its pause opens again.
            s.Play("click 1010|wait 1.8");
            ClearARow();
            Assert.Contains("CurrentScore: 10\n", s.Play("wait 0.6|show"));
            Assert.Contains("[PauseUI(Clone)]", s.Play("click TimeOutBtn|wait 0.1|show"));
        }
    }

    [Fact]
    public void AfterTheGameSceneLoadsAgainEachButtonIsAnsweredOnce()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)LayerMgr.SceneType.GameScene);
            Open(s);
            NoMoreMoves(s);
            s.Play("wait 1.6|click btnRank/btnResource");
            Assert.Single(Engine.Opened);
        }
    }

    [Fact]
    public void GridOfChipTakesTheCellUnderAChipUpToTheBoardsEdges()
    {
        using (Session s = new Session())
        {
            Open(s);
            // The first chip on the last cell: the rest of a long piece hangs off the board.
            Deal(0, "Item2_0");
            Drop(s, 0, 9, 9);
            Assert.Equal(0, Chips());
            Deal(0, "Item2_1");
            Drop(s, 0, 9, 0);
            Assert.Equal(0, Chips());
            Drop(s, 0, 8, 9);
            Assert.Equal(2, Chips());
            Assert.Equal(1, Cell(9, 9).childCount);

            // A point within a cell counts, up to its outer edge.
            Deal(0, "Item1_0");
            s.Play("down RaycastImage0|wait 0.1|move 41 927|wait 0.1|release|wait 0.05");
            Assert.Equal(1, Cell(0, 0).childCount);
            Deal(0, "Item1_0");
            s.Play("down RaycastImage0|wait 0.1|move 38 900|wait 0.1|release|wait 0.05");
            Assert.Equal(1, Slot(0).childCount);
        }
    }

    [Theory]
    [InlineData(1, 0, 10)]
    [InlineData(2, 0, 30)]
    [InlineData(3, 0, 50)]
    [InlineData(2, 2, 80)]
    [InlineData(3, 2, 120)]
    public void ClearsScoreByTheLinesTheyTake(int rows, int columns, int score)
    {
        using (Session s = new Session())
        {
            Open(s);
            // A square of rows x columns chips, minus its top-left corner, completed by a single chip.
            for (int row = 0; row < 10; row++)
                for (int column = 0; column < 10; column++)
                    if ((row < rows || column < columns) && !(row == 0 && column == 0)) Fill(row, column);
            Deal(0, "Item1_0");
            Drop(s, 0, 0, 0);
            Assert.Contains("CurrentScore: " + score + "\n", s.Play("wait 1|show"));
            Assert.Equal(0, Chips());
        }
    }
}
