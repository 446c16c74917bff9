/// <summary>
/// The layers LayerMgr holds and pops.
/// </summary>
public enum LayerType
{
    SplashLayer,
    HomeLayer,
    ModeLayer,
    GameLayer,
    PauseLayer,
    OverLayer,
    ReliveLayer,
    RateLayer,
    GameRBGLayer,
    CatchCupLayer
}
