// Stand-in for Unity's colliders, textures, WWW, attributes and the Android bridge (off-device).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// The base class here gives a zero-size box at the transform position, unlike Unity, which
        /// derives a collider's bounds from its shape in world space.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one, center;
        public Vector2 offset { get { return center; } set { center = value; } }
        /// <summary>
        /// Only the center offset and the size are used here, so the transform's scale and rotation
        /// do not change these bounds, unlike Unity, where they do.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)center, size); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>No network here: every request finishes one frame later with an error.</summary>
    public sealed class WWW : IDisposable
    {
        readonly int m_frame = Time.frameCount;
        public WWW(string url) { this.url = url; }
        public string url { get; private set; }
        public bool isDone { get { return Time.frameCount > m_frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? "Could not resolve host: no network in this build" : null; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    /// <summary>Off-device Java bridge: only java.util.Locale.getDefault() answers, from LC_ALL/LANG or the process culture.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_class;
        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != "java.util.Locale") throw new Exception("JNI: no Java VM (class " + className + ")");
            m_class = className;
        }
        public T Call<T>(string methodName, params object[] args)
        {
            string[] loc = Locale();
            if (typeof(T) == typeof(string))
            {
                if (methodName == "getLanguage") return (T)(object)loc[0];
                if (methodName == "getCountry") return (T)(object)loc[1];
                if (methodName == "toString") return (T)(object)(loc[1].Length > 0 ? loc[0] + "_" + loc[1] : loc[0]);
            }
            throw new Exception("JNI: no Java VM (" + m_class + "." + methodName + ")");
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getDefault" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.util.Locale");
            throw new Exception("JNI: no Java VM (" + m_class + "." + methodName + ")");
        }
        public void Dispose() { }

        static string[] Locale()
        {
            foreach (string v in new[] { "LC_ALL", "LANG" })
            {
                string s = Environment.GetEnvironmentVariable(v);
                if (string.IsNullOrEmpty(s) || s == "C" || s == "POSIX" || s.StartsWith("C.")) continue;
                string[] p = s.Split('.', '@')[0].Split('_', '-');
                return new[] { p[0].ToLowerInvariant(), p.Length > 1 ? p[1].ToUpperInvariant() : "" };
            }
            string[] c = CultureInfo.CurrentCulture.Name.Split('-');
            if (c[0].Length == 0) return new[] { "en", "US" };
            return new[] { c[0], c.Length > 1 && c[c.Length - 1].Length == 2 ? c[c.Length - 1].ToUpperInvariant() : "" };
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
