// Stand-in for the Unity engine (not Unity itself): camera, animator, renderers, materials, audio,
// PlayerPrefs, Resources, JsonUtility, analytics and the inspector attributes. Nothing is drawn or
// heard: art is a blank placeholder and sounds are clips with a length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.live);
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps its parameters so they can be read back; no clips play.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, since nothing consumes it; in Unity the
        /// transition it fires clears it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; floats = new Dictionary<string, float>(source.floats); }
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Renderer : Behaviour
    {
        Material shared;
        [NonSerialized] bool instanced;
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }

        /// <summary>The renderer's own copy, made on first read, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!instanced && shared != null) { shared = new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Channels and stream are ignored and no samples are stored, only the length; a Unity clip
        /// keeps its channel count and sample data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for its clip's length in real time, or on and on when it loops.</summary>
    public class AudioSource : Behaviour
    {
        float volumeField = 1, startedAt = -1;
        public AudioClip clip { get; set; }
        public float volume { get => volumeField; set => volumeField = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool isPlaying => clip != null && startedAt >= 0 && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>
        /// Starts even on a disabled source or an inactive object, where Unity warns and plays
        /// nothing.
        /// </summary>
        public void Play() => startedAt = Time.realtimeSinceStartup;
    }

    /// <summary>Kept in playerprefs.json under the folder UNITY_PLAYERPREFS_DIR names, else a per-user default.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR") is string dir && dir != ""
            ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin"), "playerprefs.json");

        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();

        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetFloat(string key, float value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Nothing reaches the file until Save or DeleteAll; Unity also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        /// <summary>A TextAsset comes from Resources/ beside the assemblies; art is a blank placeholder named after its path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                // Only .json and .txt are tried; Unity also loads text assets with other
                // extensions.
                string file = new[] { ".json", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
            }
            // Any other type gives a blank object even for a path with no asset, where Unity
            // returns null.
            var placeholder = (T)Activator.CreateInstance(typeof(T), true);
            placeholder.name = path;
            return placeholder;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public static class JsonUtility
    {
        /// <summary>The object's public fields as JSON; values are written as their text.</summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .ToDictionary(f => f.Name, f => f.GetValue(obj) is System.Collections.IEnumerable list && !(f.GetValue(obj) is string)
                ? (object)list.Cast<object>().Select(v => v?.ToString()).ToArray() : f.GetValue(obj)?.ToString()));

        /// <summary>Sets the object's public fields named in the JSON (strings, numbers, booleans and string arrays).</summary>
        public static void FromJsonOverwrite(string json, object target)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                // Only public fields are set, while Unity also fills private fields marked
                // SerializeField.
                FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null) field.SetValue(target, property.Value.Deserialize(field.FieldType));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public AudioMixerSnapshot activeSnapshot { get; internal set; }

        /// <summary>
        /// Any name is taken and true returned; Unity returns false for a parameter the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        /// <summary>
        /// The switch is instant and timeToReach is ignored; Unity blends into the snapshot over
        /// that time.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.activeSnapshot = this;
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    /// <summary>Logs each custom event.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
