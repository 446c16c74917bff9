/*
 * Hooks the catch-cup game into the layer framework: entering starts a new game and disables the
 * UI camera, finishing the enter animation shortens the physics step, and finishing the close
 * animation restores that step, re-enables the camera and pops to the next layer.
 */
using UnityEngine;
using XFramework;
using DG.Tweening;

public class CatchCupLayer : XGameLayer
{
    public LayerType _nextLayer;

    // Use this for initialization
    void Start()
    {
        _nextLayer = LayerType.ModeLayer;
    }

    public override void EventPauseLayer()
    {
        base.EventPauseLayer();
    }

    public override void EventEnterLayer()
    {
        base.EventEnterLayer();

        ManagerCatchCup.Instance.InitializeGame();
        ManagerCatchCup.Instance._UICamera.enabled = false;
    }

    public override void OnAnimEnterFinish()
    {
        base.OnAnimEnterFinish();

        _nextLayer = LayerType.ModeLayer;
        // A 0.007 s fixed step runs physics more often while the game plays; OnAnimCloseFinish
        // puts back 0.02 s.
        Time.fixedDeltaTime = 0.007f;
    }

    public override void OnAnimCloseFinish()
    {
        base.OnAnimCloseFinish();
        XFramework.XMonoSingleton<LayerMgr>.Instance.PopLayer(_nextLayer);
        Time.fixedDeltaTime = 0.02f;
        ManagerCatchCup.Instance._UICamera.enabled = true;
    }

    public override void OnPressBack()
    {
        EventPauseLayer(); 
    }

    public override void EventCloseLayer(bool isDelete)
    {
        _isDeleteLayer = isDelete;
        GetComponent<Animator>().SetTrigger("fail");
    }

}
