// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, JsonUtility, Screen, Input/Touch, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// This is fixed at true here; in Unity it is false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested { get; set; }

        /// <summary>
        /// The URL is only recorded and logged; Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Engine.log?.Invoke("[OpenURL] " + url);
        }

        /// <summary>
        /// This only sets quitRequested and logs; Unity's Quit shuts the running player down.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Engine.log?.Invoke("[Quit]");
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            platform = RuntimePlatform.WindowsPlayer;
            systemLanguage = SystemLanguage.English;
            openedUrls.Clear();
            quitRequested = false;
        }
    }

    public static class Debug
    {
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Engine.log?.Invoke(Str(message));
        public static void LogWarning(object message) => Engine.log?.Invoke("[Warning] " + Str(message));
        public static void LogError(object message)
        {
            Engine.errors.Add(Str(message));
            Engine.log?.Invoke("[Error] " + Str(message));
        }
        public static void LogException(Exception exception)
        {
            Engine.exceptions.Add(exception);
            var text = exception.GetType().Name + ": " + exception.Message;
            Engine.errors.Add(text);
            var at = exception.StackTrace?.Split('\n')[0].Trim();
            Engine.log?.Invoke("[Exception] " + text + (at != null ? " (" + at + ")" : ""));
        }
        /// <summary>
        /// Both draw methods have empty bodies here; Unity draws the line in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string path;

        static Dictionary<string, object> D
        {
            get
            {
                if (data == null) Load();
                return data;
            }
        }

        static void Load()
        {
            data = new Dictionary<string, object>();
            // Values live in a tab-separated text file named by GAME_PREFS_FILE or placed in the
            // temp folder, not in Unity's platform store such as the registry on Windows.
            path = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-playerprefs.txt");
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                var key = Unescape(p[0]);
                var v = Unescape(p[2]);
                if (p[1] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[key] = i;
                else if (p[1] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[key] = f;
                else if (p[1] == "s") data[key] = v;
            }
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            try
            {
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(path, sb.ToString());
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: can't write " + path + ": " + e.Message); }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each change is written to disk at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, object value) { D[key] = value; Write(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Write(); }
        internal static void Forget() { data = null; path = null; }
    }

    public static class JsonUtility
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object inst = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : New(type);
            return Overwrite(json, inst);
        }

        static object Overwrite(string json, object inst)
        {
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return ReadInto(doc.RootElement, inst);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static object New(Type t) => t.IsValueType ? Activator.CreateInstance(t)
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static FieldInfo[] Fields(Type t)
        {
            lock (cache)
            {
                if (cache.TryGetValue(t, out var fs)) return fs;
                var chain = new List<Type>();
                for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType) && !engineBases.Contains(b); b = b.BaseType) chain.Insert(0, b);
                var list = new List<FieldInfo>();
                foreach (var b in chain)
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, 0))
                            list.Add(f);
                return cache[t] = list.ToArray();
            }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type Elem(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        static bool IsComposite(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
            && ((t.Attributes & TypeAttributes.Serializable) != 0 || t.Namespace == "UnityEngine") && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !typeof(Delegate).IsAssignableFrom(t);

        static bool CanSerialize(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            var e = Elem(t);
            if (e != null) return depth == 0 && (t.IsArray ? t.GetArrayRank() == 1 : true) && Elem(e) == null && CanSerialize(e, 1);
            return IsComposite(t);
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (var f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteRawValue(double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity", true);
                else if (t == typeof(float)) w.WriteNumberValue((float)v); else w.WriteNumberValue(d);
                return;
            }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            var e = Elem(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, e, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? New(t), depth + 1);
        }

        static object ReadInto(JsonElement obj, object inst)
        {
            foreach (var f in Fields(inst.GetType()))
                if (obj.TryGetProperty(f.Name, out var p))
                {
                    var cur = f.GetValue(inst);
                    f.SetValue(inst, ReadValue(p, f.FieldType, cur));
                }
            return inst;
        }

        static object ReadValue(JsonElement p, Type t, object cur)
        {
            try
            {
                if (typeof(Object).IsAssignableFrom(t)) return cur;
                if (t == typeof(string)) return p.ValueKind == JsonValueKind.String ? p.GetString() : p.ValueKind == JsonValueKind.Null ? null : p.GetRawText();
                if (t == typeof(bool)) return p.ValueKind == JsonValueKind.True || (p.ValueKind == JsonValueKind.Number && p.GetDouble() != 0);
                if (t.IsEnum)
                {
                    if (p.ValueKind == JsonValueKind.String) return Enum.Parse(t, p.GetString(), true);
                    return Enum.ToObject(t, p.TryGetInt64(out long l) ? l : (long)p.GetDouble());
                }
                if (t.IsPrimitive)
                {
                    if (p.ValueKind == JsonValueKind.String)
                    {
                        var s = p.GetString();
                        if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
                        if (t == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
                        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                    }
                    if (t == typeof(float)) return (float)p.GetDouble();
                    if (t == typeof(double)) return p.GetDouble();
                    if (p.TryGetInt64(out long l)) return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    if (t == typeof(ulong)) return p.GetUInt64();
                    return Convert.ChangeType(Math.Truncate(p.GetDouble()), t, CultureInfo.InvariantCulture);
                }
                var e = Elem(t);
                if (e != null)
                {
                    if (p.ValueKind != JsonValueKind.Array) return cur;
                    var items = new List<object>();
                    foreach (var x in p.EnumerateArray()) items.Add(ReadValue(x, e, e.IsValueType ? Activator.CreateInstance(e) : null));
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(e, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var x in items) list.Add(x);
                    return list;
                }
                if (p.ValueKind != JsonValueKind.Object) return cur;
                return ReadInto(p, cur ?? New(t));
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is InvalidOperationException || ex is ArgumentException)
            {
                return cur;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable fields that default to 1080 by 1920; Unity's are read-only
        /// and report the actual window or display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsRelease = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysRelease = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static int nextFinger;

        /// <summary>
        /// An unknown axis gives 0 here; Unity throws an ArgumentException for an axis not set up
        /// in the Input Manager, and GetButtonDown does the same for an unknown button.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];

        // Host feeders: an axis stays until set again; a press is down (and held) for exactly the next frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); buttons.Add(buttonName); buttonsRelease.Add(buttonName); }
        public static void SetButton(string buttonName, bool held)
        {
            if (held && buttons.Add(buttonName)) buttonsDown.Add(buttonName);
            if (!held) buttons.Remove(buttonName);
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); keys.Add(key); keysRelease.Add(key); }
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && keys.Add(key)) keysDown.Add(key);
            if (!held) keys.Remove(key);
        }
        public static void SetMousePosition(Vector2 position) => mousePosition = new Vector3(position.x, position.y, 0f);
        public static void Click(Vector2 position, int button = 0) { SetMousePosition(position); PressKey(KeyCode.Mouse0 + button); }
        public static void AddTouch(Vector2 position)
        {
            touchList.Add(new Touch { fingerId = nextFinger++, position = position, phase = TouchPhase.Began, tapCount = 1 });
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear(); keysDown.Clear();
            buttons.ExceptWith(buttonsRelease);
            keys.ExceptWith(keysRelease);
            buttonsRelease.Clear(); keysRelease.Clear();
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                var t = touchList[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touchList.RemoveAt(i); if (touchList.Count == 0) nextFinger = 0; continue; }
                t.phase = TouchPhase.Ended;
                t.deltaTime = Time.unscaledDeltaTime;
                touchList[i] = t;
            }
        }

        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); buttonsDown.Clear(); buttonsRelease.Clear();
            keys.Clear(); keysDown.Clear(); keysRelease.Clear();
            touchList.Clear();
            nextFinger = 0;
            mousePosition = Vector3.zero;
        }
    }

    // A real HTTP GET, started at once. Waiting on it (isDone, yield) blocks until the reply is in (at most the timeout),
    // so a reply from this machine is seen within one frame however fast the host runs frames.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data = Array.Empty<byte>();
        string err;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        async Task Fetch(string u)
        {
            try
            {
                using var r = await http.GetAsync(u).ConfigureAwait(false);
                data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = e is TaskCanceledException ? "Request timeout" : e.Message; }
        }

        void Wait() { try { task.Wait(TimeSpan.FromSeconds(15)); } catch (Exception) { } }

        public string url { get; }
        public bool isDone { get { Wait(); return task.IsCompleted; } }
        public string error { get { Wait(); return task.IsCompleted ? err : null; } }
        public byte[] bytes { get { Wait(); return data; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public override bool keepWaiting => !isDone;
        public void Dispose() { }
    }
}
