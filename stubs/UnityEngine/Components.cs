// Stand-in for Unity's rendering, text, light, camera, animation and sound components (UnityEngine):
// plain placeholders that keep what the scripts set, with no screen and no sound device.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new("screenshot");
    }

    public class Texture2D : Object
    {
        /// <summary>A 1x1 white PNG: the placeholder for every picture.</summary>
        internal static readonly byte[] BlankPng = System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
        public Texture2D(int width, int height) { }
        public bool LoadImage(byte[] data) => data.Length > 0;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 0) => (this.name, this.length) = (name, length);
        public float length { get; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }
        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, points, System.Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
    }

    /// <summary>Shown through its Renderer; holds its text.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float spotAngle { get; set; } = 30;
        public float range { get; set; } = 10;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var o in Engine.Objects)
                    if (o.CompareTag("MainCamera") && o.activeInHierarchy && o.GetComponent<Camera>() is { enabled: true } c) return c;
                return null;
            }
        }
        /// <summary>No screen here: a screen point is already a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>Records the clips it is asked to play.</summary>
    public class Animation : Behaviour
    {
        public readonly List<string> played = new();
        public bool Play(string animation)
        {
            played.Add(animation);
            return true;
        }
    }

    /// <summary>Records clip and volume; with no sound device a played clip is silent but takes its length.</summary>
    public class AudioSource : Behaviour
    {
        float endsAt;
        AudioClip current;
        // A different clip stops what is playing.
        public AudioClip clip { get => current; set { if (value != current) endsAt = 0; current = value; } }
        public float volume { get; set; } = 1;
        public bool isPlaying => Time.time < endsAt;
        public void Play() => endsAt = Time.time + (clip?.length ?? 0);
    }
}
