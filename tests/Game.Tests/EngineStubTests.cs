using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class EngineStubTests
{
    public class Recorder : MonoBehaviour
    {
        public static List<string> g_Calls = new List<string>();

        void Awake() { g_Calls.Add("Awake"); }
        void OnEnable() { g_Calls.Add("OnEnable"); }
        void Start() { g_Calls.Add("Start"); }
        void Update() { g_Calls.Add("Update"); }
        void OnDisable() { g_Calls.Add("OnDisable"); }
        void OnDestroy() { g_Calls.Add("OnDestroy"); }
    }

    public class Holder : MonoBehaviour
    {
        public Recorder m_Inner;
        public GameObject m_Outside;
        public List<Transform> m_Parts = new List<Transform>();
    }

    public EngineStubTests()
    {
        EngineLoop.Reset();
        Recorder.g_Calls.Clear();
    }

    [Fact]
    public void SceneObjectsWakeAtEndSceneAndStartBeforeFirstUpdate()
    {
        EngineLoop.BeginScene();
        GameObject go = new GameObject("Scripted");
        go.AddComponent<Recorder>();
        Assert.Empty(Recorder.g_Calls);
        EngineLoop.EndScene();
        Assert.Equal(new[] { "Awake", "OnEnable" }, Recorder.g_Calls);

        EngineLoop.Step(0.1f);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, Recorder.g_Calls);

        go.SetActive(false);
        EngineLoop.Step(0.1f);
        Assert.Equal("OnDisable", Recorder.g_Calls[Recorder.g_Calls.Count - 1]);
        Assert.Single(Recorder.g_Calls.FindAll(c => c == "Update"));
    }

    [Fact]
    public void DestroyHappensAtEndOfFrameAndThenEqualsNull()
    {
        GameObject go = new GameObject("Doomed");
        Recorder r = go.AddComponent<Recorder>();
        Object.Destroy(go);
        Assert.True(go != null);

        EngineLoop.Step(0.1f);
        Assert.True(go == null);
        Assert.True(r == null);
        Assert.False(go);
        Assert.Contains("OnDestroy", Recorder.g_Calls);
        Assert.Null(Object.FindObjectOfType<Recorder>());
    }

    [Fact]
    public void InstantiatePointsInnerReferencesAtTheClones()
    {
        GameObject outside = new GameObject("Outside");
        GameObject prefab = new GameObject("Prefab");
        GameObject child = new GameObject("Child");
        child.transform.SetParent(prefab.transform, false);
        Holder holder = prefab.AddComponent<Holder>();
        holder.m_Inner = child.AddComponent<Recorder>();
        holder.m_Outside = outside;
        holder.m_Parts.Add(child.transform);

        GameObject clone = Object.Instantiate(prefab, outside.transform);
        Holder cloned = clone.GetComponent<Holder>();

        Assert.Same(outside.transform, clone.transform.parent);
        Assert.NotSame(holder, cloned);
        Assert.Same(clone.transform.GetChild(0).GetComponent<Recorder>(), cloned.m_Inner);
        Assert.Same(outside, cloned.m_Outside);
        Assert.NotSame(holder.m_Parts, cloned.m_Parts);
        Assert.Same(clone.transform.GetChild(0), cloned.m_Parts[0]);
    }

    [Fact]
    public void TweenReachesItsEndOverFramesAndCallsOnComplete()
    {
        Vector2 value = Vector2.zero;
        bool completed = false;
        DOTween.To(() => value, v => value = v, new Vector2(10f, 20f), 1f).SetEase(Ease.Linear).OnComplete(() => completed = true);

        EngineLoop.Step(0.5f);
        Assert.Equal(5f, value.x, 3);
        Assert.False(completed);

        EngineLoop.Step(0.6f);
        Assert.Equal(new Vector2(10f, 20f), value);
        Assert.True(completed);
    }
}
