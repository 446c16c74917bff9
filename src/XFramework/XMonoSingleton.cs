/*
 * A generic MonoBehaviour singleton. Instance returns the cached T, or finds one in the scene, or
 * adds one to a GameObject named after the type. OnDestroy clears the cache, so the next access
 * searches again. Each closed type T has its own instance and isActive, because statics are per
 * generic instantiation.
 */
using UnityEngine;

namespace XFramework
{
    public abstract class XMonoSingleton<T> : MonoBehaviour where T : XMonoSingleton<T>
    {
        protected static T instance;

        public static  bool isActive = false;

        private void Awake()
        {
            // The copy found first stays, as Instance returns it; every other copy removes its own
            // GameObject, also when they wake in the same frame.
            if (FindObjectOfType<T>() != this)
            {
                Destroy(gameObject);
                return;
            }
            // Set only on the surviving copy and never cleared, not even by OnDestroy.
            isActive = true;
        }

        public void Create()
        {

        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (FindObjectsOfType<T>().Length > 1)
                    {
                        return instance;
                    }
                    if (instance == null)
                    {
                        string instanceName = typeof(T).Name;
                        // A GameObject already named after T is reused before a new one is made;
                        // for T = XDebug the name is XDebug.
                        GameObject instanceGO = GameObject.Find(instanceName);
                        if (instanceGO == null)
                        {
                            instanceGO = new GameObject(instanceName);
                        }
                        instance = instanceGO.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected virtual void OnDestroy()
        {
            instance = null;
        }
    }
}
