/*
 * Holds the three root DepthSystems for the scene, the distant view and the storage box, and
 * forwards adds and sorts to the chosen one. Init must run before any add or sort, and after Clear
 * every call throws a NullReferenceException until Init runs again, because the roots are null.
 */
using Game.Const;

namespace Game.Manager
{
    /// <summary>
    /// 深度管理：场景层、远景层、收纳箱层
    /// </summary>
    public class DepthManager
    {
        private DepthSystem sceneLayer;
        private DepthSystem distLayer;
        private DepthSystem storageBoxLayer;

        public void Init(DepthSystem scene, DepthSystem dist, DepthSystem storageBox)
        {
            sceneLayer = scene;
            distLayer = dist;
            storageBoxLayer = storageBox;
        }

        /// <summary>
        /// Add first detaches the system from any former parent, so moving an item between layers
        /// needs no separate remove.
        /// </summary>
        public void AddToSceneLayer(DepthSystem system, DepthType type)
        {
            sceneLayer.Add(system, type);
        }

        public void AddToDistLayer(DepthSystem system, DepthType type)
        {
            distLayer.Add(system, type);
        }

        public void AddToStorageBoxLayer(DepthSystem system, DepthType type)
        {
            storageBoxLayer.Add(system, type);
        }

        //isSortChild：是否同时排序子物件
        public void SortSceneLayer(bool isSortChild)
        {
            sceneLayer.Sort(isSortChild);
        }

        public void SortDistLayer(bool isSortChild)
        {
            distLayer.Sort(isSortChild);
        }

        public void SortStorageBoxLayer(bool isSortChild)
        {
            storageBoxLayer.Sort(isSortChild);
        }

        public void Clear()
        {
            sceneLayer = null;
            distLayer = null;
            storageBoxLayer = null;
        }
    }
}
