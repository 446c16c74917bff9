using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// Shared resources: the chosen game mode, the layer numbers the balls and lines are put on, and the
    /// screen and camera sizes that the break effects use to turn a screen fraction into a world position.
    /// </summary>
    public class ResMgr : XMonoSingleton<ResMgr>
    {
        public static GameMode gamemode = GameMode.Classic;

        // Unity's built-in UI layer holds the walls.
        public const int LayerUI = 5;
        public const int LayerBall = 8;
        public const int LayerBallPre = 9;
        public const int LayerLineFail = 10;

        /// <summary>
        /// Screen size in pixels.
        /// </summary>
        public Vector2 ScreenSize
        {
            get
            {
                return new Vector2(Screen.width, Screen.height);
            }
        }

        /// <summary>
        /// What the main camera sees, in world units: twice the orthographic size high, times the aspect wide.
        /// </summary>
        public Vector2 MainCameraSize
        {
            get
            {
                Camera cam = Camera.main;
                float height = cam.orthographicSize * 2;
                return new Vector2(height * cam.aspect, height);
            }
        }
    }
}
