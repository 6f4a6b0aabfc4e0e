// Stand-in for Unity: JsonUtility, handed on to Newtonsoft.Json with Unity's field rules.
// Leaves out: Unity's exact output format and references to assets. Fields holding engine
// objects (GameObject, components, Sprite, Texture, AudioClip... and lists of them) are neither
// written nor read; ScriptableObject fields are written inline, and where the runtime class
// differs from the declared one the JSON names it: "$type": "ActionDamage, Assembly-CSharp".
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
            // Lists and nested objects in the JSON replace the old ones instead of merging.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, sSettings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, sSettings);
        }

        // Host-facing: sets the fields named in the JSON on an existing object (a component, a
        // ScriptableObject...); other fields are left untouched.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, sSettings);
        }

        private sealed class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (FieldInfo f in Serialization.GetFields(objectType))
                {
                    if (IsEngineObject(f.FieldType)) continue;
                    // A private field hidden by a same-named one of a subclass: the subclass's wins.
                    members.RemoveAll(m => m.Name == f.Name);
                    members.Add(f);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            // Objects are created like Unity does: parameterless constructor if any, else none.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsInterface)
                {
                    contract.DefaultCreator = () => Serialization.Create(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            private static bool IsEngineObject(Type t)
            {
                if (t.IsArray) t = t.GetElementType();
                else if (t.IsGenericType) t = t.GetGenericArguments()[0];
                return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            }
        }
    }
}
