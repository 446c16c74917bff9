/*
 * A singleton that, on Awake while Services is active, clears both of its flags unless DEBUG_EXE
 * is set. It adds a global FPS manager through Services only when isShowFPS is still on and no FPS
 * exists. So without DEBUG_EXE, no FPS manager is added.
 */
using UnityEngine;

namespace XFramework
{
    public class XDebug : XMonoSingleton<XDebug>
    {
        public bool DEBUG_EXE = false;
        public bool isShowFPS = false;

        void Awake()
        {
            if( Services.isActive )
            {
                CheckDebug();
            }
        }

        public virtual void CheckDebug()
        {
            if (!DEBUG_EXE ) 
			{
				SetDebugOff();
			}

            if (isShowFPS && FindObjectOfType<FPS>() == null)
            {
                Services.Instance.AddGlobalMgr<FPS>();
            }
        }

        protected virtual void SetDebugOff()
        {
            DEBUG_EXE = false;
            isShowFPS = false;
        }
    }
}
