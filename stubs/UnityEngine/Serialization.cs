// Stand-in for Unity: the serializer's field rules and Object.Instantiate's deep copy.
// Leaves out: [SerializeReference], ISerializationCallbackReceiver, the depth limit, and
// Unity's habit of creating instances for null [Serializable] fields (null stays null here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        // Serialized fields of a type, base classes first: public or [SerializeField] instance
        // fields, not [NonSerialized] or readonly, of a type Unity can serialize.
        internal static FieldInfo[] GetFields(Type type)
        {
            if (sFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            FieldInfo[] result = list.ToArray();
            sFields[type] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        private static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType; // Vector3, Color, Rect...
            if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Like Unity: runs a parameterless constructor (any visibility) if there is one, else
        // makes the object without a constructor call.
        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }

    internal static class Cloner
    {
        // Clones the GameObject tree of original into the scene as an active root (prefab
        // instance), copies serialized fields with references inside the tree remapped, then
        // calls Awake. Returns the copy of original (GameObject or component).
        internal static Object Instantiate(Object original)
        {
            GameObject srcRoot = original as GameObject;
            if (original is Component comp) srcRoot = comp.gameObject;
            if (srcRoot is null) throw new NotSupportedException("Instantiate: only GameObjects and components");

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var sources = new List<Component>();
            GameObject clone = CloneTree(srcRoot, map, sources);
            foreach (Component c in sources)
            {
                CopyFields(c, map[c], map);
            }
            clone.name = srcRoot.name + "(Clone)";
            clone.transform.localPosition = srcRoot.transform.position;
            GameObject.AddRoot(clone);
            Frame.AwakeTree(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.mActiveSelf = src.mActiveSelf;
            map[src] = go;
            foreach (Component c in src.mComponents)
            {
                var n = (Component)Serialization.Create(c.GetType());
                n.mGameObject = go;
                go.mComponents.Add(n);
                if (n is Transform t) go.mTransform = t;
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.mChildren)
            {
                GameObject cc = CloneTree(child.gameObject, map, sources);
                cc.mTransform.mParent = go.mTransform;
                go.mTransform.mChildren.Add(cc.mTransform);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialization.GetFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        // Objects in the tree are remapped, other Objects (assets) shared; lists, arrays and
        // [Serializable] class instances are deep-copied; values and strings copied as they are.
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object inst = Serialization.Create(t);
            CopyFields(value, inst, map);
            return inst;
        }
    }
}
