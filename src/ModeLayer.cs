/*
 * Mode-selection screen. On entry it shows the stored best score of each game mode. Each button
 * stores the chosen mode in ResMgr.gamemode, records the follow-up in _nextLayerControl and starts
 * the close, and when the close animation ends that value decides which layer is popped. The
 * Animator is switched on for the enter and close animations and off in between.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XFramework;

public class ModeLayer : XLayer
{
    public Text _txBest;
    public Text _txBestAdvanced;
    public Text _txBestRBG;
    public Text _txBest1010;
    public Text _txBestCatchCup;

    /// <summary>
    /// This value selects the follow-up in OnAnimCloseFinish: 0 pops the game layer, 1 pops this
    /// mode layer again, 2 pops the RBG layer, 3 destroys every UIManager UI and 4 pops the
    /// catch-cup layer. Any other value pops nothing.
    /// </summary>
    int _nextLayerControl = 0;
    int _adsOrNot;

    public override void InitSize()
    {
        base.InitSize();
    }

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();

        GetComponent<Animator>().enabled = true;

        int bestScore = RecordMgr.Instance.ReadIntConfig("score", 0);
        int bestScoreAdvanced = RecordMgr.Instance.ReadIntConfig("scoreAdvanced", 0);
        int bestScoreRBG = RecordMgr.Instance.ReadIntConfig("bestScoreRBG", 0);
        int bestScore1010 = RecordMgr.Instance.ReadIntConfig("totalScore1010", 0);
        int bestScoreCatchCup = RecordMgr.Instance.BestScoreCatchCup;

        ShowBestScore(_txBest, bestScore);
        ShowBestScore(_txBestAdvanced, bestScoreAdvanced);
        ShowBestScore(_txBestRBG, bestScoreRBG);
        ShowBestScore(_txBest1010, bestScore1010);
        ShowBestScore(_txBestCatchCup, bestScoreCatchCup);
    }

    void ShowBestScore(Text text, int score)
    {
        text.enabled = true;

        // A score of 0 is shown as "--". For example, 0 gives "--" and 250 gives "250".
        text.text = (score != 0) ? (string.Empty + score) : "--";
    }

    public override void OnAnimEnterFinish()
    {
        base.OnAnimEnterFinish();

        GetComponent<Animator>().enabled = false;
        // This is reset to 0 after each entry, so the follow-up defaults to the game layer.
        _nextLayerControl = 0;
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();

        switch (_nextLayerControl)
        {
            case 0:
                LayerMgr.Instance.PopLayer(LayerType.GameLayer);
                break;

            case 1:
                LayerMgr.Instance.PopLayer(LayerType.ModeLayer);
                break;

            case 2:
                LayerMgr.Instance.PopLayer(LayerType.GameRBGLayer);
                break;

            case 3:
                // Every UI object is destroyed first and the dictionary is cleared only
                // afterwards, because changing it inside the foreach would break the enumeration.
                foreach (KeyValuePair<string, BaseUI> pair in UIManager.allUIDatas)
                {
                    Destroy(pair.Value.gameObject);
                }
                UIManager.allUIDatas.Clear();
                break;
            case 4:
                LayerMgr.Instance.PopLayer(LayerType.CatchCupLayer);
                break;
        }
    }

    public override void EventCloseLayer(bool isDelete)
    {
        base.EventCloseLayer(isDelete);

        GetComponent<Animator>().enabled = true;
    }

    #region OnBtnAction
    public void ChooseModeClassic()
    {
        // The mode is stored before the close starts, because OverLayer and PauseLayer later
        // branch on ResMgr.gamemode.
        ResMgr.gamemode = GameMode.Classic;
        _nextLayerControl = 0;
        EventCloseLayer(false);
        _adsOrNot += 1;
    }

    public void ChooseModeAdvanced()
    {
        ResMgr.gamemode = GameMode.Advanced;
        _nextLayerControl = 0;
        EventCloseLayer(false);
        _adsOrNot += 1;
    }

    public void ChooseGameRBG()
    {
        _nextLayerControl = 2;
        ResMgr.gamemode = GameMode.RBGBall;
        EventCloseLayer(false);
    }

    public void ChooseGame1010()
    {
        _nextLayerControl = -1;
        ResMgr.gamemode = GameMode.Game1010;
        EventCloseLayer(false);
        _adsOrNot += 1;
    }

    public void ChooseGameCatchCup()
    {
        _nextLayerControl = 4;
        ResMgr.gamemode = GameMode.CatchCup;
        _adsOrNot += 1;
        EventCloseLayer(false);
    }

    public void OnClickBack()
    {
        // Going back pops this same mode layer again once the close animation finishes.
        _nextLayerControl = 1;
        EventCloseLayer(false);
    }

    public override void OnPressBack()
    {
        OnClickBack();
    }
    #endregion
}
