/*
 * Star-rating popup. Tapping star N lights stars 1 through N with the on sprite, swaps the caption
 * image and closes half a second later. Whichever way it closes, it ends by popping the game-over
 * layer.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class RateLayer : XLayer
{
    public Image _btnStar1;
    public Image _btnStar2;
    public Image _btnStar3;
    public Image _btnStar4;
    public Image _btnStar5;

    public Image _imText;

    public Sprite _starOnSprite;
    public Sprite _textSprite;

    public override void OnAnimEnterFinish()
    {
        base.OnAnimEnterFinish();
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();

        // Every close, rated or not, returns to OverLayer, whose rate button opened this layer.
        LayerMgr.Instance.PopLayer(LayerType.OverLayer);
    }

    public override void OnPressBack()
    {
        OnCloseAction();
    }

    #region OnBtnAction
    public void OnCloseAction()
    {
        EventCloseLayer(false);
    }

    public void OnStar1Action()
    {
        _imText.overrideSprite = _textSprite;
        _btnStar1.overrideSprite = _starOnSprite;

        // Invoke looks the method up by its name string, so renaming OnCloseAction silently breaks
        // this delay. The half second lets the lit stars show before the close animation starts.
        Invoke("OnCloseAction", 0.5f);
    }

    public void OnStar2Action()
    {
        _imText.overrideSprite = _textSprite;
        _btnStar1.overrideSprite = _starOnSprite;
        _btnStar2.overrideSprite = _starOnSprite;

        Invoke("OnCloseAction", 0.5f);
    }

    public void OnStar3Action()
    {
        _imText.overrideSprite = _textSprite;
        _btnStar1.overrideSprite = _starOnSprite;
        _btnStar2.overrideSprite = _starOnSprite;
        _btnStar3.overrideSprite = _starOnSprite;

        Invoke("OnCloseAction", 0.5f);
    }

    public void OnStar4Action()
    {
        _imText.overrideSprite = _textSprite;
        _btnStar1.overrideSprite = _starOnSprite;
        _btnStar2.overrideSprite = _starOnSprite;
        _btnStar3.overrideSprite = _starOnSprite;
        _btnStar4.overrideSprite = _starOnSprite;

        Invoke("OnCloseAction", 0.5f);
    }

    /// <summary>
    /// Five stars light every button, and each lower handler lights one fewer, counting from the
    /// left.
    /// </summary>
    public void OnStar5Action()
    {
        _imText.overrideSprite = _textSprite;
        _btnStar1.overrideSprite = _starOnSprite;
        _btnStar2.overrideSprite = _starOnSprite;
        _btnStar3.overrideSprite = _starOnSprite;
        _btnStar4.overrideSprite = _starOnSprite;
        _btnStar5.overrideSprite = _starOnSprite;

        Invoke("OnCloseAction", 0.5f);
    }
    #endregion
}
