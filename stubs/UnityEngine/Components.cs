// A stand-in for Unity and TextMeshPro: the built-in components and assets that src/ uses.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, one world unit a pixel, on a screen of 800x600 centred on the camera.
    /// </summary>
    public class Camera : Component
    {
        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera, this stub
        /// returns the first Camera found, whatever its tag.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(p.x - 400 + transform.position.x, p.y - 300 + transform.position.y, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3(p.x + 400 - transform.position.x, p.y + 300 - transform.position.y, p.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
        public bool flipX;
        public bool enabled = true;
        public bool isVisible { get; internal set; }

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * System.Math.Abs(scale.x), size.y * System.Math.Abs(scale.y), 0));
            }
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // This stub ignores the texture, rect and pivot, while Unity builds the sprite from
            // them.
            return new Sprite();
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>
    /// Plays nothing; it remembers the names of the clips it played.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public List<string> played { get; } = new List<string>();

        public void Play()
        {
            played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volume)
        {
            played.Add(clip.name);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
