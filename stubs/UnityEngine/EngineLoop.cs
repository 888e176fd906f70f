// Part of the engine stand-in: the frame loop that the host and the tests drive (scene building, Start/Update/LateUpdate, coroutines, tweens, deferred Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        sealed class PendingDestroy
        {
            public Object m_Target;
            public float m_Time;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> g_Components = new List<Component>();
        static readonly List<MonoBehaviour> g_StartQueue = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> g_Destroys = new List<PendingDestroy>();
        static readonly List<Exception> g_Exceptions = new List<Exception>();
        static int g_SceneDepth;
        internal static int s_CloneDepth;

        public static int FrameCount { get; private set; }

        // Exceptions thrown by scripts (logged and swallowed like Unity does) since the last Reset.
        public static IReadOnlyList<Exception> LoggedExceptions
        {
            get { return g_Exceptions; }
        }

        public static IEnumerable<GameObject> AllRootObjects
        {
            get
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        yield return go;
                    }
                }
            }
        }

        static bool Suspended
        {
            get { return g_SceneDepth > 0 || s_CloneDepth > 0; }
        }

        // Until EndScene, new objects and components get no Awake/OnEnable (the builder wires fields first).
        public static void BeginScene()
        {
            g_SceneDepth++;
        }

        public static void EndScene()
        {
            if (g_SceneDepth > 0)
            {
                g_SceneDepth--;
            }
            if (g_SceneDepth == 0)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.m_Transform.m_Parent == null)
                    {
                        ActivateTree(go);
                    }
                }
            }
        }

        public static void Step(float deltaTime)
        {
            FrameCount++;
            Time.Advance(deltaTime);
            // Every queued async load is finished within this single step. In Unity an additive
            // async load can take several frames before isDone turns true.
            Application.RunPendingLoads();
            RunStarts();
            // FixedUpdate runs exactly once per Step here, whatever deltaTime is. Unity runs it on
            // a fixed timestep, so a frame may call it zero times or several times.
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runnable(mb))
                {
                    LifeCycle.Call(mb, LifeCycle.Get(mb.GetType()).FixedUpdate);
                }
            }
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runnable(mb))
                {
                    LifeCycle.Call(mb, LifeCycle.Get(mb.GetType()).Update);
                }
            }
            Coroutines.Tick();
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runnable(mb))
                {
                    LifeCycle.Call(mb, LifeCycle.Get(mb.GetType()).LateUpdate);
                }
            }
            RunDestroys();
        }

        // Destroys every object without callbacks and clears all stand-in state, so a test starts clean.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
            }
            foreach (Component c in g_Components)
            {
                c.m_Destroyed = true;
            }
            s_Objects.Clear();
            g_Components.Clear();
            g_StartQueue.Clear();
            g_Destroys.Clear();
            g_Exceptions.Clear();
            g_SceneDepth = 0;
            s_CloneDepth = 0;
            FrameCount = 0;
            Coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            Time.ResetState();
            PlayerPrefs.ResetState();
            Application.ResetState();
            Resources.ResetState();
            I2.Loc.LocalizationManager.ResetState();
            Soomla.Store.SoomlaStore.ResetState();
            Soomla.Store.StoreEvents.ResetState();
            AUP.SharePlugin.ResetState();
            AUP.UtilsPlugin.ResetState();
            // Unity seeds its generator with a different value on each launch. Here every reset
            // restarts the same sequence.
            Random.InitState(0);    // a reset world starts from the same random state, so a run can be repeated
        }

        // Calls OnApplicationPause(bool) on every active script, as Unity does when the app loses or gains focus.
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Scripts())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy)
                {
                    LifeCycle.Call(mb, LifeCycle.Get(mb.GetType()).OnApplicationPause, paused);
                }
            }
        }

        static MonoBehaviour[] Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (Component c in g_Components)
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    scripts.Add(mb);
                }
            }
            return scripts.ToArray();
        }

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Started && mb.enabled && mb.m_GameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            while (g_StartQueue.Count > 0)
            {
                MonoBehaviour[] pending = g_StartQueue.ToArray();
                g_StartQueue.Clear();
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.m_Started && !mb.m_Destroyed && mb.m_OnEnableCalled)
                    {
                        mb.m_Started = true;
                        LifeCycle.Call(mb, LifeCycle.Get(mb.GetType()).Start);
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            g_Components.Add(c);
        }

        internal static void LogException(Exception e)
        {
            g_Exceptions.Add(e);
        }

        internal static IEnumerable<Object> FindLiveObjects(Type type, bool includeInactive = false)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
                yield break;
            }
            foreach (Component c in g_Components.ToArray())
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && (includeInactive || c.m_GameObject.activeInHierarchy))
                {
                    yield return c;
                }
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!Suspended && c.m_GameObject.activeInHierarchy)
            {
                ActivateComponent(c);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (Suspended || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                ActivateComponent(b);
            }
            else if (b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                LifeCycle.Call(b, LifeCycle.Get(b.GetType()).OnDisable);
            }
        }

        static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            LifeCycle.Methods m = LifeCycle.Get(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                LifeCycle.Call(c, m.Awake);
            }
            if (c is Behaviour b && b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                LifeCycle.Call(b, m.OnEnable);
                if (b is MonoBehaviour mb && !mb.m_Started)
                {
                    g_StartQueue.Add(mb);
                }
            }
        }

        // Awake/OnEnable for everything under go that has become active in the hierarchy.
        internal static void ActivateTree(GameObject go)
        {
            if (Suspended || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                ActivateComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                ActivateTree(child.m_GameObject);
            }
        }

        // OnDisable for everything under go that has left the active hierarchy; its coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_OnEnableCalled)
                {
                    b.m_OnEnableCalled = false;
                    LifeCycle.Call(b, LifeCycle.Get(b.GetType()).OnDisable);
                }
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DeactivateTree(child.m_GameObject);
            }
        }

        internal static void NotifyDimensionsChanged(GameObject go)
        {
            if (Suspended || go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken)
                {
                    LifeCycle.Call(c, LifeCycle.Get(c.GetType()).OnRectTransformDimensionsChange);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            g_Destroys.Add(new PendingDestroy { m_Target = obj, m_Time = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in g_Destroys.ToArray())
            {
                if (Time.time >= d.m_Time)
                {
                    g_Destroys.Remove(d);
                    if (!d.m_Target.m_Destroyed)
                    {
                        DestroyNow(d.m_Target);
                    }
                }
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            g_Components.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                DestroyTree(go);
                go.m_Transform.AttachTo(null);
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + t.name);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_OnEnableCalled)
                {
                    b.m_OnEnableCalled = false;
                    LifeCycle.Call(b, LifeCycle.Get(b.GetType()).OnDisable);
                }
                if (c.m_Awoken)
                {
                    LifeCycle.Call(c, LifeCycle.Get(c.GetType()).OnDestroy);
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken && !c.m_Destroyed)
                {
                    LifeCycle.Call(c, LifeCycle.Get(c.GetType()).OnDestroy);
                }
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            go.m_Destroyed = true;
        }
    }
}
