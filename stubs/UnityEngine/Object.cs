// Stand-in for Unity: UnityEngine.Object, ScriptableObject and the serialization attributes.
// Leaves out: instance ids, HideFlags, DontDestroyOnLoad, DestroyImmediate, the Instantiate
// overloads with parent/position, FindObjectOfType, and the asset database (assets such as
// sprites, clips and ScriptableObjects are plain objects the host makes).
using System;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        // Set when Destroy takes effect (end of frame); the object then compares equal to null.
        internal bool mDestroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : mName; }
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else mName = value;
            }
        }

        // Unity's lifetime check: a destroyed object is "null" although the reference is not.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.mDestroyed;
            bool bNull = b is null || b.mDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // Deep copy of a GameObject tree (or of the tree owning a component), see Cloner.
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        // Deferred to the end of the current frame (Frame.RunFrame).
        public static void Destroy(Object obj)
        {
            Frame.QueueDestroy(obj);
        }
    }

    // A plain class here: instances are made with new (or by JsonUtility) and shared by reference.
    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute(int lines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }
}
