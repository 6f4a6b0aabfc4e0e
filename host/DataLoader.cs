using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Loads data/ into the scene: each data/&lt;Class&gt;.json into the one component of that class
    /// (JsonUtility.FromJsonOverwrite), then blank art and sound where the data names none; the
    /// licence and credit texts from data/License.txt and data/Credit.txt.
    /// </summary>
    public static class DataLoader
    {
        public static void Load(string dataDir, SceneBuilder scene)
        {
            var files = new List<string>(Directory.GetFiles(dataDir, "*.json"));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string className = Path.GetFileNameWithoutExtension(file);
                Component target = scene.mComponents.Find(c => c.GetType().Name == className);
                if (target == null)
                {
                    Console.Error.WriteLine("data: no component " + className + " in the scene for " + file);
                    continue;
                }
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), target);
                Placeholders.FillData(target, new HashSet<object>(ReferenceEqualityComparer.Instance));
            }
            scene.mTextLicense.text = ReadText(dataDir, "License.txt");
            scene.mTextCredit.text = ReadText(dataDir, "Credit.txt");
        }

        static string ReadText(string dataDir, string name)
        {
            string path = Path.Combine(dataDir, name);
            return File.Exists(path) ? File.ReadAllText(path).Replace("\r\n", "\n").TrimEnd() : "";
        }
    }
}
