// Stand-in for UnityEngine.Events: UnityEvent and UnityAction with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Only listeners added at run time are kept; Unity's UnityEvent also invokes the persistent
    /// listeners set in the Inspector, which this stub has no place for.
    /// </summary>
    public class UnityEvent : ICopyable
    {
        List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) Runtime.Run(() => a()); }

        object ICopyable.Copy()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy._listeners = new List<UnityAction>(_listeners);
            return copy;
        }
    }

    public class UnityEvent<T0> : ICopyable
    {
        List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { _listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in _listeners.ToArray()) Runtime.Run(() => a(arg0)); }

        object ICopyable.Copy()
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy._listeners = new List<UnityAction<T0>>(_listeners);
            return copy;
        }
    }
}
