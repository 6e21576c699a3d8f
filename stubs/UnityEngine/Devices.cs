// Stand-in for the Unity engine: rendering, audio, physics, input and tilemap parts that only keep
// what they are given (nothing is drawn, played or simulated; not Unity itself).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The texture, rect and pivot are ignored and an empty sprite comes back, where Unity
        /// builds the sprite from that texture region.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new();
    }

    /// <summary>
    /// Keeps its named floats and colours.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new();
        readonly Dictionary<string, Color> _colors = new();

        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            _floats = new(source._floats);
            _colors = new(source._colors);
        }

        public float GetFloat(string name) => _floats.TryGetValue(name, out var f) ? f : 0;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public void SetColor(string name, Color value) => _colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 0.1f, endWidth = 0.1f;
        public List<Vector3> positions = new();
        public int positionCount
        {
            get => positions.Count;
            set => positions = new List<Vector3>(new Vector3[value]);
        }
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new() { name = name };
    }

    /// <summary>
    /// Keeps the clip and settings it is given; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1, pitch = 1;
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.CompareTag("MainCamera"));

        /// <summary>
        /// Maps a point on the 1920x1080 screen through this orthographic camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Camera rotation is ignored here, while Unity maps through the camera's whole
            // transform and the real screen size.
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.height / 2f) * orthographicSize,
                c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080, while Unity reports the current window or display size.
        /// </summary>
        public const int width = 1920, height = 1080;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => Cursor.texture = texture;
    }

    /// <summary>
    /// The mouse state that the host sets through Engine.SetMouse and Engine.SetScroll.
    /// </summary>
    public static class Input
    {
        internal static bool _held;
        internal static int _downFrame, _scrollFrame;
        internal static float _scroll;
        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta => Engine._frame == _scrollFrame ? new Vector2(0, _scroll) : Vector2.zero;
        /// <summary>
        /// Only the left button (0) can ever read as held here; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && Engine._frame == _downFrame;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }
    public class Tile : TileBase { }

    /// <summary>
    /// Keeps its tiles; cells are one unit wide, centred on the tilemap's position.
    /// </summary>
    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> _tiles = new();
        public void SetTile(Vector3Int cell, TileBase tile) => _tiles[cell] = tile;
        public TileBase GetTile(Vector3Int cell) => _tiles.GetValueOrDefault(cell);
        public bool HasTile(Vector3Int cell) => _tiles.ContainsKey(cell);
        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.TransformPoint(new Vector3(cell.x + 0.5f, cell.y + 0.5f, cell.z));
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public enum LightType { Global }
        public LightType lightType = LightType.Global;
        public float intensity = 1;
        public Color color = Color.white;
    }
}
