/*
 * Sizes the play board from the canvas and sends each game lifecycle event to the block, ball and
 * aim controllers in a fixed order. It also saves and restores the score for each game mode.
 * InitSize sets the static Instance, so it has to run before ArowCtrl or anything else reads
 * BallMgr.Instance.
 */
using UnityEngine;
using XFramework;

public class BallMgr : XGame
{
    public static BallMgr Instance = null;

    public Balls _ballsMgr;
    public Blocks _blocksMgr;
    public Colliders _colliders;
    public ArowCtrl _arrowCtrl;

    [Range(0f, 1f)]
    public float _gapBlockRate; //gap是方块之间的
    [Range(0f, 1f)]
    public float _ballBlockRate;  //球的方块之间
   

    public static GameLayer UI
    {
        get
        {
            return XMonoSingleton<LayerMgr>.Instance._gameLayer;
        }
    }

    public float TouchOutPositionY
    {
        get
        {
            return _colliders.topY;
        }
    }

    public bool IsReadyShoot
    {
        get
        {
            return _ballsMgr.IsReady && _blocksMgr.IsReady;
        }
    }

    public override void InitSize()
    {
        base.InitSize();
        Instance = this;
        // Fits 7 blocks and 8 gaps across the width: with width 720 and gap rate 0.125, 720 / (7 +
        // 1) gives blocks of 90 and gaps of 11.25.
        _blocksMgr.BlockWidth = XMonoSingleton<LayerMgr>.Instance.CanvasSize.x / (7 + 8 * _gapBlockRate);
        _blocksMgr._gapWidth = _blocksMgr.BlockWidth * _gapBlockRate;
        _ballsMgr.BallWidth = _blocksMgr.BlockWidth * _ballBlockRate;
        _arrowCtrl.InitSize(_ballsMgr.BallWidth);


        float bottom = _blocksMgr.BlockWidth * 9 + _blocksMgr._gapWidth * 8;
        // Uses 9 rows only when more than 220 units stay free below a 9-row board; with blocks of
        // 90 and a canvas 1280 high, 1280 - 900 = 380 gives 9 rows.
        _blocksMgr._rowCount = XMonoSingleton<LayerMgr>.Instance.CanvasSize.y - bottom <= 220 ? 8 : 9;

        bottom = _blocksMgr.BlockWidth * _blocksMgr._rowCount + _blocksMgr._gapWidth * (_blocksMgr._rowCount -1);
        float reachDown = XMonoSingleton<LayerMgr>.Instance.CanvasSize.y - bottom;
        _colliders.UpdateLine(reachDown);

        // Scales the speed by Screen.height / 1136 applied to the current value, so each further
        // call multiplies it again.
        _ballsMgr.BallSpeed = (_ballsMgr.BallSpeed / 1136) * Screen.height;

        float free = reachDown - 220;
        // Moves the board down by 100 plus a third of the space beyond 220; with 380 free that is
        // 153.3, so the board centre sits at 640 - 153.3.
        float byDown = 100 + free / 3;
        Vector2 vect = GetComponent<RectTransform>().sizeDelta;
        Vector2 vect2 = GetComponent<RectTransform>().anchoredPosition;
        vect.x = XMonoSingleton<LayerMgr>.Instance.CanvasSize.x;
        vect.y = bottom;
        vect2.y = XMonoSingleton<LayerMgr>.Instance.CanvasSize.y / 2 - byDown;
        GetComponent<RectTransform>().sizeDelta = vect;
        GetComponent<RectTransform>().anchoredPosition = vect2;

    }

    public override void EventGameStart()
    {
        base.EventGameStart();
        _blocksMgr.ReStartGame();
        _ballsMgr.ReStartGame();
        _arrowCtrl.GameStart();
        UI.UpdateScore();
    }

    public override void EventGameRestore()
    {
        base.EventGameRestore();
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                // Each mode restores from its own saved score and board data; any other mode runs
                // only the base restore.
                _currentScore = XSingleton<RecordMgr>.Instance.AutoSaveScore;
                _blocksMgr.GameRestore();
                _ballsMgr.GameRestore();
                _arrowCtrl.GameStart();
                break;
            case GameMode.Advanced:
                _currentScore = XSingleton<RecordMgr>.Instance.AutoSaveScoreAdvanced;
                _blocksMgr.GameRestoreAdvanced();
                _ballsMgr.GameRestoreAdvanced();
                _arrowCtrl.GameStart();
                break;
        }
    }

    public override void EventGameRestart()
    {
        base.EventGameRestart();
        GameClear();
        UI.UpdateScore();
        // EventGameStart is invoked by name 0.5 seconds later, after the board has been cleared.
        Invoke("EventGameStart", 0.5f);
    }

    public override void EventGameFailed()
    {
        // Ignores a failure outside play, so no sound or game over follows it.
        if (!IsInPlaying)
        {
            return;
        }
        base.EventGameFailed();
        XMonoSingleton<SpeakerMgr>.Instance.PlayEffectGameOver();
        EventGameOver();
    }

    public override void EventGameRevive()
    {
        base.EventGameRevive();
        _blocksMgr.GameRelive();
    }

    public override void EventGameOver()
    {
        // Goes on only while _gameStatus is Wait, then clears the board and counts one more play.
        if (_gameStatus != GameStatus.Wait)
        {
            return;
        }
        base.EventGameOver();
        GameClear();
        UI.EventCloseLayer(false);
        XSingleton<RecordMgr>.Instance.PlayTimeTrack++;
    }

    public override void EventJumpMenu()
    {
        base.EventJumpMenu();
        _blocksMgr.GameClear();
        _ballsMgr.GameClear();
        _arrowCtrl.GameClear();
        UI.EventCloseLayer(true);
    }

    private void GameClear()
    {
        // Wipes the saved record data before clearing the managers, so a cleared game cannot be
        // restored.
        XSingleton<RecordMgr>.Instance.ClearAllData();
        _blocksMgr.GameClear();
        _ballsMgr.GameClear();
        _arrowCtrl.GameClear();
    }

    public void GameSave()
    {
        if (_gameStatus != GameStatus.Playing)
        {
            return;
        }
        // Clears earlier saved data, then stores the score in the current mode's slot before the
        // balls and blocks save their own data.
        XSingleton<RecordMgr>.Instance.ClearAllData();
        if (ResMgr.gamemode == GameMode.Classic)
        {
            XSingleton<RecordMgr>.Instance.AutoSaveScore = _currentScore;
        }
        if(ResMgr.gamemode == GameMode.Advanced)
        {
            XSingleton<RecordMgr>.Instance.AutoSaveScoreAdvanced = _currentScore;
        }
        _ballsMgr.GameSave();
        _blocksMgr.GameSave();
    }

    public void GameAddLayer()
    {
        _ballsMgr.AddNewLayer();
        _blocksMgr.AddNewLayer();
        _arrowCtrl.NewLayer();
        UI.UpdateScore();
    }
}
