// Stands in for UnityEngine.Events.UnityEventBase: the runtime listener list of an event (not serialized, so clones start empty).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        internal List<Delegate> Listeners
        {
            get { return m_Listeners ?? (m_Listeners = new List<Delegate>()); }
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        public int GetListenerCount()
        {
            return Listeners.Count;
        }

        internal void AddDelegate(Delegate d)
        {
            Listeners.Add(d);
        }

        internal void RemoveDelegate(Delegate d)
        {
            int index = Listeners.LastIndexOf(d);
            if (index >= 0)
            {
                Listeners.RemoveAt(index);
            }
        }

        // Calls every listener in order (an exception goes to the caller, as in Unity).
        internal void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate d in Listeners.ToArray())
            {
                call(d);
            }
        }
    }
}
