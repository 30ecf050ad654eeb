// Stand-in for Unity's rendering, audio, animation and particle types (UnityEngine): fields and
// calls that hold values and do nothing else. Camera does the real projection (the HUD uses it).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 4;
        public int height { get; set; } = 4;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal Texture2D() { }
        /// <summary>
        /// Each access builds a new 4×4 texture, and SetPixel, GetPixel, Apply and both encoders
        /// store or return no pixel data; Unity keeps the pixels that are written and encodes them.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        /// <summary>
        /// This gives true for any non-empty byte array and leaves the size as it was; Unity
        /// decodes PNG or JPG data, resizes the texture to the image and gives false for data it
        /// cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) => Color.white;
        public Color GetPixelBilinear(float u, float v) => Color.white;
        public void Apply() { }
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public void Release() { }
    }

    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        /// <summary>
        /// This uses a fixed 100 pixels per unit, and the overload that takes pixelsPerUnit ignores
        /// it; Unity sizes the bounds with the value passed to Create.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; foreach (var p in source.mProps) mProps[p.Key] = p.Value; }
        internal Material() { }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        public void SetColor(string name, Color value) => mProps[name] = value;
        /// <summary>
        /// An id is stored under its decimal text, so a value set by id is not found when read back
        /// by the property's name; in Unity, the id and the name refer to the same property.
        /// </summary>
        public void SetColor(int id, Color value) => mProps[id.ToString()] = value;
        public Color GetColor(string name) => mProps.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => mProps[name] = value;
        public void SetFloat(int id, float value) => mProps[id.ToString()] = value;
        public float GetFloat(string name) => mProps.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetInt(string name, int value) => mProps[name] = value;
        public void SetVector(string name, Vector4 value) => mProps[name] = value;
        public Vector4 GetVector(string name) => mProps.TryGetValue(name, out object v) ? (Vector4)v : Vector4.zero;
        public void SetTexture(string name, Texture value) => mProps[name] = value;
        public void SetTexture(int id, Texture value) => mProps[id.ToString()] = value;
        public Texture GetTexture(string name) => mProps.TryGetValue(name, out object v) ? (Texture)v : null;
        public void SetTextureOffset(string name, Vector2 value) => mProps[name + "_ST_offset"] = value;
        public void SetTextureOffset(int id, Vector2 value) => mProps[id + "_ST_offset"] = value;
        public Vector2 GetTextureOffset(string name) => mProps.TryGetValue(name + "_ST_offset", out object v) ? (Vector2)v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => mProps[name + "_ST_scale"] = value;
        /// <summary>
        /// This is true for every name; Unity gives false when the material's shader lacks the
        /// property.
        /// </summary>
        public bool HasProperty(string name) => true;
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => mProps[name] = value;
        public void SetFloat(string name, float value) => mProps[name] = value;
        public void SetVector(string name, Vector4 value) => mProps[name] = value;
        public void SetTexture(string name, Texture value) => mProps[name] = value;
        public void Clear() => mProps.Clear();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        /// <summary>
        /// Only vertices and triangles are reset here, so normals, uv, uv2 and colors keep their
        /// arrays; Unity's Clear drops all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    public class Renderer : Component
    {
        Material[] mMaterials = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity's isVisible is true only while some camera renders the object; here it depends
        /// only on enabled and active state.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// The material getter hands back the shared instance, so material and sharedMaterial are
        /// the same object; Unity clones the material on first access to material.
        /// </summary>
        public Material material { get => mMaterials.Length > 0 ? mMaterials[0] : null; set => mMaterials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mMaterials; set => mMaterials = value; }
        public Material[] sharedMaterials { get => mMaterials; set => mMaterials = value; }
        /// <summary>
        /// These bounds are centred on the transform with the lossy scale as size; Unity derives
        /// them from the rendered mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public bool receiveShadows { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        /// <summary>
        /// A property block passed here is dropped and GetPropertyBlock fills nothing; in Unity,
        /// the block's values override the material's values for this renderer.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock block) { }
        public void GetPropertyBlock(MaterialPropertyBlock block) { }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class BillboardRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[0];
        public int positionCount { get => mPositions.Length; set => Array.Resize(ref mPositions, value); }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 position) => mPositions[index] = position;
        public Vector3 GetPosition(int index) => mPositions[index];
        public void SetPositions(Vector3[] positions) => mPositions = (Vector3[])positions.Clone();
        public void SetVertexCount(int count) => positionCount = count;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public bool emitting { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void Clear() { }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }
    public class LensFlare : Behaviour { public float brightness { get; set; } = 1f; public Color color { get; set; } = Color.white; }
    public class Skybox : Behaviour { public Material material { get; set; } }
    public class Projector : Behaviour { public Material material { get; set; } public float orthographicSize { get; set; } }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> gCameras = new List<Camera>();
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        /// <summary>
        /// This matrix is a stored value that starts as identity and does not follow the transform,
        /// unlike Unity's, which is derived from the camera's position and rotation.
        /// </summary>
        public Matrix4x4 worldToCameraMatrix { get; set; } = Matrix4x4.identity;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        /// <summary>
        /// The setter ignores its value, so aspect always comes from pixelRect; Unity keeps an
        /// assigned aspect until ResetAspect is called.
        /// </summary>
        public float aspect { get => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f; set { } }

        public static Camera main => gCameras.FirstOrDefault(c => c && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        public static Camera current => gCameras.FirstOrDefault(c => c && c.isActiveAndEnabled);
        public static Camera[] allCameras => gCameras.Where(c => c && c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        void OnEnable() { if (!gCameras.Contains(this)) gCameras.Add(this); }
        void OnDisable() { gCameras.Remove(this); }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            local = Vector3.Scale(local, transform.lossyScale);
            if (orthographic)
                return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z == 0f ? 1e-6f : local.z;
            return new Vector3(0.5f + local.x / (z * t * aspect) * 0.5f, 0.5f + local.y / (z * t) * 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = orthographic
                ? new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z)
                : new Vector3((v.x - 0.5f) * 2f * v.z * t * aspect, (v.y - 0.5f) * 2f * v.z * t, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Ray ViewportPointToRay(Vector3 v) => new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
        public void Render() { }
        public void ResetAspect() { }
    }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples => (int)(length * frequency);
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency, channels = channels, frequency = frequency };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }
        public float time { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that is not looping; in Unity
        /// it turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public class AudioReverbZone : Behaviour { }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> mParams = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        /// <summary>
        /// Here the hash is string.GetHashCode, and as in Material, values set by int id are kept
        /// apart from values set by name; Unity's setters and getters for a name and its hash reach
        /// the same parameter.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(string name) => mParams[name] = true;
        public void SetTrigger(int id) => mParams[id.ToString()] = true;
        public void ResetTrigger(string name) => mParams.Remove(name);
        public void SetBool(string name, bool value) => mParams[name] = value;
        public void SetBool(int id, bool value) => mParams[id.ToString()] = value;
        public bool GetBool(string name) => mParams.TryGetValue(name, out object v) && (bool)v;
        public bool GetBool(int id) => GetBool(id.ToString());
        public void SetFloat(string name, float value) => mParams[name] = value;
        public void SetFloat(int id, float value) => mParams[id.ToString()] = value;
        public float GetFloat(string name) => mParams.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetInteger(string name, int value) => mParams[name] = value;
        public void SetInteger(int id, int value) => mParams[id.ToString()] = value;
        public int GetInteger(string name) => mParams.TryGetValue(name, out object v) ? (int)v : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => mParams["__state"] = stateName;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => mParams["__state"] = stateNameHash;
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
        public void Stop(string name) => isPlaying = false;
        public void Rewind() { }
        public void Sample() { }
        /// <summary>
        /// The name is ignored, so this answers whether any clip is playing.
        /// </summary>
        public bool IsPlaying(string name) => isPlaying;
        public System.Collections.IEnumerator GetEnumerator() { yield break; }
    }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Evaluated as a Hermite spline through its keys, as Unity does.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) =>
            new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve Constant(float t0, float t1, float v) => new AnimationCurve(new Keyframe(t0, v), new Keyframe(t1, v));
        /// <summary>
        /// Unity gives -1 and adds nothing when a key already exists at that time; here a second
        /// key with the same time is added, and the index of the first key at that time is
        /// returned.
        /// </summary>
        public int AddKey(float time, float value)
        {
            keys = keys.Concat(new[] { new Keyframe(time, value) }).OrderBy(k => k.time).ToArray();
            return Array.FindIndex(keys, k => k.time == time);
        }
        /// <summary>
        /// preWrapMode and postWrapMode are ignored: outside the keys the curve holds its end
        /// values, where Unity loops or ping-pongs when those modes are set.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (t > keys[i + 1].time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, u = (t - a.time) / dt;
            float u2 = u * u, u3 = u2 * u;
            return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * a.outTangent * dt + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * b.inTangent * dt;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        public Color Evaluate(float t)
        {
            Color c = Pick(colorKeys.Select(k => (k.time, k.color)).ToArray(), t);
            float a = Pick(alphaKeys.Select(k => (k.time, new Color(k.alpha, 0, 0))).ToArray(), t).r;
            return new Color(c.r, c.g, c.b, a);
        }
        static Color Pick((float time, Color c)[] keys, float t)
        {
            if (keys.Length == 0) return Color.white;
            if (t <= keys[0].time) return keys[0].c;
            for (int i = 0; i < keys.Length - 1; i++)
                if (t <= keys[i + 1].time) return Color.Lerp(keys[i].c, keys[i + 1].c, (t - keys[i].time) / Mathf.Max(1e-6f, keys[i + 1].time - keys[i].time));
            return keys[keys.Length - 1].c;
        }
    }
    [Serializable] public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    [Serializable] public struct GradientAlphaKey { public float alpha, time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }

    /// <summary>Layers by name: Unity's built-in ones, and the game's Terrain at 8 (its code
    /// tests layer 8); other names get the next free layer on first use.</summary>
    [Serializable]
    public struct LayerMask
    {
        static readonly List<string> gNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain" };
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
        /// <summary>
        /// Unity gives -1 for a layer name that is not defined; here such a name is appended and
        /// given the next index.
        /// </summary>
        public static int NameToLayer(string name)
        {
            int i = gNames.IndexOf(name);
            if (i >= 0 || string.IsNullOrEmpty(name)) return i;
            gNames.Add(name);
            return gNames.Count - 1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < gNames.Count ? gNames[layer] : "";
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying;
        public bool isPaused { get; private set; }
        public int particleCount { get; private set; }
        public float time { get; set; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        /// <summary>
        /// Each access gives a new ShapeModule that is not tied to this system, so values set on it
        /// are lost; Unity's modules write through to the system. maxParticles in MainModule is
        /// held in the copy in the same way.
        /// </summary>
        public ShapeModule shape => new ShapeModule();
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; isPaused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => isPlaying = false;
        /// <summary>
        /// particleCount is kept even with StopEmittingAndClear; Unity clears the particles for
        /// that behaviour. Particle counts change only through Emit and Clear here, because
        /// Simulate does nothing.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isPlaying = false;
        public void Pause() { isPaused = true; }
        public void Clear() => particleCount = 0;
        public void Clear(bool withChildren) => particleCount = 0;
        public void Emit(int count) => particleCount += count;
        public void Simulate(float t) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;

        internal float mDuration = 1f, mStartLifetime = 1f, mStartSpeed = 1f, mStartSize = 1f, mSimulationSpeed = 1f, mRate = 10f;
        internal bool mLoop = true, mEmissionEnabled = true;
        internal Color mStartColor = Color.white;

        public struct MinMaxCurve
        {
            public float constant;
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve(v);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public float duration { get => p.mDuration; set => p.mDuration = value; }
            public bool loop { get => p.mLoop; set => p.mLoop = value; }
            /// <summary>
            /// Only constant is kept, so a curve with a range comes back as one value equal to its
            /// maximum.
            /// </summary>
            public MinMaxCurve startLifetime { get => p.mStartLifetime; set => p.mStartLifetime = value.constant; }
            public MinMaxCurve startSpeed { get => p.mStartSpeed; set => p.mStartSpeed = value.constant; }
            public MinMaxCurve startSize { get => p.mStartSize; set => p.mStartSize = value.constant; }
            public MinMaxGradient startColor { get => p.mStartColor; set => p.mStartColor = value.color; }
            public float simulationSpeed { get => p.mSimulationSpeed; set => p.mSimulationSpeed = value; }
            public int maxParticles { get; set; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.mEmissionEnabled; set => p.mEmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => p.mRate; set => p.mRate = value.constant; }
        }
        public struct ShapeModule { public float radius { get; set; } public float angle { get; set; } }
    }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public class ParticleSystemRenderer : Renderer { }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.Exponential;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Color ambientSkyColor { get; set; } = Color.gray;
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static Cubemap customReflection { get; set; }
        public static float reflectionIntensity { get; set; } = 1f;
    }
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static float shadowDistance { get; set; } = 150f;
        /// <summary>
        /// The quality level is always 0 here, and SetQualityLevel changes nothing.
        /// </summary>
        public static int GetQualityLevel() => 0;
        public static void SetQualityLevel(int index) { }
    }

    public class GUIStyle { }
    public class GUIContent { public GUIContent(string text) { } }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Audio
{
    // Stand-in for Unity's audio mixer: holds exposed parameter values.
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> mParams = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// This accepts any name and gives true; Unity gives false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { mParams[name] = value; return true; }
        public bool GetFloat(string name, out float value) => mParams.TryGetValue(name, out value);
        /// <summary>
        /// This always gives one new group named after the path; Unity gives only the groups in the
        /// mixer that match, which can be none.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath, audioMixer = this } };
    }
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    public class AudioMixerSnapshot : Object { public void TransitionTo(float timeToReach) { } }
}
