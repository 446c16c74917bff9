/// <summary>
/// The game chosen in the mode picker.
/// </summary>
public enum GameMode
{
    Classic,
    Advanced,
    RBGBall,
    Game1010,
    CatchCup
}
