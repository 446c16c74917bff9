/*
 * Pause screen over a running game. On entry it clears its two action flags and syncs the sound
 * icon, and each button sets a flag and starts the close. When the close animation ends, the flags
 * choose between restarting the current mode's manager, jumping to its menu and resuming the
 * mode's game layer, each routed by ResMgr.gamemode.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class PauseLayer : XLayer
{
    public Image _btnSound;
    public Sprite _soundOnSprite;
    public Sprite _soundOffSprite;

    public bool _isReplay;
    public bool _isJumpHome;

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();

        // Both flags are reset on each entry, so a choice made during an earlier pause cannot
        // carry over into this one.
        _isReplay = false;
        _isJumpHome = false;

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
        UPLTVAdsHelper.Instance.ShowInterstitialAds();
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();

        // Replay is checked first, so if both flags were set the game restarts instead of jumping
        // home.
        if (_isReplay)
        {
            switch (ResMgr.gamemode)
            {
                case GameMode.Advanced:
                    BallMgr.Instance.EventGameRestart();
                    break;

                case GameMode.Classic:
                    BallMgr.Instance.EventGameRestart();
                    break;

                case GameMode.RBGBall:
                    RBGMgr.Instance.EventGameRestart();
                    break;

                case GameMode.CatchCup:
                    ManagerCatchCup.Instance.EventGameRestart();
                    break;
            }
        }
        else if (_isJumpHome)
        {
            switch (ResMgr.gamemode)
            {
                case GameMode.Advanced:
                    BallMgr.Instance.EventJumpMenu();
                    break;

                case GameMode.Classic:
                    BallMgr.Instance.EventJumpMenu();
                    break;

                case GameMode.RBGBall:
                    RBGMgr.Instance.EventJumpMenu();
                    break;

                case GameMode.CatchCup:
                    ManagerCatchCup.Instance.EventJumpMenu();
                    break;
            }
        }
        else
        {
            // When neither flag is set the game resumes. Game1010 has no case in any of the three
            // switches, so nothing follows the close in that mode.
            switch (ResMgr.gamemode)
            {
                case GameMode.Advanced:
                    LayerMgr.Instance._gameLayer.EventResumeLayer();
                    break;

                case GameMode.Classic:
                    LayerMgr.Instance._gameLayer.EventResumeLayer();
                    break;

                case GameMode.RBGBall:
                    LayerMgr.Instance._gameRBGLayer.EventResumeLayer();
                    break;

                case GameMode.CatchCup:
                    LayerMgr.Instance._gameCatchCupLayer.EventResumeLayer();
                    break;
            }
        }
    }

    public override void OnPressBack()
    {
        // The hardware back key counts as resume.
        OnResumeAction();
    }

    #region OnBtnAction
    public void OnSoundAction()
    {
        bool isSoundOpen = XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen;
        XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen = !isSoundOpen;

        // The icon follows the new state: if sound was off, it is now on and gets the on sprite.
        if (!isSoundOpen)
        {
            _btnSound.overrideSprite = _soundOnSprite;
        }
        else
        {
            _btnSound.overrideSprite = _soundOffSprite;
        }
    }

    public void OnResumeAction()
    {
        EventCloseLayer(false);
        // This is set after the close has started. OnAnimCloseFinish reads only this layer's
        // flags, so the order here does not change which branch runs.
        GameLayer._nextLayerControl = 0;
    }

    public void OnMenuAction()
    {
        // Only _isJumpHome is set here. _isReplay stays false from entry, so the home branch runs.
        _isJumpHome = true;
        EventCloseLayer(false);
    }

    public void OnReplayAction()
    {
        _isReplay = true;
        EventCloseLayer(false);
        // The replayed game ends on the game-over layer, as after a resume.
        GameLayer._nextLayerControl = 0;
    }
    #endregion
}
