using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// Holds the global managers; XDebug checks that it is active before applying its switches.
    /// </summary>
    public class Services : XMonoSingleton<Services>
    {
        /// <summary>
        /// Adds the manager to this object and returns it.
        /// </summary>
        public T AddGlobalMgr<T>() where T : Component
        {
            return gameObject.AddComponent<T>();
        }
    }
}
