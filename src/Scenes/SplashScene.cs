using UnityEngine;

/// <summary>
/// Scene 0: the canvas with LayerMgr and the splash layer only. The splash pops the mode layer, which this
/// scene lacks, so LayerMgr loads the game scene.
/// </summary>
public static class SplashScene
{
    public static void Build()
    {
        GameObject canvas = GameScene.Canvas();
        LayerMgr layers = canvas.AddComponent<LayerMgr>();
        layers._splashLayer = SceneParts.Add<SplashLayer>("SplashLayer", canvas.transform);
        SceneParts.Size(layers._splashLayer, SceneParts.CanvasWidth, SceneParts.CanvasHeight);
    }
}
