// Stand-in for the Unity engine: asset bundles (folders of placeholder prefabs), Resources, audio and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        // Fires in a later frame, never inside the call that started the operation.
        public event Action<AsyncOperation> completed;

        internal static void CompletePending()
        {
            AsyncOperation[] operations = pending.ToArray();
            pending.Clear();
            foreach (AsyncOperation operation in operations)
            {
                Host.Run(() => operation.completed?.Invoke(operation));
            }
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // A bundle is a folder; an asset "x.prefab" in it is a JSON tree of nodes:
    // name, x, y, optional z, layer, active, box [w, h] (a BoxCollider2D) and children.
    public sealed class AssetBundle : Object
    {
        private string folder;
        private readonly List<GameObject> assets = new List<GameObject>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            if (Directory.Exists(path))
            {
                request.assetBundle = new AssetBundle { folder = path, name = Path.GetFileName(path) };
            }
            AsyncOperation.pending.Add(request);
            return request;
        }

        public Object LoadAsset(string name)
        {
            GameObject asset = Build(JObject.Parse(File.ReadAllText(Path.Combine(folder, name))), null);
            assets.Add(asset);
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                assets.ForEach(asset => asset.DestroyTree());
            }
            isDestroyed = true;
        }

        private static GameObject Build(JObject node, Transform parent)
        {
            GameObject go = new GameObject((string)node["name"], true) { layer = (int?)node["layer"] ?? 0 };
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = new Vector3((float?)node["x"] ?? 0, (float?)node["y"] ?? 0, (float?)node["z"] ?? 0);
            go.SetActive((bool?)node["active"] ?? true);
            if (node["box"] is JArray box)
            {
                go.AddComponent<BoxCollider2D>().size = new Vector2((float)box[0], (float)box[1]);
            }
            if (node["children"] is JArray children)
            {
                foreach (JObject child in children)
                {
                    Build(child, go.transform);
                }
            }
            return go;
        }
    }

    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // A blank clip: no sound, no length.
    public sealed class AudioClip : Object
    {
    }

    // Stand-in for the sound device: a source plays nothing, so it is done at once.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public static class Resources
    {
        // Finds Resources/path with any file ending.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            }
            return new AudioClip { name = Path.GetFileName(path) } as T;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
