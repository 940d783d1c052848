// Stand-in for the rest of the Unity engine that the scripts use (UnityEngine, UnityEngine.UI,
// UnityEngine.Rendering): plain values, time, screen, input, physics, renderers, animator, sound and camera.
// Nothing is rendered or played: what would be shows on the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector4
    {
        public float x, y, z, w;
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class Gradient { }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            // Only six or eight hex digits are read, with the # optional, where Unity also reads
            // #RGB, #RGBA and colour names such as red, and needs the # before hex.
            var hex = htmlString?.TrimStart('#') ?? "";
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, null, out var v))
            {
                return false;
            }
            v = hex.Length == 6 ? v << 8 | 0xff : v;
            color = new Color { r = (v >> 24) / 255f, g = (v >> 16 & 0xff) / 255f, b = (v >> 8 & 0xff) / 255f, a = (v & 0xff) / 255f };
            return true;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>
        /// NextDouble stays below 1, so maxInclusive is never returned here, unlike Unity's
        /// inclusive float range.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        /// <summary>Fixed: each frame the host runs is this long.</summary>
        public static float deltaTime = 1f / 60;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    /// <summary>The mouse (or one touch), set by the host before each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held;
        internal static bool down;

        /// <summary>
        /// The button number is ignored: every button reads the one pointer the host sets, where
        /// Unity tells buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;

        public static void SetMouse(bool pressed, float x)
        {
            down = pressed && !held;
            held = pressed;
            mousePosition = new Vector3(x, Screen.height / 2f, 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The environment variable UNITY_PERSISTENT_DATA_PATH sets it.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stairs");
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written and private fields are not, where Unity's JsonUtility
        /// writes public fields and SerializeField fields but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
        public Transform transform => collider.transform;
    }

    public class BoxCollider : Component
    {
        public Vector3 center, size;
    }

    public static class Physics
    {
        /// <summary>The nearest box collider of an active object that the ray meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var box in Engine.Live<BoxCollider>())
            {
                var min = box.transform.position + box.center - box.size * 0.5f;
                var max = min + box.size;
                // near starts at 0, so a ray starting inside a box hits it at distance 0, where
                // Unity does not report colliders the ray starts in; only the box's position and
                // centre are used, not the transform's rotation or scale.
                float near = 0, far = nearest;
                if (Slab(origin.x, direction.x, min.x, max.x, ref near, ref far) && Slab(origin.y, direction.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, direction.z, min.z, max.z, ref near, ref far))
                {
                    nearest = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float a = (min - origin) / direction, b = (max - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true, receiveShadows;
        public Material material, sharedMaterial;
        public Material[] materials = { }, sharedMaterials = { };
        public ShadowCastingMode shadowCastingMode;
        public int lightmapIndex, realtimeLightmapIndex, sortingLayerID, sortingOrder;
        public Vector4 lightmapScaleOffset, realtimeLightmapScaleOffset;
        public MotionVectorGenerationMode motionVectorGenerationMode;
        public LightProbeUsage lightProbeUsage;
        public GameObject lightProbeProxyVolumeOverride;
        public Transform probeAnchor;
        public string sortingLayerName;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth, widthMultiplier;
        public Color startColor, endColor;
        public Gradient colorGradient;
        public bool useWorldSpace, loop;
        public int numCornerVertices, numCapVertices;
        public LineTextureMode textureMode;
        public LineAlignment alignment;
        Vector3[] positions = { };

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public int GetPositions(Vector3[] positions)
        {
            Array.Copy(this.positions, positions, Math.Min(positions.Length, this.positions.Length));
            return this.positions.Length;
        }

        public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
    }

    public enum LineTextureMode { }
    public enum LineAlignment { }
    public enum MotionVectorGenerationMode { }
    public enum TextAnchor { }
    public enum HorizontalWrapMode { }
    public enum VerticalWrapMode { }
    public enum FontStyle { }

    /// <summary>
    /// Plays one looping clip as its controller asset would: the scene sets the clip's length, the time of
    /// its one event and the method that event calls through SendMessage, and the float parameter that
    /// gives the playing speed.
    /// </summary>
    public class Animator : Behaviour
    {
        public float clipLength = 1, eventTime;
        public string eventFunction, speedParameter;
        float time;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public void SetTrigger(string name) => Debug.Log("Animation: " + name);

        internal void Advance()
        {
            float before = time;
            time += Time.deltaTime * (speedParameter != null && floats.TryGetValue(speedParameter, out var speed) ? speed : 1);
            for (var k = Math.Floor((before - eventTime) / clipLength) + 1; k * clipLength + eventTime <= time; k++)
            {
                gameObject.SendMessage(eventFunction);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("Sound: " + name);
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
    public enum LightProbeUsage { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public FontStyle fontStyle;
    }
}
