/*
 * A lazy singleton for plain classes. On the first Instance access, reflection finds T's
 * parameterless non-public constructor, invokes it and caches the result; isActive is set at the
 * same moment.
 */
using System;
using System.Reflection;

/// <summary>
/// 单例模式。泛型非Mono类使用。
/// </summary>
namespace XFramework
{
    public abstract class XSingleton<T> where T : XSingleton<T>
    {

        protected static T instance;

        public static bool isActive = false;

        protected XSingleton()
        {

        }

        public virtual void Create()
        {

        }

        public static T Instance
        {
            get
            {
                if (instance == default(T))
                {
                    isActive = true;
                    // Only NonPublic constructors are searched, so a T with just a public
                    // parameterless constructor fails to be found.
                    ConstructorInfo[] ctors = typeof(T).GetConstructors
                        (BindingFlags.NonPublic |
                        BindingFlags.Instance);
                    ConstructorInfo ctor =
                        Array.Find(ctors,
                        c => c.GetParameters().Length == 0);
                    // Thrown on every access until T declares a private or protected parameterless
                    // constructor.
                    if (ctor == null)
                        throw new Exception("Non-public ctor() not found!");

                    instance = ctor.Invoke(null) as T;
                }
                return instance;
            }
        }
    }
}
