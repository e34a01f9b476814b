// Stand-in for UnityEngine's runtime services and components: time advanced by the host's frames,
// input, screen and application values set by the host, PlayerPrefs in a file, WWW over HttpClient,
// PNG textures, asset bundles that list their scenes, and components that print what they play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float levelStart;
        public static float time { get; internal set; }
        /// <summary>
        /// Always one thirtieth of a second here; Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 1f / 30f;
        public static int frameCount { get; internal set; }
        public static float timeSinceLevelLoad => time - levelStart;
    }

    public enum KeyCode { None, Escape, W, A, S, D }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = mouseUp = false;
            touches = touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToList();
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }
        public static ScreenOrientation orientation { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum SystemLanguage { Czech, English, German, Slovak, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static string version { get; internal set; }
        public static SystemLanguage systemLanguage { get; internal set; }
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; }
        public static void OpenURL(string url) => Debug.Log("open url " + url);

        public static void Quit()
        {
            Debug.Log("application quit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        /// <summary>
        /// A key set by SetString is parsed here and throws if not a number; Unity keeps types
        /// apart and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        public string error { get; }
        public byte[] bytes { get; }

        public WWW(string url)
        {
            try
            {
                // The download completes before the constructor returns; Unity's WWW completes
                // over later frames.
                HttpResponseMessage response = client.GetAsync(url).Result;
                if (response.IsSuccessStatusCode) bytes = response.Content.ReadAsByteArrayAsync().Result;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception ex) { error = ex.GetBaseException().Message; }
        }

        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(1, 1);
                return texture.LoadImage(bytes) ? texture : null;
            }
        }

        public void Dispose() { }
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture2D : Object
    {
        public int width, height;
        public TextureWrapMode wrapMode;
        byte[] png;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size from the PNG header; anything else is not an image.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG") return false;
            png = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        public byte[] EncodeToPNG() => png;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
        public override string ToString() => $"sprite {texture.width}x{texture.height}";
    }

    public class AssetBundle : Object
    {
        string[] scenes;
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { scenes = File.ReadAllLines(path) };
        public string[] GetAllScenePaths() => scenes;
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class Collision { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public void AddForce(Vector3 force) => velocity += force / mass;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        float vol = 1f;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("audio " + name + ": play " + clip);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("audio " + name + ": pause " + clip);
        }

        public void PlayOneShot(AudioClip oneShot) => Debug.Log("audio " + name + ": play once " + oneShot);
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) => Debug.Log("animator " + name + ": " + trigger);
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace;
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float colorTemperature = 6570f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any Camera is returned here; Unity returns only an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }
}
