/*
 * Drives the in-game interface: mode title, score, best score, remaining-ball label and speed
 * button image. Score updates raise the stored best for the current mode once it is exceeded. The
 * static _nextLayerControl picks the screen opened after the closing animation: 0, set on
 * entering, leads to OverLayer, and 1, set by a pause during play, leads to ModeLayer.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using XFramework;
public class GameLayer : XFramework.XGameLayer
{
    //游戏内界面
    public Text _txGameMode;
    public Text _txScore;
    public Text _txBest;
    public Text _txBalls;

    public Button _btnSpeedSwitch;
    public Sprite _sprSpeedX1;
    public Sprite _sprSpeedX2;

    int _btnCounter = 0;

    //创建一个静态的动作用于将来不知道要执行什么
    public static int _nextLayerControl = 0;

    public override void EventPauseLayer()
    {
        // Pausing sends the closing layer to the mode screen rather than the game-over screen; a
        // pause refused because the game is not playing leaves it.
        if (_gameWorld.IsInPlaying) _nextLayerControl = 1;
        base.EventPauseLayer();
    }

    public override void EventEnterLayer()
    {
        _nextLayerControl = 0;
        base.EventEnterLayer();
        // Only the Classic case fills the best text here.
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                _txGameMode.text = "CLASSIC";
                _txBest.text = "" + RecordMgr.Instance.BestScore;
                _txScore.text = "0";
                break;
            case GameMode.Advanced:
                _txGameMode.text = "ADVANCED";
                _txScore.text = "0";
                break;
        }
    }

    /// <summary>
    /// 补全动画后开始隐藏窗体
    /// </summary>
    /// 
    public override void OnAnimCloseFinish()
    {

        base.OnAnimCloseFinish();
        // Runs after the base close handling; any value other than 0 or 1 opens no layer.
        switch (_nextLayerControl)
        {
            case 0:
                LayerMgr.Instance.PopLayer(LayerType.OverLayer);
                break;
            case 1:
                LayerMgr.Instance.PopLayer(LayerType.ModeLayer);
                break;
        }
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                break;
            case GameMode.Advanced:
                break;
        }

        // Hides the speed button held by BallMgr's arrow controller each time this layer finishes
        // closing.
        BallMgr.Instance._arrowCtrl._btnSpeedSwitch.SetActive(false);
    }

    /// <summary>
    /// 更新分数
    /// </summary>
    public override void UpdateScore()
    {
        base.UpdateScore();
        int score = _gameWorld._currentScore;
        _txScore.text = "" + score;
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                // The stored best and its text follow the live score as soon as it is exceeded,
                // separately for each mode.
                if (score > RecordMgr.Instance.BestScore)
                {
                    _txBest.text = "" + score;
                    RecordMgr.Instance.BestScore = score;
                }
                break;
            case GameMode.Advanced:
                if (score > RecordMgr.Instance.BestScoreAdvanced)
                {
                    _txBest.text = "" + score;
                    RecordMgr.Instance.BestScoreAdvanced = score;
                }
                break;
        }
    }

    /// <summary>
    /// 更新最佳分数
    /// </summary>
    public override void UpdateBestScore()
    {
        base.UpdateBestScore();
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                _txBest.text = "" + RecordMgr.Instance.BestScore;
                break;
            case GameMode.Advanced:
                _txBest.text = "" + RecordMgr.Instance.BestScoreAdvanced;
                break;
        }
    }

    /// <summary>
    /// 更新球的数量
    /// </summary>
    /// <param name="balls"></param>
    public void UpdateRestBall(int balls,float posX)
    {
        // Zero balls shows an empty label instead of x0.
        if (balls == 0)
        {
            _txBalls.text = "";
        }
        else
        {
            // When the height-to-width ratio is at most 1.5 (for example 1080 by 1620), the label
            // moves beside the ball at y 35: posX 400 is past 365, so the label goes to 330, while
            // posX 300 puts it at 350. Taller canvases only follow posX.
            if (LayerMgr.Instance.CanvasSize.y / LayerMgr.Instance.CanvasSize.x <= 1.5f)
            {
                _txBalls.text = "x" + balls;
                Vector2 temp = _txBalls.GetComponent<RectTransform>().anchoredPosition;
                if (posX > 365)
                {
                    temp.x = posX - 70;
                }
                else
                {
                    temp.x = posX + 50;
                }
                temp.y = 35;
                _txBalls.GetComponent<RectTransform>().anchoredPosition = temp;
            }
            else
            {
                _txBalls.text = "x" + balls;
                Vector2 temp = _txBalls.GetComponent<RectTransform>().anchoredPosition;
                temp.x = posX;
                _txBalls.GetComponent<RectTransform>().anchoredPosition = temp;
            }
        }
    }

    public void SwitchImageOnClick()
    {
        _btnCounter++;
        // Shows the rate the balls now move at; it runs after Balls.SwitchSpeed on the same click.
        if(BallMgr.Instance._ballsMgr._velocityRate != 2)
        {
            _btnSpeedSwitch.image.overrideSprite = _sprSpeedX1;
        }
        else
        {
            _btnSpeedSwitch.image.overrideSprite = _sprSpeedX2;
        }
    }
}
