// Stand-in for the Unity engine (not Unity itself): time, application settings, logging, assets,
// renderers, materials, audio, JSON and quality settings that the project's scripts call. The
// host's own calls, which the Unity player makes, are in Host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;
        internal static int frameCount;

        public static float unscaledTime
        {
            get { return (float)Now; }
        }

        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Equals deltaTime here, because this stub has no time scale. In Unity, deltaTime is
        /// scaled by Time.timeScale and this value is not.
        /// </summary>
        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// These are settable fields here. In Unity, productName and persistentDataPath are
        /// read-only.
        /// </summary>
        public static string productName = "";
        public static bool isPlaying = true;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = "";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>
        /// A whole number from min up to, but not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Load looks only in this dictionary, whereas Unity searches the Resources folders.
        /// </summary>
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Renderer : Component
    {
        private Material m_material;

        public Material sharedMaterial { get; set; }

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material(sharedMaterial);
                    sharedMaterial = m_material;
                }
                return m_material;
            }
            set
            {
                sharedMaterial = value;
                m_material = null;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_ints = new Dictionary<string, int>(source.m_ints);
            m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
        }

        public void SetInt(string property, int value)
        {
            m_ints[property] = value;
        }

        public int GetInt(string property)
        {
            return m_ints.GetValueOrDefault(property);
        }

        public void SetVector(string property, Vector4 value)
        {
            m_vectors[property] = value;
        }

        public void SetColor(string property, Color value)
        {
            m_vectors[property] = value;
        }

        public Color GetColor(string property)
        {
            Vector4 value = m_vectors.GetValueOrDefault(property);
            return new Color(value.x, value.y, value.z, value.w);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;

        /// <summary>
        /// No sound is made here. isPlaying and time change only through Play, Stop and Advance.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = true;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = false;
        }

        /// <summary>
        /// Moves the play head one frame; a looping clip wraps, any other stops at its end.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            if (time < clip.length) return;
            if (loop)
                time -= clip.length;
            else
                Stop();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // Public properties are written too here, whereas Unity's JsonUtility writes only
            // serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_options);
        }

        /// <summary>
        /// Writes the public fields named in the JSON; the others keep their values.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                FieldInfo field = objectToOverwrite.GetType().GetField(property.Name);
                field?.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, s_options));
            }
        }
    }

    public static class QualitySettings
    {
        private static int s_level;

        public static void SetQualityLevel(int index)
        {
            // The level is only stored here, whereas Unity applies that level's settings.
            s_level = index;
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }
    }

    /// <summary>
    /// The value is taken from the memory the GC may use, which a process limit can make lower than
    /// the installed memory Unity reports. It is a plain field here and read-only in Unity.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// In megabytes; this machine's memory unless the host sets it.
        /// </summary>
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute
    {
    }
}
