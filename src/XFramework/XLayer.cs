/*
 * A base screen layer. It shows itself on enter and starts a close animation by setting the
 * Animator's aimStatus to 1. It hides its GameObject only when the OnAnimCloseFinish callback
 * arrives. Each frame, Escape is passed to the overridable OnPressBack.
 */
using UnityEngine;

namespace XFramework
{
    public class XLayer : MonoBehaviour
    {

        /// <summary>
        /// EventCloseLayer only records the caller's wish here; no shown code reads it.
        /// </summary>
        [HideInInspector]
        public bool _isDeleteLayer = false;

        void Update()
        {

            // Update is not called on inactive GameObjects, so hidden layers ignore Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnPressBack();
            }
        }

        #region Events
        /// <summary>
        /// 初始化界面大小
        /// </summary>
        public virtual void InitSize()
        {
            //do nothing;
        }

        /// <summary>
        /// 进入层（显示该层）
        /// </summary>
        public virtual void EventEnterLayer()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭的时候响应
        /// </summary>
        /// <param name="isDelete">True:表示关掉的时候需要自动删除Layer</param>
        public virtual void EventCloseLayer(bool isDelete)
        {
            _isDeleteLayer = isDelete;

            // Requires an Animator on this GameObject; the object stays active until
            // OnAnimCloseFinish.
            gameObject.GetComponent<Animator>().SetInteger("aimStatus", 1);
        }

        /// <summary>
        /// 动画进入完成后开始（回调）
        /// </summary>
        public virtual void OnAnimEnterFinish()
        {
        }

        /// <summary>
        /// 动画关闭完成后开始（回调）
        /// </summary>
        public virtual void OnAnimCloseFinish()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 某层被按下了返回键
        /// </summary>
        public virtual void OnPressBack()
        {

        }
        #endregion
    }
}
