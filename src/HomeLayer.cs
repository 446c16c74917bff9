/*
 * Home-screen layer. It sizes its four boundary colliders to the canvas, keeps the sound button
 * icon in step with SpeakerMgr, and runs an auto-swinging arrow while shown. Choosing a mode
 * stores it in ResMgr.gamemode and fires the animator's play trigger. Closing stops the arrow and
 * destroys the ball group, and once the close animation ends ModeLayer is shown. The animator is
 * switched off after the enter animation and back on wherever another animation must play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeLayer : XFramework.XLayer {

    public BoxCollider2D _collisionUp;
    public BoxCollider2D _collisionDown;
    public BoxCollider2D _collisionLeft;
    public BoxCollider2D _collisionRight;
    public AutoArow _arow;

    public GameObject _balls;

    public Image _btnPlay;
    public Image _btnSound;
    public Sprite _playSprite;
    public Sprite _soundOnSprite;
    public Sprite _soundOffSprite;
     

    public override void InitSize()
    {
        base.InitSize();
        Vector2 size = _collisionUp.size;
        size.x = XFramework.XMonoSingleton<LayerMgr>.Instance.CanvasSize.x;
        _collisionUp.size = size;

        size = _collisionDown.size;
        // The bottom collider is made 100 wider than the canvas; the top matches the width exactly
        // and the sides match the height.
        size.x = XFramework.XMonoSingleton<LayerMgr>.Instance.CanvasSize.x + 100;
        _collisionDown.size = size;

        size = _collisionLeft.size;
        size.y = XFramework.XMonoSingleton<LayerMgr>.Instance.CanvasSize.y;
        _collisionLeft.size = size;

        size = _collisionRight.size;
        size.y = XFramework.XMonoSingleton<LayerMgr>.Instance.CanvasSize.y;
        _collisionRight.size = size;
    }

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();
        if (XFramework.XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen)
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
        GetComponent<Animator>().enabled = false;
        _arow.StartShooting();
    }

    public override void EventCloseLayer(bool isDelete)
    {
        base.EventCloseLayer(isDelete);
        _arow.FinishShooting();
        // DestroyImmediate removes the ball group within this call rather than at the end of the
        // frame.
        DestroyImmediate(_balls);
        GetComponent<Animator>().enabled = true;
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();
        XFramework.XMonoSingleton<LayerMgr>.Instance.PopLayer(LayerType.ModeLayer);
        GetComponent<Animator>().enabled = true;
    }

    public override void OnPressBack()
    {
        
    }

    public void OnPlayAction()
    {
        EventCloseLayer(false);
        
    }

    public void OnSoundAction()
    {
        // The old value picks the icon: sound that was off is now on, so it gets the on sprite.
        bool open = XFramework.XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen;
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.IsEffectOpen = !open;
        if (!open)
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
        // Opens the address held in OverLayer.RankUrl.
        Application.OpenURL(OverLayer.RankUrl);
    }

    public void OnRateAction()
    {
        
    }

    public void ChooseModeClassic()
    {
        XFramework.ResMgr.gamemode = GameMode.Classic;
        // The animator was turned off when the enter animation finished.
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetTrigger("play");
    }

    public void ChooseModeAdvanced()
    {
        XFramework.ResMgr.gamemode = GameMode.Advanced;
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetTrigger("play");
    }
}
