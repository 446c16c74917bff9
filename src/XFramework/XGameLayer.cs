/*
 * A layer for the game screen that passes size setup, pause and resume on to its XGame. When the
 * enter animation finishes, ResMgr.gamemode decides whether to restore a continued game or start a
 * new one. The score displays are then refreshed through two empty virtual hooks. The back key
 * routes to EventPauseLayer, which pauses the game and asks LayerMgr to pop the pause layer.
 */
using UnityEngine;

namespace XFramework
{
    public class XGameLayer : XLayer
    {
        public XGame _gameWorld;

        #region Events

        /// <summary>
        /// 初始化界面大小
        /// </summary>
        public override void InitSize()
        {
            base.InitSize();
            _gameWorld.InitSize();
        }

        /// <summary>
        /// 暂停游戏界面事件
        /// </summary>
        public virtual void EventPauseLayer()
        {
            // Back presses while paused, over or waiting return here and open no second pause
            // layer.
            if (!_gameWorld.IsInPlaying) { return; }

            _gameWorld.EventGamePause();
            LayerMgr.Instance.PopLayer(LayerType.PauseLayer);
        }

        /// <summary>
        /// 继续游戏界面事件
        /// </summary>
        public virtual void EventResumeLayer()
        {
            // Sets Playing and timeScale 1 whatever the current status is.
            _gameWorld.EventGameResume();
        }

        /// <summary>
        /// 动画进入完成后开始（回调）
        /// </summary>
        public override void OnAnimEnterFinish()
        {
            base.OnAnimEnterFinish();
            // Classic, Advanced and RBGBall each check their own saved-game flag. CatchCup always
            // starts fresh, and any other mode calls neither, leaving the status unchanged.
            switch (ResMgr.gamemode)
            {
                case GameMode.Classic:
                    if (RecordMgr.Instance.IsGameContinue) _gameWorld.EventGameRestore();
                    else _gameWorld.EventGameStart();
                    break;
                case GameMode.Advanced:
                    if (RecordMgr.Instance.IsGameContinueAdvanced) _gameWorld.EventGameRestore();
                    else _gameWorld.EventGameStart();
                    break;
                case GameMode.RBGBall:
                    if (RecordMgr.Instance.IsGameContinueRBG) _gameWorld.EventGameRestore();
                    else _gameWorld.EventGameStart();
                    break;
                case GameMode.CatchCup:
                    _gameWorld.EventGameStart();
                    break;
                default:
                    break;
            }
            // Both refreshes run for every mode, after the status is set.
            UpdateScore();
            UpdateBestScore();
        }

        /// <summary>
        /// 某个层被按下了返回键
        /// </summary>
        public override void OnPressBack()
        {
            EventPauseLayer();
        }

        /// <summary>
        /// 分数更新了
        /// </summary>
        public virtual void UpdateScore()
        {

        }

        /// <summary>
        /// 最高分数更新了
        /// </summary>
        public virtual void UpdateBestScore()
        {

        }
        #endregion
    }
}
