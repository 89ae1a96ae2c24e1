// Stand-in for the Unity engine, not Unity itself: screen, touches, camera, textures, sound, animator
// states and device calls, kept in memory with no renderer and no audio output.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Holds the touches the host sets; the mouse is simulated from touch 0.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => touchCount > 0 ? (Vector3)touches[0].position : Vector3.zero;
        public static bool GetMouseButtonDown(int button) => button == 0 && touchCount > 0 && touches[0].phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && touchCount > 0 && touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Returns any Camera the search finds, with no check of the MainCamera tag that Unity
        /// requires.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Canvas : Behaviour { }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                System.Array.Copy(pixels, x + (y + j) * width, block, j * blockWidth, blockWidth);
            return block;
        }

        /// <summary>As Unity, the whole texture: an array smaller than the texture is an error.</summary>
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new System.ArgumentException("SetPixels: the array is smaller than the texture");
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                System.Array.Copy(colors, j * blockWidth, pixels, x + (y + j) * width, blockWidth);
        }

        /// <summary>
        /// Does nothing in this stub, while Unity uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// Ignores the pivot, which Unity keeps on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>Records what it was told to play, for the host to read back.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public AudioClip lastClip;
        public float lastVolume;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastClip = clip;
            lastVolume = volumeScale;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        string state;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Switches state at once and ignores the duration over which Unity blends.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values live only in this dictionary while the process runs, where Unity saves them to
        /// disk.
        /// </summary>
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Handheld
    {
        public static int vibrateCount;
        /// <summary>
        /// Only counts calls, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => vibrateCount++;
    }
}
