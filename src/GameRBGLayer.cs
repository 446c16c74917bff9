/*
 * Game-screen layer for the RBG mode. It shows the current and best score, starts the arrow sway
 * once its enter animation ends, and opens _nextLayer when its close animation ends. _nextLayer is
 * reset to ModeLayer on Start and on each entry, and RBGMgr.EventGameOver sets it to OverLayer
 * before closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameRBGLayer : XFramework.XGameLayer
{

    public Text _txScore;
    public Text _txBest;
    public Text _txGameMode;
    
    public LayerType _nextLayer;

    public ArrowCtrlRBG _arrowMgr;

    void Start()
    {
        _nextLayer = LayerType.ModeLayer;
    }

    public static GameRBGLayer Instance
    {
        get { return XFramework.XMonoSingleton<LayerMgr>.Instance._gameRBGLayer; }
    }

    public override void UpdateScore()
    {
        base.UpdateScore();
        int curScore = RBGMgr.Instance._currentScore;
        _txScore.text = string.Empty + curScore;
        // A new best goes to RecordMgr as soon as the score passes it, so the best label changes
        // during play.
        if (curScore > XFramework.XSingleton<RecordMgr>.Instance.BestScoreRBG)
        {
            XFramework.XSingleton<RecordMgr>.Instance.BestScoreRBG = curScore;
            _txBest.text = string.Empty + curScore;
        }
    }

    public override void UpdateBestScore()
    {
        base.UpdateBestScore();
        _txBest.text = string.Empty + XFramework.XSingleton<RecordMgr>.Instance.BestScoreRBG;
    }

    public override void EventPauseLayer()
    {
        base.EventPauseLayer();
    }


    public override void EventEnterLayer()
    {
        base.EventEnterLayer();
    }

    public override void OnAnimEnterFinish()
    {
        base.OnAnimEnterFinish();
        _nextLayer = LayerType.ModeLayer;
        SwayOn();
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();
        XFramework.XMonoSingleton<LayerMgr>.Instance.PopLayer(_nextLayer);
    }

    /// <summary>
    /// Back pauses the game rather than leaving the layer.
    /// </summary>
    public override void OnPressBack()
    {
        EventPauseLayer();
    }

    public void SwayOn()
    {
        _arrowMgr._doSway = true;
        _arrowMgr.RotateClear();
    }

    public void SwayOff()
    {
        _arrowMgr._doSway = false;
        _arrowMgr.RotateClear();
    }
}
