/*
 * Holds the base game state. Each virtual Event method sets _gameStatus and often Time.timeScale,
 * so overrides should call base to keep the two in step. Pause is the only event that sets
 * timeScale to 0. Start, Restore, Resume, Restart, JumpMenu and GameOver set it to 1, while Revive
 * and Failed leave it as it is.
 */
using UnityEngine;

namespace XFramework
{
    public class XGame : MonoBehaviour
    {
        public enum GameStatus
        {
            Playing,    // 游戏中
            Pause,      // 暂停中
            Revive,     // 复活中留待扩展（目前未使用）
            Over,       // 游戏结束
            Wait        // 等待开始
        }

        public GameStatus _gameStatus;
        public int _currentScore;
        public int _currentReviveTime;

        #region ReadOnly Propertys

        public bool IsInPlaying
        {
            get
            {
                return _gameStatus == GameStatus.Playing;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// 初始化界面大小
        /// </summary>
        public virtual void InitSize()
        {
            //do nothing;
        }

        /// <summary>
        /// A fresh start zeroes the score and sets the revive count to 1.
        /// </summary>
        public virtual void EventGameStart()
        {
            _gameStatus = GameStatus.Playing;
            _currentScore = 0;
            _currentReviveTime = 1;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Unlike Start, Restore keeps the score and the revive count.
        /// </summary>
        public virtual void EventGameRestore()
        {
            _gameStatus = GameStatus.Playing;
            Time.timeScale = 1;
        }

        public virtual void EventGamePause()
        {
            _gameStatus = GameStatus.Pause;
            Time.timeScale = 0;
        }

        public virtual void EventGameResume()
        {
            _gameStatus = GameStatus.Playing;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Restart goes to Wait rather than Playing and leaves the revive count unchanged.
        /// </summary>
        public virtual void EventGameRestart()
        {
            _gameStatus = GameStatus.Wait;
            Time.timeScale = 1;
            _currentScore = 0;
        }

        /// <summary>
        /// If called while paused, timeScale stays 0 even though the status becomes Playing.
        /// </summary>
        public virtual void EventGameRevive()
        {
            _gameStatus = GameStatus.Playing;
        }

        public virtual void EventJumpMenu()
        {
            _gameStatus = GameStatus.Over;
            Time.timeScale = 1;
        }

        public virtual void EventGameFailed()
        {
            _gameStatus = GameStatus.Wait;
        }

        public virtual void EventGameOver()
        {
            _gameStatus = GameStatus.Over;
            Time.timeScale = 1;
        }

        #endregion
    }
}
