using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Velletra.Tests.UnityCore
{
    /// <summary>The lifecycle rules of the Unity stand-in that the program's scripts rely on.</summary>
    [Collection("UnityEngine")]
    public class EngineLifecycleTests
    {
        public EngineLifecycleTests()
        {
            Player.Reset();
        }

        static readonly List<string> Calls = new List<string>();

        class Recorder : MonoBehaviour
        {
            void Awake() { Calls.Add("Awake"); }
            void OnEnable() { Calls.Add("OnEnable"); }
            void Start() { Calls.Add("Start"); }
            void Update() { Calls.Add("Update"); }
            void LateUpdate() { Calls.Add("LateUpdate"); }
            void OnDisable() { Calls.Add("OnDisable"); }
            void OnDestroy() { Calls.Add("OnDestroy"); }
        }

        class Holder : MonoBehaviour
        {
            [SerializeField] GameObject child;
            public Holder outside;
            public GameObject Child { get { return child; } set { child = value; } }
        }

        class Ticker : MonoBehaviour
        {
            public int Ticks;

            public IEnumerator Tick()
            {
                while (true)
                {
                    yield return Nested();
                }
            }

            IEnumerator Nested()
            {
                Ticks++;
                yield return null;
            }
        }

        class AsyncStarter : MonoBehaviour
        {
            public int ThreadAfterAwait = -1;

            async void Start()
            {
                await Task.Run(() => Thread.Sleep(10));
                ThreadAfterAwait = Thread.CurrentThread.ManagedThreadId;
            }
        }

        [Fact]
        public void AwakeAndOnEnableRunOnAddStartBeforeFirstUpdateAndDisableOnDeactivate()
        {
            lock (Calls)
            {
                Calls.Clear();
                GameObject go = new GameObject("a");
                go.AddComponent<Recorder>();
                Assert.Equal(new[] { "Awake", "OnEnable" }, Calls);
                Player.Frame(0.02f);
                Player.Frame(0.02f);
                go.SetActive(false);
                Player.Frame(0.02f);
                Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "Update", "LateUpdate", "OnDisable" }, Calls);
            }
        }

        [Fact]
        public void DestroyIsDeferredToTheEndOfTheFrameAndThenTheObjectEqualsNull()
        {
            lock (Calls)
            {
                Calls.Clear();
                GameObject parent = new GameObject("p");
                GameObject child = new GameObject("c");
                child.transform.SetParent(parent.transform);
                Recorder r = child.AddComponent<Recorder>();
                Object.Destroy(parent);
                Assert.True(parent != null && r);
                Player.Frame(0.02f);
                Assert.True(parent == null);
                Assert.False(r);
                Assert.True(child.Equals(null));
                Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" }, Calls);
            }
        }

        [Fact]
        public void InstantiateRemapsReferencesInsideTheCloneAndKeepsOutsideOnes()
        {
            Holder outside = new GameObject("outside").AddComponent<Holder>();
            GameObject prefab = AssetRegistry.NewPrefab("prefab");
            GameObject child = new GameObject("child");
            child.transform.SetParent(prefab.transform, false);
            Holder holder = prefab.AddComponent<Holder>();
            holder.Child = child;
            holder.outside = outside;

            Holder clone = Object.Instantiate(holder);

            Assert.NotSame(holder, clone);
            Assert.Same(clone.transform.Find("child").gameObject, clone.Child);
            Assert.Same(outside, clone.outside);
            Assert.True(clone.gameObject.activeInHierarchy);
            Assert.False(prefab.activeInHierarchy);
        }

        [Fact]
        public void NestedCoroutinesAdvanceOncePerFrameAndStopWhenTheObjectIsDeactivated()
        {
            Ticker t = new GameObject("t").AddComponent<Ticker>();
            t.StartCoroutine(t.Tick());
            Assert.Equal(1, t.Ticks);
            Player.Frame(0.02f);
            Player.Frame(0.02f);
            Assert.Equal(3, t.Ticks);
            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            Player.Frame(0.02f);
            Assert.Equal(3, t.Ticks);
        }

        [Fact]
        public void AwaitInAScriptResumesOnTheMainThread()
        {
            AsyncStarter s = new GameObject("s").AddComponent<AsyncStarter>();
            for (int i = 0; i < 400 && s.ThreadAfterAwait == -1; i++)
            {
                Thread.Sleep(5);
                Player.Frame(0.02f);
            }
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, s.ThreadAfterAwait);
        }
    }
}
