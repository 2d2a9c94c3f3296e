/*
 * Keeps every bundle handed to it, from cached ResourceLoader loads or the shared character
 * bundle, until ClearAssets unloads them all and empties the list.
 */
using Game.Core;
using Game.Core.Loader;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    /// <summary>
    /// 资源包管理：缓存资源包，加载角色共用资源
    /// </summary>
    public class AssetBundleManager : EventDispatcher
    {
        private const string CHARACTER_PATH = "prefabs/character";
        private List<AssetBundle> bundles = new List<AssetBundle>();

        public void AddAssetBundle(AssetBundle bundle)
        {
            bundles.Add(bundle);
        }

        //加载角色共用资源包，完成后派发LOAD_COMPLETE
        public void LoadCharacterResources()
        {
            // Nothing is returned; listeners bound to LOAD_COMPLETE on this manager learn of
            // completion, and by then the bundle is already in the list.
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + CHARACTER_PATH);
            request.completed += operation =>
            {
                AddAssetBundle(request.assetBundle);
                Dispatch(LoadEvent.LOAD_COMPLETE);
            };
        }

        //卸载缓存的资源包，unloadAllLoadedObjects为false时已加载的资源保留
        public void ClearAssets(bool unloadAllLoadedObjects)
        {
            for (int i = 0; i < bundles.Count; i++)
            {
                bundles[i].Unload(unloadAllLoadedObjects);
            }
            // Clearing after unloading keeps a second call from unloading the same bundles again.
            bundles.Clear();
        }
    }
}
