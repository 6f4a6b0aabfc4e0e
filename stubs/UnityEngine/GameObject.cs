// Stand-in for Unity: GameObject and the one scene (a static list of root objects).
// Leaves out: layers, CompareTag, GetComponents/InChildren, SendMessage, FindWithTag, multiple
// scenes and scene loading. Prefab templates are GameObjects kept outside the scene
// (host-facing GameObject.CreatePrefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // The scene: root objects in hierarchy order.
        private static readonly List<GameObject> sRoots = new List<GameObject>();

        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsSceneRoot;
        private string mTag = "Untagged";

        // Used by the clone (no transform yet) and by CreatePrefab (not in the scene).
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                mTransform = new Transform();
                mTransform.mGameObject = this;
                mComponents.Add(mTransform);
            }
        }

        // Unity's form: a new root in the scene. typeof(RectTransform) makes the transform a
        // RectTransform.
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        // Host-facing: a prefab template, outside the scene (no Awake/Update, not found by Find).
        // Its children are made the same way and parented with SetParent(template.transform, false).
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, true);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public string tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        // Host-facing: active itself, all parents active, and in the scene.
        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf) return false;
                Transform p = mTransform.mParent;
                return p is null ? mIsSceneRoot : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            mActiveSelf = value;
            if (value) Frame.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        // Host-facing. A Transform type replaces the current transform (as Unity does for
        // RectTransform); other components are created with their constructor and get Awake
        // if the object is active in the scene.
        public Component AddComponent(Type type)
        {
            var c = (Component)Serialization.Create(type);
            c.mGameObject = this;
            if (c is Transform t)
            {
                ReplaceTransform(t);
                return t;
            }
            mComponents.Add(c);
            Frame.AwakeTree(this);
            return c;
        }

        private void ReplaceTransform(Transform t)
        {
            Transform old = mTransform;
            t.localPosition = old.localPosition;
            t.localScale = old.localScale;
            t.mParent = old.mParent;
            t.mChildren = old.mChildren;
            foreach (Transform child in t.mChildren) child.mParent = t;
            if (t.mParent is object)
            {
                List<Transform> siblings = t.mParent.mChildren;
                siblings[siblings.IndexOf(old)] = t;
            }
            mComponents[mComponents.IndexOf(old)] = t;
            mTransform = t;
        }

        // Only objects active in the scene, by name (any depth) or by '/'-path ("/Root/Child"
        // starts at a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in sRoots)
            {
                GameObject found = FindFrom(root, parts, !rooted);
                if (found is object) return found;
            }
            return null;
        }

        private static GameObject FindFrom(GameObject go, string[] parts, bool deep)
        {
            if (!go.mActiveSelf) return null;
            if (go.name == parts[0])
            {
                Transform cur = go.mTransform;
                for (int i = 1; i < parts.Length && cur is object; i++)
                {
                    Transform next = cur.Find(parts[i]);
                    cur = next is object && next.gameObject.mActiveSelf ? next : null;
                }
                if (cur is object) return cur.gameObject;
            }
            if (deep)
            {
                foreach (Transform child in go.mTransform.mChildren)
                {
                    GameObject found = FindFrom(child.gameObject, parts, true);
                    if (found is object) return found;
                }
            }
            return null;
        }

        internal static void AddRoot(GameObject go)
        {
            sRoots.Add(go);
            go.mIsSceneRoot = true;
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (!go.mIsSceneRoot) return;
            sRoots.RemoveAt(sRoots.FindIndex(r => ReferenceEquals(r, go)));
            go.mIsSceneRoot = false;
        }

        // All components of objects active in the scene, in hierarchy order.
        // forFrame: only what the frame loop sends to (behaviours that still need Start, have
        // Update/LateUpdate or run coroutines, and the engine's own ticking components).
        internal static List<Component> SceneComponents(bool forFrame = false)
        {
            var list = new List<Component>();
            foreach (GameObject root in sRoots) Collect(root, list, forFrame);
            return list;
        }

        private static void Collect(GameObject go, List<Component> list, bool forFrame)
        {
            if (!go.mActiveSelf) return;
            foreach (Component c in go.mComponents)
            {
                if (!forFrame || (c is MonoBehaviour b ? Frame.NeedsFrame(b) : (c is Animator || c is Rigidbody2D))) list.Add(c);
            }
            foreach (Transform child in go.mTransform.mChildren) Collect(child.gameObject, list, forFrame);
        }
    }
}
