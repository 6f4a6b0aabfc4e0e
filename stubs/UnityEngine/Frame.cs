// Stand-in for Unity: the player loop (host-facing Frame.RunFrame) and Time.
// Leaves out: FixedUpdate, OnEnable/OnDisable/OnDestroy and other messages src/ does not define,
// Start as a coroutine, nested coroutines, time scale, and real time (each frame is 1/60 s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Frame
    {
        private const int Awake = 0, Start = 1, Update = 2, LateUpdate = 3;
        private static readonly string[] sMessageNames = { "Awake", "Start", "Update", "LateUpdate" };
        private static readonly Dictionary<Type, MethodInfo[]> sMessages = new Dictionary<Type, MethodInfo[]>();
        private static readonly List<Object> sPendingDestroy = new List<Object>();

        internal sealed class Routine
        {
            internal readonly IEnumerator mEnumerator;
            internal int mFrame;
            internal double mResumeAt;

            internal Routine(IEnumerator enumerator)
            {
                mEnumerator = enumerator;
            }
        }

        // Host-facing: one frame in Unity's order. Behaviours are taken from a snapshot of the
        // scene at the start of the frame; objects made during the frame start next frame.
        public static void RunFrame()
        {
            Time.frameCount++;
            List<Component> components = GameObject.SceneComponents(true);
            var behaviours = new List<MonoBehaviour>();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour b) behaviours.Add(b);
            }

            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mAwoken && !b.mStarted && b.isActiveAndEnabled)
                {
                    b.mStarted = true;
                    Send(b, Start);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mStarted && b.isActiveAndEnabled) Send(b, Update);
            }
            RunCoroutines(behaviours);
            foreach (Component c in components)
            {
                if (c is Animator a && a.isActiveAndEnabled) a.Tick(Time.deltaTime);
                else if (c is Rigidbody2D r && r.gameObject.activeInHierarchy) r.Tick(Time.deltaTime);
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mStarted && b.isActiveAndEnabled) Send(b, LateUpdate);
            }
            while (sPendingDestroy.Count > 0)
            {
                Object[] pending = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (Object o in pending) DestroyNow(o);
            }
        }

        // Calls Awake on every not yet awoken MonoBehaviour of go's subtree, if go is active in
        // the scene.
        internal static void AwakeTree(GameObject go)
        {
            if (go.activeInHierarchy) AwakeActive(go);
        }

        private static void AwakeActive(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour b && !b.mAwoken)
                {
                    b.mAwoken = true;
                    Send(b, Awake);
                }
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                if (child.gameObject.mActiveSelf) AwakeActive(child.gameObject);
            }
        }

        // Coroutines stop when their object is no longer active; a yield made this frame
        // resumes next frame at the earliest, WaitForSeconds once its time has passed.
        private static void RunCoroutines(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mRoutines == null || b.mRoutines.Count == 0) continue;
                if (!b.gameObject.activeInHierarchy)
                {
                    b.mRoutines.Clear();
                    continue;
                }
                foreach (Routine r in b.mRoutines.ToArray())
                {
                    if (r.mFrame < Time.frameCount && Time.timeAsDouble >= r.mResumeAt - 1e-6) Step(b, r);
                }
            }
        }

        internal static void Step(MonoBehaviour b, Routine r)
        {
            bool more;
            try
            {
                more = r.mEnumerator.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                b.mRoutines.Remove(r);
                return;
            }
            r.mFrame = Time.frameCount;
            r.mResumeAt = r.mEnumerator.Current is WaitForSeconds w ? Time.timeAsDouble + w.mSeconds : 0.0;
        }

        internal static bool NeedsFrame(MonoBehaviour b)
        {
            MethodInfo[] m = GetMessages(b.GetType());
            return !b.mStarted || m[Update] != null || m[LateUpdate] != null || (b.mRoutines != null && b.mRoutines.Count > 0);
        }

        // Unity logs an exception thrown by a message and goes on with the next one.
        private static void Send(MonoBehaviour b, int message)
        {
            MethodInfo m = GetMessages(b.GetType())[message];
            if (m == null) return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Message methods, private or public, on the class or its base classes.
        private static MethodInfo[] GetMessages(Type type)
        {
            if (sMessages.TryGetValue(type, out MethodInfo[] found)) return found;
            found = new MethodInfo[sMessageNames.Length];
            for (int i = 0; i < found.Length; i++)
            {
                for (Type t = type; t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                {
                    found[i] = t.GetMethod(sMessageNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
            }
            sMessages[type] = found;
            return found;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is object) sPendingDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                Transform p = go.mTransform.mParent;
                if (p is object) p.mChildren.RemoveAt(p.mChildren.FindIndex(c => ReferenceEquals(c, go.mTransform)));
                else GameObject.RemoveRoot(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.mComponents.RemoveAt(c.gameObject.mComponents.FindIndex(x => ReferenceEquals(x, c)));
                c.mDestroyed = true;
            }
            else if (!(obj is Transform))
            {
                obj.mDestroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.mDestroyed = true;
            foreach (Component c in go.mComponents) c.mDestroyed = true;
            foreach (Transform child in go.mTransform.mChildren) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        // The host runs 60 frames per second of game time.
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }

        // Frames run so far (the frame loop counts them; the tests time fades and messages by
        // them), and the game time at the start of this frame.
        public static int frameCount { get; internal set; }

        internal static double timeAsDouble
        {
            get { return frameCount / 60.0; }
        }
    }
}
