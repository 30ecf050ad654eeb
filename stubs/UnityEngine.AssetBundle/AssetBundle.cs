// Stand-in for Unity's asset bundles (UnityEngine.AssetBundle): a bundle is a plain container
// opened from any existing file (or bytes); its contents can't be had, so LoadAsset answers the
// prefab of that name that the host registers in Resources (an aircraft), else a blank placeholder
// prefab named as asked (art). Loads complete at once.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> mPlaceholders = new Dictionary<string, Object>();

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
            Object o = Resources.Prefab(name);
            if (o == null && !mPlaceholders.TryGetValue(name, out o)) mPlaceholders[name] = o = EngineHost.NewPrefab(name);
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
