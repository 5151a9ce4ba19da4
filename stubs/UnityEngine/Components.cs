// Stand-in for the Unity engine (UnityEngine 4): assets and built-in components. Nothing is drawn or
// heard; they hold what the scripts set and answer what they ask.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, while Unity's Shader.Find gives null for a shader
            // it cannot find.
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored here, while Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    // Stand-in API: assets are made with a name (and a length) by the host.
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; private set; }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public void SetVector(string propertyName, Vector4 value)
        {
            properties[propertyName] = value;
        }

        // Stand-in API: what a shader property was set to, for the host.
        public object GetProperty(string propertyName)
        {
            object value;
            properties.TryGetValue(propertyName, out value);
            return value;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Here this is a plain field holding a Diffuse material for each renderer, while in Unity
        /// reading material copies the shared material on first use.
        /// </summary>
        public Material material = new Material(Shader.Find("Diffuse"));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    // Cameras are orthographic here: screen points map linearly onto the plane in front of them. The
    // main camera is the scene's first.
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Tags and enabled state are not checked here, while Unity's Camera.main takes the
                // first enabled camera tagged MainCamera.
                foreach (GameObject root in Host.Roots())
                {
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>()) return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / unit + Screen.width / 2f, local.y / unit + Screen.height / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            position.z = 0f;
            return new Ray(ScreenToWorldPoint(position), transform.forward);
        }
    }

    // A clip is playing for its length after Play.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float playedAt = float.NegativeInfinity;

        public void Play()
        {
            playedAt = Time.time;
        }

        public void Stop()
        {
            playedAt = float.NegativeInfinity;
        }

        public bool isPlaying
        {
            get { return clip != null && (loop ? playedAt > float.NegativeInfinity : Time.time - playedAt < clip.length); }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    // Legacy animation: clips by name, the one playing and a state for each clip.
    public class Animation : Component, IEnumerable
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public WrapMode wrapMode;
        public string playing;
        AnimationState[] states;

        public AnimationClip GetClip(string name)
        {
            return Array.Find(clips, c => c.name == name);
        }

        public bool Play(string animation)
        {
            playing = animation;
            return GetClip(animation) != null;
        }

        public IEnumerator GetEnumerator()
        {
            if (states == null) states = Array.ConvertAll(clips, c => new AnimationState { name = c.name });
            return states.GetEnumerator();
        }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Component
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public float speed = 1f;
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            // layerIndex is ignored here, and a state whose name matches no clip gives one entry
            // with a null clip, while Unity reads the layer it is given.
            return new[] { new AnimationInfo { clip = Array.Find(clips, c => c.name == state) } };
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPaused;

        public void Play()
        {
            isPaused = false;
        }

        public void Pause()
        {
            isPaused = true;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    // No gravity nor collisions: a force sets a velocity that moves the body each frame.
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1f;
        bool sleeping;

        // A force acts for one physics step of 0.02 s.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (0.02f / mass);
            sleeping = false;
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        internal void Move(float dt)
        {
            if (!sleeping && constraints != RigidbodyConstraints.FreezeAll) transform.position = transform.position + velocity * dt;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        // The nearest active box collider on a layer of the mask; boxes are taken as axis-aligned.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            foreach (GameObject root in Host.Roots())
            {
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                    Vector3 center = box.transform.TransformPoint(box.center);
                    Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                    float near = 0f;
                    float far = distance;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        float o = axis == 0 ? origin.x - center.x : axis == 1 ? origin.y - center.y : origin.z - center.z;
                        float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                        float h = Math.Abs(axis == 0 ? half.x : axis == 1 ? half.y : half.z);
                        if (Math.Abs(d) < 1E-06f)
                        {
                            if (Math.Abs(o) > h) far = -1f;
                            continue;
                        }
                        float t1 = (-h - o) / d;
                        float t2 = (h - o) / d;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    // A box that holds the origin counts as hit at distance 0 here, while a Unity
                    // raycast skips colliders it starts inside.
                    if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    // Stands in for the Android half of a Java plugin: each static call is printed with its arguments.
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Host.print("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
