// Plain stand-in for the Unity engine API, written from this project's calls: camera, animator,
// sound, textures and player prefs. There is no renderer and no sound device here: drawing and
// playing do nothing visible or audible.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                return Engine.LiveObjects().Where(go => go.tag == "MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_state;
        public bool IsName(string name) { return name == m_state || name == "Base Layer." + m_state; }
    }

    // A trigger's name becomes the current state at once.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        private string m_state = string.Empty;

        public void Rebind() { m_state = string.Empty; }
        public void SetTrigger(string name) { m_state = name; }
        /// <summary>
        /// The layer index is ignored here, and every layer reports the one state set by the last
        /// trigger; Unity keeps a state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_state = m_state }; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
    }

    public class ParticleSystem : Component { }

    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>
        /// Always true here, whatever the pass; in Unity a false result means the material should
        /// not be rendered.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        private Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(m_pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        /// <summary>
        /// A shorter array fills only the first pixels here and a longer one is cut off; Unity
        /// raises an error when the array is smaller than the texture.
        /// </summary>
        public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void End() { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null) { }
    }

    public class CanvasGroup : Behaviour
    {
        private float m_alpha = 1f;
        public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
    }

    // Kept in memory; Save writes them to a file in the working directory, read back at the next start.
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static readonly Dictionary<string, int> s_values = Load();

        private static Dictionary<string, int> Load()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            if (!File.Exists(FileName)) return values;
            foreach (string line in File.ReadAllLines(FileName))
            {
                // A key that contains '=' splits into more than two parts and is lost at the next
                // start; Unity keeps any key.
                string[] parts = line.Split('=');
                if (parts.Length == 2 && int.TryParse(parts[1], out int value)) values[parts[0]] = value;
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) { return s_values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteAll() { s_values.Clear(); }
        public static void Save() { File.WriteAllLines(FileName, s_values.Select(p => p.Key + "=" + p.Value)); }
    }
}
