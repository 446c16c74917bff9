/*
 * Scene-wide registry of the UI layers. On Start it frees unused assets and calls InitSize on
 * every layer assigned in this scene, then shows ModeLayer at once when there is no splash layer.
 * PopLayer enters the matching layer if this scene has it, and otherwise loads the scene for that
 * layer type asynchronously. CanvasSize is read from this object's RectTransform when first
 * needed.
 */
using XFramework;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LayerMgr : XMonoSingleton<LayerMgr>
{
    public SplashLayer _splashLayer;
    public HomeLayer _homeLayer;
    public ModeLayer _modeLayer;
    public GameLayer _gameLayer;
    public PauseLayer _pauseLayer;
    public OverLayer _overLayer;
    public ReliveLayer _reliveLayer;
    public RateLayer _rateLayer;

    public GameRBGLayer _gameRBGLayer;

    public CatchCupLayer _gameCatchCupLayer;

    public static LayerType nextLayer;

    [HideInInspector]
    Vector2 _canvasSize;
    public Vector2 CanvasSize
    {
        get
        {
            // A zero size counts as not yet read, so a canvas whose size really is zero is read
            // again on every call.
            if (_canvasSize.Equals(Vector2.zero))
            {
                _canvasSize = GetComponent<RectTransform>().sizeDelta;
            }
            return _canvasSize;
        }
    }

    XLayer GetLayerByType(LayerType type)
    {
        switch (type)
        {
            case LayerType.SplashLayer:
                return _splashLayer;
            case LayerType.HomeLayer:
                return _homeLayer;
            case LayerType.GameLayer:
                return _gameLayer;
            case LayerType.PauseLayer:
                return _pauseLayer;
            case LayerType.OverLayer:
                return _overLayer;
            case LayerType.ReliveLayer:
                return _reliveLayer;
            case LayerType.RateLayer:
                return _rateLayer;
            case LayerType.ModeLayer:
                return _modeLayer;
            case LayerType.GameRBGLayer:
                return _gameRBGLayer;
            case LayerType.CatchCupLayer:
                return _gameCatchCupLayer;
        }
        // An unmapped type, or a field left unassigned, yields null, which PopLayer treats as a
        // layer in another scene.
        return null;
    }

    public enum SceneType
    {
        SplashScene,
        GameScene
    }

    int GetSceneIndexByLayer(LayerType type)
    {
        // Only SplashLayer maps to scene index 0; every other type maps to 1, following the
        // SceneType order.
        switch (type)
        {
            case LayerType.SplashLayer:
                return (int)SceneType.SplashScene;
        }
        return (int)SceneType.GameScene;
    }

    public void Start()
    {
        Resources.UnloadUnusedAssets();
        if (_splashLayer != null)
        {
            _splashLayer.InitSize();
        }
        if (_homeLayer != null)
        {
            _homeLayer.InitSize();
        }
        if (_gameLayer != null)
        {
            _gameLayer.InitSize();
        }
        if (_pauseLayer != null)
        {
            _pauseLayer.InitSize();
        }
        if (_overLayer != null)
        {
            _overLayer.InitSize();
        }
        if (_reliveLayer != null)
        {
            _reliveLayer.InitSize();
        }
        if (_rateLayer != null)
        {
            _rateLayer.InitSize();
        }
        if (_modeLayer != null)
        {
            _modeLayer.InitSize();
        }
        if (_gameCatchCupLayer != null)
        {
            _gameCatchCupLayer.InitSize();
        }
        if (_gameRBGLayer != null)
        {
            _gameRBGLayer.InitSize();
        }
        
        // Without a splash layer this scene starts at ModeLayer; if ModeLayer is also unassigned,
        // PopLayer loads the game scene instead.
        if (_splashLayer == null)
        {
            PopLayer(LayerType.ModeLayer);
        }
    }

    public void PopLayer(LayerType type)
    {
        XLayer l = GetLayerByType(type);
        if (l == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GetSceneIndexByLayer(type));
        }
        else
        {
            l.EventEnterLayer();
        }
    }

}
