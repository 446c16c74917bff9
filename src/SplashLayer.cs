/*
 * After 2.5 seconds the splash pops the mode-selection layer, calling StartJump by its name
 * string.
 */
using UnityEngine;
using XFramework;

public class SplashLayer : XLayer
{
    void Start()
    {
        Invoke("StartJump", 2.5f);
    }

    void StartJump()
    {
        LayerMgr.Instance.PopLayer(LayerType.ModeLayer);
    }
}
