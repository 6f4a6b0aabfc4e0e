using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does the Unity player's part: builds the scene once per process, loads data/, boots
    /// GameManager, runs the frame loop (60 frames a game second), delivers the player's commands
    /// and reads the texts on screen.
    /// <para>Commands: press NAME, hold NAME, release NAME, type TEXT, wait SECONDS (quit is the
    /// caller's). Each returns the lines "object: text" of the on-screen texts that changed while it
    /// ran; a text that left the screen is shown as "object:".</para>
    /// </summary>
    public class GameHost
    {
        /// <summary>一つのプロセスに一つのシーン（ゲームの静的な状態がシーンを掴むため）</summary>
        static SceneBuilder sScene;
        static GameHost sHost;

        /// <summary>待機の上限（ゲーム時間で5分）</summary>
        const int MaxFrames = 60 * 300;
        /// <summary>画面がこのフレーム数変わらなければアニメーション終了とみなす（最速のカーソル送り6フレームより短く）</summary>
        const int StableFrames = 5;

        GameObject mGameManager;
        /// <summary>表示済みの文字（部品ごと）と、前のフレームの文字</summary>
        readonly Dictionary<Component, Shown> mShown = new Dictionary<Component, Shown>(ReferenceEqualityComparer.Instance);
        Dictionary<Component, Shown> mPrevious = new Dictionary<Component, Shown>(ReferenceEqualityComparer.Instance);
        string mPreviousLayout = "";
        int mStableCount;
        int mShownCount;
        readonly Dictionary<string, GameObject> mHeld = new Dictionary<string, GameObject>();

        sealed class Shown
        {
            public string mKey;
            public string mText;
            public int mOrder;
        }

        /// <summary>
        /// Starts the game: the first call builds the scene and loads data; a later call reboots it
        /// (the scene's objects made active again and a fresh GameManager running Awake/Start over
        /// them; state a real restart would also clear, such as a button left pressed, stays). The
        /// boot output (the title after the first fade) is in <see cref="BootLines"/>.
        /// </summary>
        /// <param name="dataDir">data/ folder</param>
        /// <param name="saveDir">Application.dataPath (saves go to its SaveData/); null keeps it</param>
        /// <param name="clearSave">GameManager's clear-save flag (mIsClearSaveData)</param>
        public static GameHost Boot(string dataDir, string saveDir, bool clearSave)
        {
            if (saveDir != null)
            {
                Application.dataPath = saveDir;
            }
            if (sScene == null)
            {
                sScene = new SceneBuilder();
                sScene.Build();
                DataLoader.Load(dataDir, sScene);
                sHost = new GameHost();
                sHost.mGameManager = sScene.mGameManager;
            }
            else
            {
                // 再起動：シーンを読み込んだ時のように作ったオブジェクトを全て有効にして、新しいGameManagerを起動する
                foreach (GameObject go in sScene.mObjects)
                {
                    if (go != null)
                    {
                        go.SetActive(true);
                    }
                }
                GameObject old = sHost.mGameManager;
                old.SetActive(false);
                GameObject fresh = UnityEngine.Object.Instantiate(old);
                fresh.name = "GameManager";
                UnityEngine.Object.Destroy(old);
                fresh.SetActive(true);
                sHost.mGameManager = fresh;
                sHost.mHeld.Clear();
            }
            if (clearSave) System.IO.Directory.CreateDirectory(Application.dataPath + "/SaveData"); // エディタではSaveData/はプロジェクトの一部
            SetField(sHost.mGameManager.GetComponent<GameManager>(), "mIsClearSaveData", clearSave);
            sHost.BootLines = sHost.RunUntilIdle();
            return sHost;
        }

        /// <summary>What the boot showed (the title after the first fade).</summary>
        public List<string> BootLines { get; private set; }

        /// <summary>
        /// Runs one command line and returns what changed on screen.
        /// </summary>
        public List<string> Run(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            var lines = new List<string>();
            if (command == "press" || command == "hold")
            {
                GameObject target = FindPressable(arg);
                if (target == null)
                {
                    return new List<string>() { "! nothing to press named " + arg + " on screen" };
                }
                ExecuteEvents.PointerDown(target);
                if (command == "hold")
                {
                    mHeld[arg] = target;
                    return RunUntilIdle();
                }
                lines.AddRange(RunFrames(1));
                ExecuteEvents.PointerUp(target);
            }
            else if (command == "release")
            {
                if (!mHeld.TryGetValue(arg, out GameObject target))
                {
                    return new List<string>() { "! " + arg + " is not held" };
                }
                mHeld.Remove(arg);
                ExecuteEvents.PointerUp(target);
            }
            else if (command == "type")
            {
                InputField field = FindOnScreen<InputField>();
                if (field == null)
                {
                    return new List<string>() { "! no input field on screen" };
                }
                field.text = arg;
            }
            else if (command == "wait")
            {
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                {
                    return new List<string>() { "! wait needs seconds" };
                }
                lines.AddRange(RunFrames((int)Math.Round(seconds * 60)));
            }
            else if (command == "map")
            {
                return MapLines();
            }
            else
            {
                return new List<string>() { "! unknown command " + command };
            }
            lines.AddRange(RunUntilIdle());
            return lines;
        }

        /// <summary>
        /// Runs frames (at least one) until the game waits for input.
        /// </summary>
        public List<string> RunUntilIdle()
        {
            var lines = new List<string>();
            for (int i = 0; i < MaxFrames; i++)
            {
                if (i > 0 && IsIdle())
                {
                    return lines;
                }
                lines.AddRange(RunFrames(1));
            }
            lines.Add("! still busy after " + MaxFrames / 60 + " s");
            return lines;
        }

        /// <summary>
        /// Runs frames and reports the screen changes that lasted at least two frames (a one-frame
        /// blink is not a change).
        /// </summary>
        public List<string> RunFrames(int count)
        {
            var lines = new List<string>();
            for (int i = 0; i < count; i++)
            {
                Frame.RunFrame();
                List<GameObject> objects = UIObjects();
                Dictionary<Component, Shown> now = ReadScreen(objects);
                string layout = Layout(now, objects);
                mStableCount = layout == mPreviousLayout ? mStableCount + 1 : 0;
                mPreviousLayout = layout;
                // 消えた文字（同じ名前は一行にまとめる）
                var gone = new List<Component>();
                foreach (Component c in mShown.Keys)
                {
                    if (!now.ContainsKey(c) && !mPrevious.ContainsKey(c))
                    {
                        gone.Add(c);
                    }
                }
                gone.Sort((a, b) => mShown[a].mOrder.CompareTo(mShown[b].mOrder));
                foreach (Component c in gone)
                {
                    string line = mShown[c].mKey + ":";
                    if (!lines.Contains(line))
                    {
                        lines.Add(line);
                    }
                    mShown.Remove(c);
                }
                // 現れた文字、変わった文字
                foreach (KeyValuePair<Component, Shown> p in now)
                {
                    bool held = mPrevious.TryGetValue(p.Key, out Shown before) && before.mText == p.Value.mText;
                    bool changed = !mShown.TryGetValue(p.Key, out Shown shown) || shown.mText != p.Value.mText;
                    if (held && changed)
                    {
                        lines.Add(p.Value.mKey + ": " + p.Value.mText);
                        p.Value.mOrder = mShownCount++;
                        mShown[p.Key] = p.Value;
                    }
                }
                mPrevious = now;
            }
            return lines;
        }

        /// <summary>
        /// Every text on screen now, "object: text", in hierarchy order.
        /// </summary>
        public List<string> ScreenTexts()
        {
            var lines = new List<string>();
            foreach (Shown s in ReadScreen(UIObjects()).Values)
            {
                lines.Add(s.mKey + ": " + s.mText);
            }
            return lines;
        }

        /// <summary>
        /// Whether the game waits for the player: no scene change or fade running, no timed title
        /// message, in a run no turn, dash or floor change in progress, the result screen complete
        /// and the boss intro waiting for a tap, and the screen still for a few frames (slides and
        /// other animations have ended).
        /// </summary>
        bool IsIdle()
        {
            if (SceneInfo.mIsChangeScene || CommonManager.mFadeManager.mFadeProcess != FadeManager.FadeProcess.Invalid)
            {
                return false;
            }
            if (SceneInfo.mSceneId == Common.SceneId.Title)
            {
                if (T_CommonManager.mMessageWindowManager.IsActive())
                {
                    return false;
                }
            }
            else if (GameData.mFloorChange || GameData.mIsDashMove
                || GameProcess.mProcess == GameProcess.Process.Update || GameProcess.mProcess == GameProcess.Process.TurnEnd)
            {
                return false;
            }
            // リザルトは全行を出し終えるまで、ボスの紹介はタップ待ちになるまで
            else if ((GameProcess.mProcess == GameProcess.Process.Result && Step(CommonManager.mResultManager) != "Compleated")
                || (GameProcess.mProcess == GameProcess.Process.BossEffect && Step(CommonManager.mBossEffectManager) != "End"))
            {
                return false;
            }
            return mStableCount >= StableFrames;
        }

        //---------------------------------------------------------------------
        // 画面の読み取り
        //---------------------------------------------------------------------

        /// <summary>
        /// The texts (Text, InputField) on screen: active in hierarchy, enabled, visible (alpha above
        /// 0), not empty and inside the screen (windows are hidden by moving them far away); and
        /// each on-screen select bar (an Image named ...SelectBar...) with the texts level with it.
        /// </summary>
        static Dictionary<Component, Shown> ReadScreen(List<GameObject> objects)
        {
            var screen = new Dictionary<Component, Shown>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in objects)
            {
                string text = null;
                Component c = go.GetComponent<Text>();
                if (c is Text t && t.enabled && t.color.a > 0f)
                {
                    text = t.text;
                }
                else if (go.GetComponent<InputField>() is InputField f && f.enabled)
                {
                    c = f;
                    text = f.text;
                }
                if (string.IsNullOrEmpty(text) || !IsOnScreen(go))
                {
                    continue;
                }
                text = Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), "\n+", " / ");
                screen[c] = new Shown { mKey = Key(go), mText = text };
            }
            // 選択バーは同じ高さの文字を選んでいる
            foreach (GameObject go in objects)
            {
                Image bar = go.GetComponent<Image>();
                if (bar == null || !bar.enabled || !go.name.Contains("SelectBar") || !IsOnScreen(go))
                {
                    continue;
                }
                var chosen = new List<string>();
                foreach (KeyValuePair<Component, Shown> p in screen)
                {
                    if (!(p.Key is Image) && Math.Abs(p.Key.transform.position.y - go.transform.position.y) < 1f && IsUnder(p.Key.transform, go.transform.parent))
                    {
                        chosen.Add(p.Value.mText);
                    }
                }
                if (chosen.Count > 0)
                {
                    screen[bar] = new Shown { mKey = Key(go), mText = string.Join(" ", chosen) };
                }
            }
            return screen;
        }

        /// <summary>
        /// The screen's state for the stillness check: the shown texts and where every UI object
        /// is (a panel sliding in from off screen moves before its texts show).
        /// </summary>
        static string Layout(Dictionary<Component, Shown> screen, List<GameObject> objects)
        {
            var layout = new StringBuilder();
            foreach (Shown s in screen.Values)
            {
                layout.Append(s.mKey).Append(s.mText).Append('\n');
            }
            foreach (GameObject go in objects)
            {
                if (go.transform is RectTransform rect)
                {
                    layout.Append(rect.anchoredPosition.x).Append(',').Append(rect.anchoredPosition.y).Append(';');
                }
            }
            return layout.ToString();
        }

        /// <summary>The object's name, or its parent's for a child named "Text"; without (Clone).</summary>
        static string Key(GameObject go)
        {
            GameObject named = go.name == "Text" && go.transform.parent != null ? go.transform.parent.gameObject : go;
            return named.name.Replace("(Clone)", "");
        }

        static bool IsOnScreen(GameObject go)
        {
            Vector3 pos = go.transform.position;
            return Math.Abs(pos.x) <= SceneBuilder.ScreenWidth / 2f && Math.Abs(pos.y) <= SceneBuilder.ScreenHeight / 2f;
        }

        /// <summary>
        /// The active UI objects of the scene (RectTransforms under the roots, clones included) in
        /// hierarchy order; world objects such as the floor squares are skipped.
        /// </summary>
        static List<GameObject> UIObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in sScene.mRoots)
            {
                if (root != null && root.activeInHierarchy)
                {
                    AddActiveUI(root, list);
                }
            }
            return list;
        }

        static void AddActiveUI(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf && child.transform is RectTransform)
                {
                    AddActiveUI(child, list);
                }
            }
        }

        /// <summary>
        /// The mini-map as it is on screen, one line "Map: ..." per map row from the top: '.' a
        /// seen square, '>' stairs, '~' water, '^' a trap in sight, '*' an item icon, 'e' an enemy
        /// icon, '@' the player; unseen squares and walls are blank. Empty rows and columns are cut.
        /// </summary>
        public List<string> MapLines()
        {
            const int size = 40;
            var grid = new char[size, size];
            GameObject map = GameObject.Find("Map");
            if (map == null || !map.activeInHierarchy)
            {
                return new List<string>() { "! no map on screen" };
            }
            foreach (GameObject go in UIObjects())
            {
                Image image = go.GetComponent<Image>();
                string parent = go.transform.parent == null ? "" : go.transform.parent.gameObject.name;
                if (image == null || !image.enabled || image.color.a <= 0f || !IsUnder(go.transform, map.transform)
                    || (go.name != "MapIconPlayer" && parent != "MapSquares" && parent != "MapIconEnemys" && parent != "MapIconItems"))
                {
                    continue;
                }
                char mark = go.name == "MapIconPlayer" ? '@' : parent == "MapIconEnemys" ? 'e' : parent == "MapIconItems" ? '*'
                    : image.color.r >= 1f ? '>' : image.color.g > 0.7f ? '~' : '.';
                Vector2Int pos = MapSquare(((RectTransform)go.transform).anchoredPosition);
                if (pos.x >= 0 && pos.x < size && pos.y >= 0 && pos.y < size && (grid[pos.x, pos.y] == '\0' || "^*e@".IndexOf(mark) > "^*e@".IndexOf(grid[pos.x, pos.y])))
                {
                    grid[pos.x, pos.y] = mark;
                }
            }
            // 見えている罠（踏んで現れた罠）
            var traps = (System.Collections.IList)typeof(TrapManager).GetField("mTraps", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            foreach (TrapController trap in traps)
            {
                Vector2Int p = trap.mPosSquare;
                if (trap.mIsDisplay && grid[p.x, p.y] == '.')
                {
                    grid[p.x, p.y] = '^';
                }
            }
            int left = size, right = -1, top = -1, bottom = size;
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    if (grid[x, y] != '\0')
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        bottom = Math.Min(bottom, y);
                        top = Math.Max(top, y);
                    }
                }
            }
            var lines = new List<string>();
            for (int y = top; y >= bottom; y--)
            {
                var row = new StringBuilder();
                for (int x = left; x <= right; x++)
                {
                    row.Append(grid[x, y] == '\0' ? ' ' : grid[x, y]);
                }
                lines.Add("Map: " + row.ToString().TrimEnd());
            }
            return lines;
        }

        /// <summary>The floor square a mini-map position stands for (MapManager.GetMapPos reversed).</summary>
        static Vector2Int MapSquare(Vector2 mapPos)
        {
            Vector2 origin = MapManager.GetMapPos(new Vector2Int(0, 0));
            Vector2 one = MapManager.GetMapPos(new Vector2Int(1, 1));
            return new Vector2Int((int)Math.Round((mapPos.x - origin.x) / (one.x - origin.x)), (int)Math.Round((mapPos.y - origin.y) / (one.y - origin.y)));
        }

        //---------------------------------------------------------------------
        // 入力
        //---------------------------------------------------------------------

        /// <summary>
        /// A button the player can press: on screen, with a pointer handler and (if it has one) an
        /// enabled Image, named NAME — or a cloned button (stage, boss line) found by the text it
        /// shows.
        /// </summary>
        GameObject FindPressable(string name)
        {
            List<GameObject> objects = UIObjects();
            foreach (GameObject go in objects)
            {
                if (go.name.Replace("(Clone)", "") == name && IsPressable(go))
                {
                    return go;
                }
            }
            foreach (KeyValuePair<Component, Shown> p in ReadScreen(objects))
            {
                if (p.Value.mText != name)
                {
                    continue;
                }
                Transform clone = p.Key.transform;
                while (clone != null && !clone.gameObject.name.EndsWith("(Clone)"))
                {
                    clone = clone.parent;
                }
                if (clone == null)
                {
                    continue;
                }
                foreach (GameObject go in objects)
                {
                    if (IsPressable(go) && IsUnder(go.transform, clone))
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        static bool IsPressable(GameObject go)
        {
            var handler = go.GetComponent<IPointerDownHandler>() as Behaviour;
            Image image = go.GetComponent<Image>();
            return handler != null && handler.isActiveAndEnabled && (image == null || image.enabled) && IsOnScreen(go);
        }

        static bool IsUnder(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        static T FindOnScreen<T>() where T : Behaviour
        {
            foreach (GameObject go in UIObjects())
            {
                T c = go.GetComponent<T>();
                if (c != null && c.enabled && IsOnScreen(go))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The step a manager's private mProcess is at.</summary>
        static string Step(object manager)
        {
            return manager.GetType().GetField("mProcess", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager).ToString();
        }

        static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
