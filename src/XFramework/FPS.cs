using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// Measures frames per second over each half second of real time.
    /// </summary>
    public class FPS : MonoBehaviour
    {
        public float _fps;

        private int _frames;
        private float _elapsed;

        void Update()
        {
            _frames++;
            // Unscaled, so a paused game still measures.
            _elapsed += Time.unscaledDeltaTime;
            if (_elapsed >= 0.5f)
            {
                _fps = _frames / _elapsed;
                _frames = 0;
                _elapsed = 0;
            }
        }
    }
}
