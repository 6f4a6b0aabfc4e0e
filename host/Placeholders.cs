using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The generic step: fills the serialized fields that only show something with blank
    /// placeholders named after the field (art and sound are not part of this project).
    /// <para>Scene components: a null Text, Image, RectTransform, SpriteRenderer, SpriteMask or
    /// GameObject field gets a new child object named after the field; null [Serializable] class
    /// fields and lists are created, and the lists named in the count table get their entries.
    /// Loaded data: only null Sprite, Texture and AudioClip fields are filled, and a null
    /// GameObject (an effect prefab) gets a blank effect prefab.</para>
    /// </summary>
    public static class Placeholders
    {
        /// <summary>Entries of the scene lists whose length the code relies on ("Class.field").</summary>
        static readonly Dictionary<string, int> mListCounts = new Dictionary<string, int>()
        {
            { "StageSelectWindowManager.mIconHelp", 2 },
            { "StageSelectWindowManager.mTextHelp", 2 },
            { "ItemWindowManager.mLineData", 10 },
            { "ItemDetailWindowManager.mOperationItems", 4 },
            { "MenuWindowManager.mSelectTransforms", 4 },
            { "WindowStatusManager.mConditionIconFrames", 8 },
            { "WindowStatusManager.mConditionIcons", 8 },
            { "WindowGameManager.mLineRectTransforms", 3 },
            { "WindowOptionManager.mLineRectTransforms", 6 },
            { "WindowSaveManager.mLineRectTransforms", 2 },
            { "SkillWindowManager.mLineData", 5 },
        };

        /// <summary>List entries are stacked downwards by this much.</summary>
        const float LineHeight = 60f;

        /// <summary>
        /// Fills the display fields of the scene's components (the ones the scene builder made).
        /// </summary>
        public static void FillScene(List<Component> components)
        {
            foreach (Component c in components)
            {
                if (c is MonoBehaviour)
                {
                    FillObject(c, c.GetType().Name, c.gameObject);
                }
            }
        }

        /// <summary>
        /// Fills the null art, sound and effect prefab fields of data loaded into a component.
        /// </summary>
        public static void FillData(object data, HashSet<object> visited)
        {
            if (data == null || !visited.Add(data))
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(data.GetType()))
            {
                object value = f.GetValue(data);
                if (value == null)
                {
                    object blank = BlankAsset(f.FieldType, FieldName(f.Name));
                    if (blank == null && f.FieldType == typeof(GameObject))
                    {
                        // エフェクトのプレハブ
                        blank = GameObject.CreatePrefab("Effect", typeof(EffectController), typeof(SpriteRenderer), typeof(Animator));
                    }
                    if (blank != null)
                    {
                        f.SetValue(data, blank);
                    }
                }
                else if (value is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        FillData(list[i], visited);
                    }
                }
                else if (!(value is string) && !f.FieldType.IsValueType && !(value is UnityEngine.Object && !(value is ScriptableObject)))
                {
                    FillData(value, visited);
                }
            }
        }

        /// <summary>
        /// Serialized fields as Unity sees them: public or [SerializeField], not [NonSerialized],
        /// base classes first.
        /// </summary>
        public static List<FieldInfo> SerializedFields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                var own = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                    {
                        own.Add(f);
                    }
                }
                list.InsertRange(0, own);
            }
            return list;
        }

        /// <summary>
        /// Fills one object (a component or a [Serializable] instance inside one); placeholders go
        /// under owner.
        /// </summary>
        static void FillObject(object obj, string className, GameObject owner)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type type = f.FieldType;
                string name = FieldName(f.Name);
                object value = f.GetValue(obj);
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)value;
                    if (list == null)
                    {
                        list = (IList)Activator.CreateInstance(type);
                        f.SetValue(obj, list);
                    }
                    Type element = type.GetGenericArguments()[0];
                    mListCounts.TryGetValue(className + "." + f.Name, out int count);
                    for (int i = list.Count; i < count; i++)
                    {
                        list.Add(null);
                    }
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null || IsSerializableClass(element))
                        {
                            object entry = MakeEntry(element, list[i], name + i, owner, -LineHeight * i);
                            if (entry != null)
                            {
                                list[i] = entry;
                            }
                        }
                    }
                }
                else if (IsSerializableClass(type))
                {
                    if (value == null)
                    {
                        value = Activator.CreateInstance(type, true);
                        f.SetValue(obj, value);
                    }
                    FillObject(value, type.Name, owner);
                }
                else if (value == null || (value is UnityEngine.Object o && o == null))
                {
                    object blank = MakePlaceholder(type, name, owner, 0f);
                    if (blank != null)
                    {
                        f.SetValue(obj, blank);
                    }
                }
            }
        }

        /// <summary>
        /// One list entry: a [Serializable] instance gets its own child object named after the entry,
        /// holding its placeholders.
        /// </summary>
        static object MakeEntry(Type element, object current, string name, GameObject owner, float y)
        {
            if (IsSerializableClass(element))
            {
                object entry = current ?? Activator.CreateInstance(element, true);
                GameObject line = NewChild(name, owner, y, typeof(RectTransform));
                FillObject(entry, element.Name, line);
                return entry;
            }
            return MakePlaceholder(element, name, owner, y);
        }

        /// <summary>
        /// A blank asset, or a new child object carrying a component of the field's type.
        /// </summary>
        static object MakePlaceholder(Type type, string name, GameObject owner, float y)
        {
            object asset = BlankAsset(type, name);
            if (asset != null)
            {
                return asset;
            }
            if (type == typeof(GameObject))
            {
                return NewChild(name, owner, y, typeof(RectTransform), typeof(Image));
            }
            if (type == typeof(Text) || type == typeof(Image) || type == typeof(InputField))
            {
                return NewChild(name, owner, y, typeof(RectTransform)).AddComponent(type);
            }
            if (type == typeof(RectTransform))
            {
                return NewChild(name, owner, y, typeof(RectTransform)).transform;
            }
            if (type == typeof(SpriteRenderer) || type == typeof(SpriteMask))
            {
                return NewChild(name, owner, y).AddComponent(type);
            }
            return null;
        }

        static object BlankAsset(Type type, string name)
        {
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(new Texture2D(16, 16), new UnityEngine.Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16f);
                sprite.name = name;
                return sprite;
            }
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                return new Texture2D(16, 16) { name = name };
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = name };
            }
            return null;
        }

        static GameObject NewChild(string name, GameObject parent, float y, params Type[] components)
        {
            GameObject go = GameObject.CreatePrefab(name, components);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(0f, y, 0f);
            return go;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(string)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>The field name without its m prefix: mTextRank → TextRank.</summary>
        public static string FieldName(string field)
        {
            return field.Length > 1 && field[0] == 'm' && char.IsUpper(field[1]) ? field.Substring(1) : field;
        }
    }
}
