/*
 * Walks the screens through Session scripts and checks the text dump that "show" returns. The
 * tests cover home, pause, game over, revive, rate, sound switches, ads, the debug counter, frame
 * timing, singletons and math helpers. Pop opens a layer straight through LayerMgr and returns the
 * dump after a wait, so a test can reach a screen without playing up to it. Ads, sounds and opened
 * links are read back from UPLTVAdsHelper.Instance.Shown, Engine.Played and Engine.Opened. Counts
 * taken before an action let Skip isolate what that action added.
 */
using System.Linq;
using UnityEngine;
using XFramework;
using Xunit;

public class ScreensTests
{
    static string Pop(Session s, LayerType layer, float wait = 0.6f)
    {
        // The default 0.6 s wait matches the wait used after clicks elsewhere. The home test
        // passes 0.4 so it reads the arrow while its angle is still 0.
        LayerMgr.Instance.PopLayer(layer);
        return s.Play("wait " + wait + "|show");
    }

    [Fact]
    public void J3_HomeFitsItsEdgesSwaysTheArrowTogglesSoundAndOpensThePicker()
    {
        using (Session s = new Session())
        {
            // After the opening wait, Back leads to the home layer, whose edge colliders are read
            // first: the bottom one is 100 wider than the top, and both sides are 1136 tall.
            s.Play("wait 3|click Back|wait 0.6");
            HomeLayer home = LayerMgr.Instance._homeLayer;
            Assert.Equal(640, home._collisionUp.size.x);
            Assert.Equal(740, home._collisionDown.size.x);
            Assert.Equal(1136, home._collisionLeft.size.y);
            Assert.Equal(1136, home._collisionRight.size.y);

            // Home's buttons list Sound as soundOn. The arrow is at 0 when read 0.4 s after
            // opening and has moved 0.3 s later.
            Assert.StartsWith("[HomeLayer]\n  buttons: Play, Classic, Advanced, Sound[soundOn], Rank, Rate", Pop(s, LayerType.HomeLayer, 0.4f));
            Assert.Equal(0, home._arow.transform.eulerAngles.z);
            s.Play("wait 0.3");
            Assert.NotEqual(0, home._arow.transform.eulerAngles.z);

            // One click both shows soundOff and turns sound effects off on SpeakerMgr.
            Assert.Contains("Sound[soundOff]", s.Play("click Sound|show"));
            Assert.False(SpeakerMgr.Instance.IsEffectOpen);
            s.Play("click Rank");
            // Rank opens exactly one link, which Engine.Opened records.
            Assert.Equal("https://play.google.com/store/apps/details?id=com.RendaZo.ClassicBalls", Engine.Opened.Single());

            // The mode is set to CatchCup first, so the check shows that the Advanced button
            // overwrites it.
            ResMgr.gamemode = GameMode.CatchCup;
            Assert.StartsWith("[ModeLayer]", s.Play("click Advanced|wait 0.6|show"));
            Assert.Equal(GameMode.Advanced, ResMgr.gamemode);
            // Opening the mode screen removes HomeLayer, so Pop brings home back before Classic is
            // tried.
            Assert.DoesNotContain("HomeLayer", s.Play("show"));
            Pop(s, LayerType.HomeLayer);
            Assert.StartsWith("[ModeLayer]", s.Play("click Classic|wait 0.6|show"));
            Assert.Equal(GameMode.Classic, ResMgr.gamemode);
        }
    }

    [Theory]
    [InlineData("Classic", "GameLayer")]
    [InlineData("Advanced", "GameLayer")]
    [InlineData("RBG", "GameRBGLayer")]
    [InlineData("CatchCup", "CatchCupLayer")]
    public void J12_PauseStopsTimeAndResumesReplaysOrLeaves(string mode, string layer)
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click " + mode + "|wait 1.8");
            // The ad count is taken before pausing, so Skip(ads) sees only what the pause showed:
            // exactly one interstitial.
            int ads = UPLTVAdsHelper.Instance.Shown.Count;
            string paused = s.Play("click Pause|wait 0.6|show");
            Assert.Contains("[PauseLayer]\n  buttons: Resume, Replay, Menu, Sound[soundOn]", paused);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("interstitial", UPLTVAdsHelper.Instance.Shown.Skip(ads).Single());
            Assert.Contains("Sound[soundOff]", s.Play("click Sound|show"));

            s.Play("click Resume|wait 0.6");
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("PauseLayer", s.Play("show"));

            // Replay: score 0 on a fresh board.
            s.Play("key Escape|wait 0.6|click Replay|wait 1.5");
            Assert.Equal(1, Time.timeScale);
            // The XGame to check depends on the mode: the game layer's world for Classic and
            // Advanced, RBGMgr or ManagerCatchCup otherwise. Classic and Advanced restart at score
            // 1, the other two at 0.
            XGame world = LayerMgr.Instance._gameLayer._gameWorld;
            if (mode == "RBG") world = RBGMgr.Instance;
            if (mode == "CatchCup") world = ManagerCatchCup.Instance;
            Assert.Equal(XGame.GameStatus.Playing, world._gameStatus);
            Assert.Equal(mode == "Classic" || mode == "Advanced" ? 1 : 0, world._currentScore);
            Assert.Contains("Score: " + world._currentScore + "\n", s.Play("show"));

            // Menu from the pause screen leads to the mode screen and closes that mode's game
            // layer.
            Assert.StartsWith("[ModeLayer]", s.Play("key Escape|wait 0.6|click Menu|wait 1.2|show"));
            Assert.DoesNotContain(layer, s.Play("show"));
        }
    }

    [Fact]
    public void PauseOpensOnlyWhilePlayingAndAGameOverAfterAReplayShowsTheGameOverScreen()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click Classic|wait 1.8|key Escape|wait 0.6|click Replay|wait 1.5");
            // Touching a block to FailLine ends the game; after a Replay, the over layer still
            // follows within 1.1 s.
            Engine.Contact(BallMgr.Instance._blocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            Assert.StartsWith("[OverLayer]", s.Play("wait 1.1|show"));
            // While the next game opens, before it plays, Escape does not pause.
            Assert.DoesNotContain("PauseLayer", s.Play("click Play|wait 0.7|key Escape|wait 0.1|show"));
        }
    }

    [Fact]
    public void J13_GameOverShowsTheModeScoreAndBestOrARecordAndPlaysAgainOrGoesBack()
    {
        using (Session s = new Session())
        {
            // With a best of 1234, the score of 1 is shown beside the best rather than as a
            // record.
            RecordMgr.Instance.BestScore = 1234;
            s.Play("wait 3|click Classic|wait 1.8");
            int ads = UPLTVAdsHelper.Instance.Shown.Count;
            Engine.Contact(BallMgr.Instance._blocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            // Escape as the game ends is refused, and the game-over screen still follows.
            string over = s.Play("key Escape|wait 1.6|show");
            Assert.StartsWith("[OverLayer]\n  GameMode: CLASSIC\n  Score: 1\n  BestTitle: BEST\n  Best: 1234\n", over);
            // Width and offset of the Best collider are packed into one Vector2, so one assert
            // checks both.
            Assert.Equal(new Vector2(144, -103), new Vector2(Session.Find<BoxCollider2D>("Best").size.x, Session.Find<BoxCollider2D>("Best").offset.x));
            Assert.Equal("interstitial", UPLTVAdsHelper.Instance.Shown.Skip(ads).Single());
            Assert.Contains("Sound[soundOff]", s.Play("click Sound|show"));
            s.Play("click Rank");
            Assert.Equal("https://play.google.com/store/apps/details?id=com.RendaZo.ClassicBalls", Engine.Opened.Single());

            // Play on the over screen restarts Classic at score 1.
            Assert.Contains("GameMode: CLASSIC\n  Score: 1\n", s.Play("click Play|wait 1.8|show"));
            Assert.Equal(1, BallMgr.Instance._currentScore);

            // A new best shows as a record, with its effect and cheer, in place of the best.
            RecordMgr.Instance.BestScore = 0;
            // Effects are switched on so the cheer reaches Engine.Played and shows in the dump.
            SpeakerMgr.Instance.IsEffectOpen = true;
            s.Play("wait 0.1");
            // Score is forced to 3 and pushed to the UI before failing; with the best at 0 this
            // takes the record path, which also disables the collider on the best title.
            BallMgr.Instance._currentScore = 3;
            BallMgr.UI.UpdateScore();
            Engine.Contact(BallMgr.Instance._blocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            string record = s.Play("wait 1.6|show");
            Assert.StartsWith("[OverLayer]\n  GameMode: CLASSIC\n  Score: 3\n  Record: NEW RECORD\n", record);
            Assert.Contains("cheer", record);
            Assert.NotNull(GameObject.Find("RecordEffect(Clone)"));
            Assert.False(LayerMgr.Instance._overLayer._txBestTitle.GetComponent<BoxCollider2D>().enabled);

            // Back from the over screen leads to the mode screen.
            Assert.StartsWith("[ModeLayer]", s.Play("click Back|wait 1.2|show"));
        }
    }

    [Fact]
    public void J14_ReviveThroughTheVideoOrSkipToTheEnd()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click Classic|wait 1.8");
            BallMgr world = BallMgr.Instance;
            // At block probability 1, eight new layers fill the board. After the revive, the last
            // check finds no block at a hang of 2 to 4.
            world._blocksMgr._probabilityBlock = 1;
            for (int i = 0; i < 8; i++) world._blocksMgr.AddNewLayer();
            s.Play("wait 0.7");
            // Wait marks the game as stopped before the revive layer is opened straight through
            // Pop.
            world._gameStatus = XGame.GameStatus.Wait;
            Assert.Contains("[ReliveLayer]\n  buttons: Video, Skip", Pop(s, LayerType.ReliveLayer));
            // The layer is still up 0.4 s after Video and gone by 1.1 s, with play resumed.
            s.Play("click Video|wait 0.4");
            Assert.Contains("ReliveLayer", s.Play("show"));
            s.Play("wait 0.7");
            Assert.DoesNotContain("ReliveLayer", s.Play("show"));
            Assert.Equal(XGame.GameStatus.Playing, world._gameStatus);
            Assert.DoesNotContain(world._blocksMgr.GetComponentsInChildren<Block>(), b => b.GetHang() >= 2 && b.GetHang() <= 4);

            // Skip ends a game that stands failed, and leaves one in play alone.
            Pop(s, LayerType.ReliveLayer);
            // Skip while the status is Playing leaves the game running; with Wait, Skip leads to
            // the over screen and status Over.
            s.Play("click Skip|wait 0.6");
            Assert.Equal(XGame.GameStatus.Playing, world._gameStatus);
            world._gameStatus = XGame.GameStatus.Wait;
            Pop(s, LayerType.ReliveLayer);
            Assert.StartsWith("[OverLayer]", s.Play("click Skip|wait 1.2|show"));
            Assert.Equal(XGame.GameStatus.Over, world._gameStatus);
        }
    }

    [Fact]
    public void J14_ReviveInRbgPlaysOn()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click RBG|wait 1.8");
            // Wait together with ReadyToShoot false stands for a stopped RBG game; the video
            // revive sets both back.
            RBGMgr.Instance._gameStatus = XGame.GameStatus.Wait;
            RBGMgr.Instance.ReadyToShoot = false;
            Pop(s, LayerType.ReliveLayer);
            s.Play("click Video|wait 1.1");
            Assert.Equal(XGame.GameStatus.Playing, RBGMgr.Instance._gameStatus);
            Assert.True(RBGMgr.Instance.ReadyToShoot);
        }
    }

    [Fact]
    public void J15_AStarLightsItsRowThenClosesIntoTheGameOverScreen()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3|click Classic|wait 1.8");
            Engine.Contact(BallMgr.Instance._blocksMgr.GetComponentsInChildren<Block>()[0].gameObject, Session.Find("FailLine"));
            // Rate on the over screen opens the rate layer with five stars and Close.
            Assert.Contains("[RateLayer]\n  buttons: Star1, Star2, Star3, Star4, Star5, Close", s.Play("wait 1.6|click Rate|wait 1.1|show"));
            // Star3 lights stars 1 to 3 and swaps the text image to the sprite named "thanks".
            Assert.Contains("buttons: Star1[starOn], Star2[starOn], Star3[starOn], Star4, Star5, Close", s.Play("click Star3|show"));
            Assert.Equal("thanks", LayerMgr.Instance._rateLayer._imText.overrideSprite.name);
            // The layer is still up 0.4 s after the star and closed by 1.1 s, leaving OverLayer on
            // top.
            s.Play("wait 0.4");
            Assert.Contains("RateLayer", s.Play("show"));
            string closed = s.Play("wait 0.7|show");
            Assert.StartsWith("[OverLayer]", closed);
            Assert.DoesNotContain("RateLayer", closed);

            // Reopened twice, the rate layer closes both through Close and through Escape.
            Pop(s, LayerType.RateLayer);
            Assert.DoesNotContain("RateLayer", s.Play("click Close|wait 0.6|show"));
            Pop(s, LayerType.RateLayer);
            Assert.DoesNotContain("RateLayer", s.Play("key Escape|wait 0.6|show"));
        }
    }

    [Fact]
    public void J16_SoundSwitchesPersistAndEffectsPlayOnlyWhileOn()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            // Both switches start on, so PlayEffectBall adds "ball" to Engine.Played.
            Assert.True(SpeakerMgr.Instance.IsEffectOpen);
            Assert.True(SpeakerMgr.Instance.IsMusicOpen);
            SpeakerMgr.Instance.PlayEffectBall();
            Assert.Equal("ball", Engine.Played.Last());
            // With effects off, neither the cheer nor the cup effect is recorded, so "ball" is
            // still the last sound.
            SpeakerMgr.Instance.IsEffectOpen = false;
            SpeakerMgr.Instance.IsMusicOpen = false;
            SpeakerMgr.Instance.PlayEffectCheer();
            SpeakerMgr.Instance.PlayCatchCupEffect(SpeakerMgr.Instance._catchCupCupUp);
            Assert.Equal("ball", Engine.Played.Last());

            // Saves, resets from the prefs path and calls Host.Start again. Both switches come
            // back off, and the pause screen shows soundOff.
            PlayerPrefs.Save();
            Engine.Reset(s.PrefsPath);
            Host.Start();
            s.Play("wait 3");
            Assert.False(SpeakerMgr.Instance.IsEffectOpen);
            Assert.False(SpeakerMgr.Instance.IsMusicOpen);
            Assert.Contains("Sound[soundOff]", s.Play("click Classic|wait 1.8|click Pause|wait 0.6|show"));
        }
    }

    [Fact]
    public void J17_ABannerTwoSecondsAfterTheGameSceneStarts()
    {
        using (Session s = new Session())
        {
            // No ad is shown at 4.4 s; by 4.6 s exactly one banner has been shown.
            s.Play("wait 4.4");
            Assert.Empty(UPLTVAdsHelper.Instance.Shown);
            s.Play("wait 0.2");
            Assert.Equal("banner", UPLTVAdsHelper.Instance.Shown.Single());
        }
    }

    [Fact]
    public void J18_DebugSwitchesNeedServicesAndAddOneFpsCounter()
    {
        using (Session s = new Session(false))
        {
            // With Services inactive, the FPS switch set before activation survives the object
            // waking up.
            Services.isActive = false;
            GameObject go = new GameObject("Debug");
            go.SetActive(false);
            XDebug debug = go.AddComponent<XDebug>();
            debug.isShowFPS = true;
            go.SetActive(true);
            Assert.True(debug.isShowFPS);

            // Once a Services object exists, CheckDebug with DEBUG_EXE off turns the FPS switch
            // off and adds no counter.
            new GameObject("Services").AddComponent<Services>();
            debug.CheckDebug();
            Assert.False(debug.isShowFPS);
            Assert.Null(Object.FindObjectOfType<FPS>());

            // With DEBUG_EXE on, calling CheckDebug twice still leaves a single FPS component, and
            // it sits on the Services object.
            debug.DEBUG_EXE = true;
            debug.isShowFPS = true;
            debug.CheckDebug();
            debug.CheckDebug();
            FPS fps = Object.FindObjectsOfType<FPS>().Single();
            Assert.Same(Services.Instance.gameObject, fps.gameObject);
            s.Play("wait 1");
            // The engine steps 60 frames a second, as the TimeManager test counts 30 frames in 0.5
            // s, so after one second the counter reads 60.
            Assert.Equal(60, fps._fps, 0);
        }
    }

    [Fact]
    public void J20_TimeManagerRunsOnUpdateEachFrameAndHostsThePanelsWaits()
    {
        using (Session s = new Session())
        {
            s.Play("wait 3");
            int frames = 0;
            // OnUpdate runs once a frame: 0.5 s at 60 frames a second gives 30.
            TimeManager.Instance.OnUpdate += () => frames++;
            s.Play("wait 0.5");
            Assert.Equal(30, frames);

            s.Play("click 1010|wait 1.3");
            // After Hide, MainGameUI is still active at 0.4 s and inactive by 0.6 s, so the hide
            // finishes after a delay in that window.
            UIManager.Hide("MainGameUI");
            s.Play("wait 0.4");
            Assert.True(UIManager.allUIDatas["MainGameUI"].isActive());
            s.Play("wait 0.2");
            Assert.False(UIManager.allUIDatas["MainGameUI"].isActive());
            Assert.NotNull(GameObject.Find("UICanvas"));
        }
    }

    [Fact]
    public void OfTwoSingletonCopiesThatWakeTogetherTheFirstStays()
    {
        using (Session s = new Session(false))
        {
            // Scene 2 adds a ResMgr to object A and then to object B in the same frame; 0.1 s
            // later only the one on A remains.
            Engine.RegisterScene(2, () => { new GameObject("A").AddComponent<ResMgr>(); new GameObject("B").AddComponent<ResMgr>(); });
            Engine.LoadScene(2);
            Engine.Run(0.1f);
            Assert.Equal("A", Object.FindObjectsOfType<ResMgr>().Single().name);
        }
    }

    [Fact]
    public void MathUtilityCoversAnglesAndCountsDigits()
    {
        // cover2Angle adds 360 to −90 to give 270, and to −400 to give −40; cover2SmallAngle takes
        // 360 from 330 but leaves 300. GetCountOfNumber gives 1 for −50.
        Assert.Equal(270, MathUtility.cover2Angle(-90));
        Assert.Equal(-40, MathUtility.cover2Angle(-400));
        Assert.Equal(45, MathUtility.cover2Angle(45));
        Assert.Equal(-30, MathUtility.cover2SmallAngle(330));
        Assert.Equal(300, MathUtility.cover2SmallAngle(300));
        Assert.Equal(1, MathUtility.GetCountOfNumber(9));
        Assert.Equal(2, MathUtility.GetCountOfNumber(10));
        Assert.Equal(5, MathUtility.GetCountOfNumber(12345));
        Assert.Equal(1, MathUtility.GetCountOfNumber(-50));
    }
}
