/*
 * Callers bind LOAD_COMPLETE before calling Load and read resource only afterwards, since both the
 * bundle and the asset are set inside the completion callback, not in Load itself.
 */
using BasicScript;
using Game.Manager;
using UnityEngine;

namespace Game.Core.Loader
{
    /// <summary>
    /// 资源加载器：异步加载StreamingAssets下的资源包，完成后派发LOAD_COMPLETE
    /// </summary>
    public class ResourceLoader : EventDispatcher
    {
        public string path;
        public Object resource;
        private string assetName;
        private bool isCache;     //是否把资源包交给AssetBundleManager缓存
        private AssetBundle bundle;

        public ResourceLoader(string path, string assetName, bool isCache)
        {
            this.path = path;
            this.assetName = assetName;
            this.isCache = isCache;
        }

        public void Load()
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + path);
            request.completed += operation =>
            {
                bundle = request.assetBundle;
                resource = bundle.LoadAsset(assetName);
                if (isCache)
                {
                    Singleton<AssetBundleManager>.Instance.AddAssetBundle(bundle);
                }
                Dispatch(LoadEvent.LOAD_COMPLETE);
            };
        }

        public void Destroy()
        {
            resource = null;
            // A cached bundle belongs to AssetBundleManager, which unloads it in ClearAssets;
            // unloading with false keeps already loaded asset objects alive.
            if (bundle != null && !isCache)
            {
                bundle.Unload(false);
            }
            bundle = null;
        }
    }
}
