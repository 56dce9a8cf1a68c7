// Stand-in for the game engine (Unity 4 API): placeholder rendering, camera, screen, GUI, particles
// and sound. Nothing is drawn; bounds come from the transform, and a sound is a line in the log.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color black { get { return new Color(0, 0, 0); } }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            name = source.name;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }

    public class Font : Object
    {
        public Material material;
    }

    public class GUISkin : Object
    {
        public Font font;
    }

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

    public static class GUI
    {
        public static GUISkin skin { get; set; }

        /// <summary>Nothing is drawn.</summary>
        public static void Label(Rect position, string text)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum TextAlignment
    {
        Left, Center, Right
    }

    /// <summary>A box at the object's position with its world scale as its size.</summary>
    public class Renderer : Component
    {
        [SerializeField] private bool rendererEnabled = true;
        [SerializeField] private Material sharedMaterial;
        private bool ownMaterial;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        /// <summary>Each renderer gets its own copy on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float characterSize = 1;
        public Font font;
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        /// <summary>Nothing is drawn.</summary>
        public void Play()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The speaker's stand-in: the clip's name goes to the log.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1136 by 640 in this stub, unlike Unity, where Screen.width and height report
        /// the real window or display size.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    public class Camera : Behaviour
    {
        private static Camera cachedMain;
        public float orthographicSize = 5;
        private float fixedAspect;

        /// <summary>The first active camera.</summary>
        public static Camera main
        {
            get
            {
                // Unlike Unity, which returns the first enabled camera tagged MainCamera, this
                // stub takes the first enabled camera on an active object in Engine.objects, with
                // no tag check, and keeps it until that camera stops being live or active.
                if (cachedMain == null || !cachedMain.live || !cachedMain.gameObject.activeInHierarchy)
                {
                    cachedMain = null;
                    foreach (GameObject go in Engine.objects)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled && go.activeInHierarchy)
                        {
                            cachedMain = c;
                            break;
                        }
                    }
                }
                return cachedMain;
            }
        }

        public float aspect
        {
            get { return fixedAspect > 0 ? fixedAspect : (float)Screen.width / Screen.height; }
            set { fixedAspect = value; }
        }

        /// <summary>Orthographic: the screen spans orthographicSize above and below the camera and
        /// that times aspect either side; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            // Unity follows the camera's projection mode and rotation here; this stub always
            // projects orthographically and ignores rotation.
            return new Vector3(p.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               p.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize,
                               p.z + position.z);
        }
    }
}
