// Stand-in for UnityEngine.SceneManagement: scenes can't be had, so a scene is a builder that the
// host registers by name; loading runs it. An unknown name loads an empty scene and logs it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal sealed class Data
        {
            public string name;
            public bool isLoaded;
            public int buildIndex;
        }

        internal readonly Data mData;
        internal Scene(Data data) { mData = data; }
        public string name => mData?.name;
        public bool isLoaded => mData != null && mData.isLoaded;
        public int buildIndex => mData?.buildIndex ?? -1;
        public bool IsValid() => mData != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            Data d = mData;
            return EngineHost.LiveObjects(true).Where(g => g.transform.parent == null && g.mScene == d).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.mData == b.mData;
        public static bool operator !=(Scene a, Scene b) => a.mData != b.mData;
        public override bool Equals(object o) => o is Scene s && s.mData == mData;
        public override int GetHashCode() => mData?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> gBuilders = new Dictionary<string, Action>();
        static readonly List<Scene.Data> gLoaded = new List<Scene.Data>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> gPending = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        static Scene.Data gActive;
        internal static Scene.Data BuildingData;
        internal static readonly Scene.Data DontDestroyScene = new Scene.Data { name = "DontDestroyOnLoad", isLoaded = true, buildIndex = -1 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>Registers the builder that lays out a scene's objects (the host's stand-in for a scene file).</summary>
        public static void Register(string name, Action build) => gBuilders[name] = build;
        public static bool IsRegistered(string name) => gBuilders.ContainsKey(name);

        internal static Scene.Data ActiveData
        {
            get
            {
                if (gActive == null) { gActive = new Scene.Data { name = "Untitled", isLoaded = true }; gLoaded.Add(gActive); }
                return gActive;
            }
        }

        internal static void Reset()
        {
            gLoaded.Clear(); gPending.Clear(); gActive = null; BuildingData = null;
        }

        public static int sceneCount => gLoaded.Count;
        public static Scene GetActiveScene() => new Scene(ActiveData);
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; gActive = scene.mData; return true; }
        public static Scene GetSceneAt(int index) => new Scene(gLoaded[index]);
        public static Scene GetSceneByName(string name) => new Scene(gLoaded.FirstOrDefault(d => d.name == name));

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        /// <summary>
        /// Unlike Unity, which loads the scene on the next frame, this queues the load just as
        /// LoadSceneAsync does. ProcessLoads then builds it two frames later: a request on frame 10
        /// reaches progress 0.9 on frame 11 and is built on frame 12.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => gPending.Add((name, mode, new AsyncOperation(), Time.frameCount));
        /// <summary>
        /// Unity's LoadScene(int) loads the scene at that build-settings index. This stub instead
        /// loads the builder registered under the number's text, so 2 loads the scene named "2", or
        /// an empty scene if no builder has that name.
        /// </summary>
        public static void LoadScene(int buildIndex) => LoadScene(buildIndex.ToString());

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Debug.Log("Loading scene " + name + " (" + mode + ")");
            gPending.Add((name, mode, op, Time.frameCount));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.mData == null || !gLoaded.Contains(scene.mData)) { Debug.LogError("Scene to unload is invalid"); return null; }
            // The scene's objects are destroyed, sceneUnloaded fires and the operation completes
            // before this returns, whereas Unity unloads over later frames.
            Unload(scene.mData);
            op.Complete();
            return op;
        }

        static void Unload(Scene.Data data)
        {
            foreach (GameObject root in new Scene(data).GetRootGameObjects()) EngineHost.DestroyNow(root);
            data.isLoaded = false;
            gLoaded.Remove(data);
            if (gActive == data) gActive = gLoaded.FirstOrDefault(d => d != DontDestroyScene);
            sceneUnloaded?.Invoke(new Scene(data));
        }

        /// <summary>Runs the loads asked for on earlier frames: the first frame after the request
        /// reports progress 0.9, the next one builds the scene (as Unity's activation step).</summary>
        internal static void ProcessLoads()
        {
            foreach (var p in gPending.ToArray())
            {
                if (p.frame >= Time.frameCount) continue;
                if (p.op.progress < 0.9f) { p.op.progress = 0.9f; if (Time.frameCount - p.frame < 2) continue; }
                if (!p.op.allowSceneActivation) continue;
                gPending.Remove(p);
                Build(p.name, p.mode);
                p.op.Complete();
            }
        }

        static void Build(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (Scene.Data d in gLoaded.ToArray()) if (d != DontDestroyScene) Unload(d);
            // The build index counts the scenes still loaded at this point rather than the scene's
            // place in the build settings as in Unity, so two scenes loaded additively one after
            // another get consecutive numbers.
            var data = new Scene.Data { name = name, isLoaded = true, buildIndex = gLoaded.Count };
            gLoaded.Add(data);
            if (mode == LoadSceneMode.Single || gActive == null) gActive = data;
            if (!gBuilders.TryGetValue(name, out Action build)) Debug.Log("Scene '" + name + "' has no layout here; loaded empty.");
            Scene.Data previous = BuildingData;
            BuildingData = data;
            try
            {
                using (EngineHost.Building())
                {
                    try { build?.Invoke(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            finally { BuildingData = previous; }
            Debug.Log("Scene " + name + " loaded");
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        /// <summary>Runs a scene's builder now, as the player's first scene (the host's start).</summary>
        public static void LoadFirstScene(string name)
        {
            Build(name, LoadSceneMode.Single);
        }
    }
}
