/*
 * Game-over screen shared by the ball, RBG and catch-cup modes. On entry it reads the current and
 * best score for ResMgr.gamemode and shows either a best-score line or a new-record banner with a
 * celebration. It also sizes the score text colliders from the numbers. InitSize stretches the
 * boundary colliders to the canvas. Each button sets _nextLayerControl, fires the "Replay" trigger
 * and starts the close, and OnAnimCloseFinish pops that layer once the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class OverLayer : XLayer
{
    public BoxCollider2D _collisionUp;
    public BoxCollider2D _collisionDown;
    public BoxCollider2D _collisionLeft;
    public BoxCollider2D _collisionRight;

    public GameObject _objPy;

    public RectTransform _balls;
    public Ball _objBall;

    public Text _txScore;
    public Text _txBest;
    public Text _txBestTitle; //BEST
    public Text _txRecord;

    public Text _txGameMode;

    public Image _btnPlay;
    public Image _btnSound;

    public Sprite _playSprite;
    public Sprite _continueSprite;

    public Sprite _soundOnSprite;
    public Sprite _soundOffSprite;

    private string _uMengID = "YOUR_UMENG_APP_KEY";

    // The store page every Rank button opens.
    public const string RankUrl = "https://play.google.com/store/apps/details?id=com.RendaZo.ClassicBalls";

    /// <summary>
    /// This is the layer popped after the close animation, set by the play, back and rate buttons.
    /// When a play press matches no mode case, the value from the previous close is kept.
    /// </summary>
    LayerType _nextLayerControl;

    public override void InitSize()
    {
        base.InitSize();

        // The top and bottom walls take the canvas width, with the bottom one 100 units wider, and
        // the left and right walls take the canvas height. Only the stretched axis changes; the
        // other axis keeps its editor value.
        Vector2 size = _collisionUp.size;
        size.x = LayerMgr.Instance.CanvasSize.x;
        _collisionUp.size = size;

        size = _collisionDown.size;
        size.x = LayerMgr.Instance.CanvasSize.x + 100;
        _collisionDown.size = size;

        size = _collisionLeft.size;
        size.y = LayerMgr.Instance.CanvasSize.y;
        _collisionLeft.size = size;

        size = _collisionRight.size;
        size.y = LayerMgr.Instance.CanvasSize.y;
        _collisionRight.size = size;
    }

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();

        int tempBestScore = 0;
        // Game1010 has no case in either switch, so it shows 0 for both scores and keeps the
        // previous mode label.
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                tempBestScore = RecordMgr.Instance.BestScore;
                _txGameMode.text = "CLASSIC";
                break;

            case GameMode.Advanced:
                tempBestScore = RecordMgr.Instance.BestScoreAdvanced;
                _txGameMode.text = "ADVANCED";
                break;

            case GameMode.RBGBall:
                tempBestScore = RecordMgr.Instance.BestScoreRBG;
                _txGameMode.text = "OCCUPY";
                break;

            case GameMode.CatchCup:
                tempBestScore = RecordMgr.Instance.BestScoreCatchCup;
                _txGameMode.text = "CATCHCUP";
                break;
        }

        int tempScore = 0;
        switch (ResMgr.gamemode)
        {
            case GameMode.Classic:
                tempScore = BallMgr.Instance._currentScore;
                break;

            case GameMode.Advanced:
                tempScore = BallMgr.Instance._currentScore;
                break;

            case GameMode.RBGBall:
                tempScore = RBGMgr.Instance._currentScore;

                break;

            case GameMode.CatchCup:
                tempScore = ManagerCatchCup.Instance._currentScore;
                break;
        }

        // A non-zero score equal to the stored best counts as a new record, while a score of 0
        // never does, even when the best is also 0. Each text's BoxCollider2D is toggled together
        // with the text, so hidden texts leave no active collider.
        if (tempScore == tempBestScore && tempScore != 0)
        {
            Instantiate(_objPy);
            XMonoSingleton<SpeakerMgr>.Instance.PlayEffectCheer();

            _txBest.enabled = false;
            _txBest.GetComponent<BoxCollider2D>().enabled = false;

            _txBestTitle.enabled = false;
            _txBestTitle.GetComponent<BoxCollider2D>().enabled = false;

            _txRecord.enabled = true;
            _txRecord.GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            _txBest.enabled = true;
            _txBest.GetComponent<BoxCollider2D>().enabled = true;

            _txBestTitle.enabled = true;
            _txBestTitle.GetComponent<BoxCollider2D>().enabled = true;

            _txRecord.enabled = false;
            _txRecord.GetComponent<BoxCollider2D>().enabled = false;
        }

        _txScore.text = string.Empty + tempScore;
        _txBest.text = string.Empty + tempBestScore;

        Vector2 size = _txScore.GetComponent<BoxCollider2D>().size;
        // The collider width is the GetCountOfNumber result times 54, so a result of 3 gives 162.
        // The best-score line below uses 36 per unit.
        size.x = MathUtility.GetCountOfNumber(tempScore) * 54;
        _txScore.GetComponent<BoxCollider2D>().size = size;

        size = _txBest.GetComponent<BoxCollider2D>().size;
        size.x = MathUtility.GetCountOfNumber(tempBestScore) * 36;
        _txBest.GetComponent<BoxCollider2D>().size = size;

        Vector2 offset = _txBest.GetComponent<BoxCollider2D>().offset;
        // An offset of half the width minus 175 keeps the collider's left edge at -175 for any
        // width. For example, a width of 144 gives an offset of -103, so the collider spans -175
        // to -31.
        offset.x = size.x / 2 - 175;
        _txBest.GetComponent<BoxCollider2D>().offset = offset;

        if (XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen)
        {
            _btnSound.overrideSprite = _soundOnSprite;
        }
        else
        {
            _btnSound.overrideSprite = _soundOffSprite;
        }
    }

    public override void OnAnimEnterFinish()
    {
        base.OnAnimEnterFinish();

        // The interstitial is requested only after the entry animation has finished, not when the
        // layer is entered.
        UPLTVAdsHelper.Instance.ShowInterstitialAds();
    }

    public override void EventCloseLayer(bool isDelete)
    {
        base.EventCloseLayer(isDelete);
        // Balls under this layer are destroyed immediately, so they are gone before the close
        // animation plays and before the next layer is popped.
        Ball[] objBalls = GetComponentsInChildren<Ball>();
        for (int i = 0; i < objBalls.Length; i++)
        {
            DestroyImmediate(objBalls[i].gameObject);
        }
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();
        LayerMgr.Instance.PopLayer(_nextLayerControl);
    }

    #region OnBtnAction
    public void OnPlayAction()
    {
        switch (ResMgr.gamemode)
        {
            case GameMode.Advanced:
                _nextLayerControl = LayerType.GameLayer;
                break;

            case GameMode.Classic:
                _nextLayerControl = LayerType.GameLayer;
                break;

            case GameMode.RBGBall:
                _nextLayerControl = LayerType.GameRBGLayer;
                break;

            case GameMode.CatchCup:
                _nextLayerControl = LayerType.CatchCupLayer;
                break;
        }
        GetComponent<Animator>().SetTrigger("Replay");
        EventCloseLayer(false);
    }

    public void OnClickBack()
    {
        _nextLayerControl = LayerType.ModeLayer;
        GetComponent<Animator>().SetTrigger("Replay");
        EventCloseLayer(false);
    }

    public override void OnPressBack()
    {
        OnClickBack();
    }

    public void OnSoundAction()
    {
        bool isSoundOpen = XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen;
        XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen = !isSoundOpen;

        // The sprite follows the inverted old value, so sound that was off is now on and shows the
        // on sprite.
        if (!isSoundOpen)
        {
            _btnSound.overrideSprite = _soundOnSprite;
        }
        else
        {
            _btnSound.overrideSprite = _soundOffSprite;
        }
    }

    public void OnRankAction()
    {
        // This hands RankUrl to the platform through Application.OpenURL, and this layer stays
        // open.
        Application.OpenURL(RankUrl);
    }

    public void OnRateAction()
    {
        // RateLayer pops this layer again when it closes, so rating always returns here.
        _nextLayerControl = LayerType.RateLayer;
        GetComponent<Animator>().SetTrigger("Replay");
        EventCloseLayer(false);
    }
    #endregion
}
