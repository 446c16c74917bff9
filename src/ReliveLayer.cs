/*
 * Revive offer at the end of a run. The video button sets _isRelive and closes after half a
 * second, while skip or back closes at once. After the close animation, the mode's manager either
 * revives the run or ends it.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class ReliveLayer : XLayer
{
    [HideInInspector]
    public bool _isRelive;

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();
        _isRelive = false;
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();

        // Reviving is handled only for Classic, Advanced and RBG, so choosing revive in catch-cup
        // mode does nothing here.
        if (_isRelive)
        {
            switch (ResMgr.gamemode)
            {
                case GameMode.Classic:
                    BallMgr.Instance.EventGameRevive();
                    break;

                case GameMode.Advanced:
                    BallMgr.Instance.EventGameRevive();
                    break;

                case GameMode.RBGBall:
                    RBGMgr.Instance.EventGameRevive();
                    RBGMgr.Instance.CheckReadyToShoot();
                    RBGMgr.Instance._checLine.SetTrigger("fail");
                    break;
            }
        }
        else
        {
            // On skip, both BallMgr and RBGMgr get game over, whatever the current mode is.
            BallMgr.Instance.EventGameOver();
            RBGMgr.Instance.EventGameOver();
        }
    }

    public override void OnPressBack()
    {
        OnSkipAction();
    }
    #region OnBtnAction
    public void OnVideoAction()
    {
        _isRelive = true;
        Invoke("waitClose", 0.5f);
    }

    public void OnSkipAction()
    {
        _isRelive = false;
        EventCloseLayer(false);
    }

    public void waitClose()
    {
        EventCloseLayer(false);
    }
    #endregion
}
