using System;
using System.Collections.Generic;
using System.IO;

namespace Host
{
    /// <summary>
    /// The start command: dotnet run --project host [-- options]. Reads one command a line from
    /// standard input (press NAME, hold NAME, release NAME, type TEXT, wait SECONDS, map, quit) and
    /// prints each command ("> ...") and the texts on screen that changed.
    /// <para>Options: --clear-save (GameManager's clear-save flag), --save-dir DIR
    /// (Application.dataPath; saves go to DIR/SaveData, default the working folder), --data DIR
    /// (default the data/ shipped beside the program), --seed N (UnityEngine.Random's seed, for
    /// repeatable floors).</para>
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
            string saveDir = null;
            bool clearSave = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--clear-save")
                {
                    clearSave = true;
                }
                else if (args[i] == "--save-dir" && i + 1 < args.Length)
                {
                    saveDir = Path.GetFullPath(args[++i]);
                }
                else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int seed))
                {
                    UnityEngine.Random.InitState(seed);
                    i++;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataDir = Path.GetFullPath(args[++i]);
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--clear-save] [--save-dir DIR] [--data DIR] [--seed N] < commands");
                    return 2;
                }
            }
            if (!Directory.Exists(dataDir))
            {
                Console.Error.WriteLine("no data folder: " + dataDir);
                return 1;
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            GameHost game = GameHost.Boot(dataDir, saveDir, clearSave);
            Print(game.BootLines);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (line == "quit")
                {
                    break;
                }
                Print(game.Run(line));
            }
            return 0;
        }

        static void Print(List<string> lines)
        {
            foreach (string l in lines)
            {
                Console.WriteLine(l);
            }
        }
    }
}
