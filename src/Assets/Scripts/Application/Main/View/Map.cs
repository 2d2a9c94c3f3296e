/*
 * One map's scene and distant layers, loaded from the prefabs/map/map<mapId> bundle. mapId must be
 * set before Init. On load, the prefab is instantiated, its layer, item and border transforms are
 * looked up, the loader is freed and LOAD_COMPLETE is dispatched; only then can the other members
 * be used. UpdateLayerPosition shifts the distant layer by camera progress, and ClearMap destroys
 * the instance.
 */
using Game.Core;
using Game.Core.Loader;
using UnityEngine;

namespace Game.Main.View
{
    /// <summary>
    /// 地图：场景层与远景层
    /// </summary>
    public class Map : EventDispatcher
    {
        public int mapId;
        public Transform sceneLayer;
        public Transform distLayer;
        public Transform sceneLayerItem;
        public Transform distLayerItem;
        public float sceneLayerBorder;      //场景层横向范围为-border到border
        private ResourceLoader loader;

        public void Init()
        {
            loader = new ResourceLoader("prefabs/map/map" + mapId, "map" + mapId + ".prefab", false);
            loader.Bind(LoadEvent.LOAD_COMPLETE, OnLoadComplete);
            loader.Load();
        }

        private void OnLoadComplete(BaseEvent evt)
        {
            Transform mapTrans = Object.Instantiate((GameObject)loader.resource).transform;
            sceneLayer = mapTrans.Find("SceneLayer");
            distLayer = mapTrans.Find("DistLayer");
            sceneLayerItem = sceneLayer.Find("Items");
            distLayerItem = distLayer.Find("Items");
            sceneLayerBorder = sceneLayer.Find("Border").localPosition.x;
            loader.Destroy();
            Dispatch(LoadEvent.LOAD_COMPLETE);
        }

        //远景层随相机同向移动，看起来比场景层慢
        public void UpdateLayerPosition(float percent)
        {
            Vector3 pos = distLayer.localPosition;
            // Percent 0 gives -border/2, 0.5 gives 0 and 1 gives +border/2; with border 10 and
            // percent 0.8, the layer goes to x = 3.
            distLayer.localPosition = new Vector3((percent - 0.5f) * sceneLayerBorder, pos.y, pos.z);
        }

        public void ClearMap()
        {
            // Destroys the instantiated map root, the scene layer's parent, together with every
            // object under it.
            Object.Destroy(sceneLayer.parent.gameObject);
        }
    }
}
