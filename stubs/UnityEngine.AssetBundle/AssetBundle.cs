// Stand-in for Unity's asset bundles (UnityEngine.AssetBundle): a bundle is a plain container
// opened from any existing file (or bytes); its contents can't be had, so LoadAsset answers an
// object registered for that bundle (AssetBundle.Register, by the host or a test) or else a blank
// placeholder prefab named as asked. Loads complete at once.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<(string bundle, string asset), Object> gRegistered = new Dictionary<(string, string), Object>();
        readonly Dictionary<string, Object> mPlaceholders = new Dictionary<string, Object>();

        static AssetBundle() { EngineHost.ResetHook += () => gRegistered.Clear(); }

        /// <summary>Registers an object as asset assetName of the bundle file named bundleName.</summary>
        public static void Register(string bundleName, string assetName, Object asset) => gRegistered[(bundleName, assetName)] = asset;

        AssetBundle(string name) { this.name = name; }

        public bool isStreamedSceneAssetBundle => false;

        /// <summary>Opens the file as a bundle; null (and an error logged) when there is no such file.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle(Path.GetFileName(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var req = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            req.Complete();
            return req;
        }

        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : new AssetBundle("");

        public Object LoadAsset(string name)
        {
            if (gRegistered.TryGetValue((this.name, name), out Object o)) return o;
            if (!mPlaceholders.TryGetValue(name, out o)) mPlaceholders[name] = o = EngineHost.NewPrefab(name);
            return o;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            var req = new AssetBundleRequest { asset = LoadAsset(name) };
            req.Complete();
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects) => mDestroyed = true;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
