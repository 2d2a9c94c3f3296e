/*
 * Builds and runs one playable map as a singleton. InitMap starts a chain of load callbacks (map,
 * character resources, archive, storage box, optional vehicle templates) that registers one loader
 * per model and counts finished loads in needLoadResNum. It then loads effect prefabs into pools
 * and instantiates every archived item. Items sit in one list searched by archive index, and
 * parenting, depth and child attachment all depend on each item's layer and mapId. Once
 * isGameStart is set, Update sends mouse or finger input to storage-box buttons, items or camera
 * dragging, and LateUpdate animates the box and the camera. SetController must run before loading
 * ends, because completion calls the controller.
 */
using BasicScript;
using Game.Component;
using Game.Const;
using Game.Core;
using Game.Core.Loader;
using Game.Main.Controller;
using Game.Main.Event;
using Game.Main.Model;
using Game.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.View
{
    /// <summary>
    /// 场景
    /// </summary>
    public class Scene : Singleton<Scene>
    {
        /*****场景数据******/
        private Map map;
        /// <summary>
        /// Created once, the first time character resources finish loading, and reused for later
        /// maps until ClearScene sets it to null. Its itemTrans is the parent of every layer-9
        /// item, and its storageBox transform feeds the third depth system.
        /// </summary>
        private StorageBox storageBox;
        /// <summary>
        /// Shared SceneModel that holds the archive lists read by the loading chain:
        /// itemArchiveData, storageboxData, elevatorData, estateCarData and cableCarData. LoadModel
        /// moves entries from storageboxData into itemArchiveData, so the lists change during
        /// loading, not just at save time.
        /// </summary>
        private SceneModel model;
        private MapData mapData;
        /// <summary>
        /// Every BaseItem created by InitItem, in insertion order. GetItem, GetItemById and the
        /// script-type lookups scan it from the start and return the first match, so lookups cost
        /// time linear in the number of items.
        /// </summary>
        private List<BaseItem> items = new List<BaseItem>();
        /// <summary>
        /// Filled by InitItem when it builds an item of the Sun or Star script type. If the map
        /// holds several of one type, the last one built is kept. InitItems reads sun to choose the
        /// starting light, and the lighting methods use star to show or hide stars.
        /// </summary>
        private SunItem sun;
        private StarItem star;
        /// <summary>
        /// Ids of item data that AddModelLoader has already walked. It stops the recursion through
        /// createIds, changeIds, packIds, compose results and ItemCreatorC parameters from
        /// revisiting an id. OnModelLoadComplete clears it once every model has loaded.
        /// </summary>
        private List<string> needLoadItemIds = new List<string>();
        /// <summary>
        /// Effect prefab paths gathered while models are indexed, without duplicates, through
        /// AddPreLoadResource. LoadResources adds four fixed effects and then loads the whole list
        /// into pools after the models are done.
        /// </summary>
        private List<string> preLoadRess = new List<string>();
        /// <summary>
        /// Keyed by model name, not item id, so items that share a model share one loader. InitItem
        /// instantiates from these loaders, and CreateItem and InitItem refuse any model missing
        /// here. The loaders stay alive while the map is in use, and InitData destroys them.
        /// </summary>
        private Dictionary<string, ResourceLoader> modelLoaderDic = new Dictionary<string, ResourceLoader>();
        /// <summary>
        /// Counter used for two phases. StartLoadResources raises it once per model loader and
        /// OnModelLoadComplete lowers it. LoadResources then sets it to the number of effect paths,
        /// and OnResLoadComplete lowers it. For example, 3 model loaders need 3 completions before
        /// effects start, and then 6 effect paths need 6 completions before items are created.
        /// </summary>
        private int needLoadResNum;

        /// <summary>
        /// Controller set through SetController. The scene calls OnSceneInitComplete,
        /// SetLockMaskActive and OCPurchaseView on it, so it has to be set before loading finishes.
        /// </summary>
        private SceneController clr;

        /***************/

        /*****管理器***/
        private AudioManager audioManager;
        private CameraManager cameraManager;
        private UIManager uiManager;
        private DepthManager depthManager;
        /// <summary>
        /// Used to load character resources at the start of the chain and to clear loaded assets
        /// once the scene is built.
        /// </summary>
        private AssetBundleManager assetManager;
        /**************/

        /*******控制数据****/
        private bool canTouch = false;   //是否可以生成点击事件
        private bool canPlay = false;   //是否可以玩耍
        private bool isLock = false;  //是否上锁
        /// <summary>
        /// Gates Update, LateUpdate and SaveMapArchive. OnResLoadComplete sets it to true at the
        /// very end of loading, and InitData and StopGame set it to false.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// Set by LoadModel from the item script types found in itemArchiveData. They decide which
        /// storage-box entries move into the scene, which vehicle child lists are loaded and
        /// instantiated, and they are passed on to CheckRedundantData when items are removed.
        /// </summary>
        public bool isElevatorExist = false;
        public bool isEstateCarExist = false;
        public bool isCableCarExist = false;
        /*********************/

        public Scene()
        {
            // Singleton<Scene> runs this constructor once, so the manager references and the
            // screen-edge thresholds are cached for the whole session.
            model = Singleton<SceneModel>.Instance;
            audioManager = Singleton<AudioManager>.Instance;
            cameraManager = Singleton<CameraManager>.Instance;
            uiManager = Singleton<UIManager>.Instance;
            depthManager = Singleton<DepthManager>.Instance;
            assetManager = Singleton<AssetBundleManager>.Instance;
            light = Singleton<LightManager>.Instance;

            // Pixel thresholds for edge scrolling while an item is dragged: 20% and 80% of the
            // screen width when the constructor runs. A 1920-pixel-wide screen gives 384 and 1536.
            // They are not recomputed if the screen size changes later.
            cameraMoveMinArea = Screen.width * 0.2f;
            cameraMoveMaxArea = Screen.width * 0.8f;
        }

        /// <summary>
        /// Stores the controller used for scene-init, lock-mask and purchase-view callbacks.
        /// </summary>
        public void SetController(SceneController controller)
        {
            clr = controller;
        }

        /// <summary>
        /// 初始化地图
        /// </summary>
        /// <param name="data"></param>
        public void InitMap(MapData data)
        {
            // The map object is reused across InitMap calls. Only ClearScene sets it to null,
            // which forces a new Map here.
            if (map == null)
            {
                map = new Map();
            }
            // Resets flags, touch ownership, loaders and lists left from the previous map before
            // the new map data is stored.
            InitData();

            mapData = data;
            map.mapId = mapData.id;
            // Binding here starts the asynchronous chain. MapLoadComplete removes the binding
            // later, so a repeated InitMap does not leave a second handler attached.
            map.Bind(LoadEvent.LOAD_COMPLETE, OnMapLoadComplete);
            map.Init();
        }

        /// <summary>
        /// Returns every per-map field to its starting state: control flags, light sums, touch
        /// ownership ids, camera and box move modes, loaders, depth data, model data and item
        /// lists. InitMap calls it before loading, and ClearScene calls it after destroying the
        /// scene.
        /// </summary>
        private void InitData()
        {
            canTouch = false;
            isGameStart = false;
            canPlay = false;
            isLock = false;
            isSBOpen = false;
            sunPercent = 0;
            lampLight = 0;
            needLoadResNum = 0;
            clrCameraTouchId = -1;
            clrStorageBoxTouchId = -1;
            cameraMoveType = CameraMoveType.Static;
            sbCameraMoveType = StorageBoxCameraMoveType.Static;

            // Each model loader is destroyed before the dictionary is emptied, because clearing
            // the dictionary alone would only drop the references.
            foreach (var data in modelLoaderDic)
            {
                data.Value.Destroy();
            }

            // DepthManager is emptied here and initialised again with new depth systems in
            // MapLoadComplete.
            depthManager.Clear();
            needLoadItemIds.Clear();
            modelLoaderDic.Clear();
            model.InitData();
            preLoadRess.Clear();
            items.Clear();
            openLamps.Clear();
        }

        /// <summary>
        /// 场景初始化
        /// </summary>
        /// <param name="evt"></param>
        private void OnMapLoadComplete(BaseEvent evt)
        {
            //先加载角色资源
            assetManager.Bind(LoadEvent.LOAD_COMPLETE, OnCharacterResLoadComplete);
            // Character resources load before the archive is read. The completion handler removes
            // its own binding, so later LOAD_COMPLETE events from the asset manager do not run it
            // again.
            assetManager.LoadCharacterResources();
        }

        private void OnCharacterResLoadComplete(BaseEvent evt)
        {
            // Removes the binding first, so this handler runs once per InitMap even though the
            // asset manager is shared.
            assetManager.UnBind(LoadEvent.LOAD_COMPLETE, OnCharacterResLoadComplete);

            // The archive for this map id is loaded into the model here, before LoadModel reads
            // itemArchiveData and storageboxData.
            model.LoadArchiveData(map.mapId);

            // The storage box loads asynchronously only the first time. On later maps it already
            // exists, so the chain goes straight to MapLoadComplete.
            if (storageBox == null)
            {
                storageBox = new StorageBox();
                storageBox.Bind(LoadEvent.LOAD_COMPLETE, OnStorageBoxLoadComplete);
                storageBox.Init();
            }
            else
            {
                MapLoadComplete();
            }
        }

        private void OnStorageBoxLoadComplete(BaseEvent evt)
        {
            // Removes its own binding so that a later Init of the box would not call
            // MapLoadComplete twice.
            storageBox.UnBind(LoadEvent.LOAD_COMPLETE, OnStorageBoxLoadComplete);
            MapLoadComplete();
        }

        /// <summary>
        /// Final setup once the map and the storage box exist: camera border and position, then the
        /// three depth systems (scene layer, distant layer, storage box). Depth must be set up
        /// before LoadModel, because SetItemParent adds each new item's depth system to these
        /// layers.
        /// </summary>
        private void MapLoadComplete()
        {
            cameraManager.SetBorder(map.sceneLayerBorder);
            cameraManager.ResetPosition();

            depthManager.Init(new DepthSystem(map.sceneLayer), new DepthSystem(map.distLayer), new DepthSystem(storageBox.storageBox));

            // The map binding is removed here, after the box is ready, rather than in
            // OnMapLoadComplete.
            map.UnBind(LoadEvent.LOAD_COMPLETE, OnMapLoadComplete);

            // Passes the camera's world width to the storage box.
            storageBox.SetScreenWidth(cameraManager.wSize);

            LoadModel();
        }

        /// <summary>
        /// Turns saved data or prefab placement into ItemArchiveData entries and registers a model
        /// loader for each. It then decides which storage-box entries belong in the current scene
        /// and continues through the vehicle steps to StartLoadResources.
        /// </summary>
        private void LoadModel()
        {
            //为加载物件模型建立索引
            if (model.itemArchiveData.Count != 0)       //存在存档
            {
                // When an archive exists, the prefab's placed children are destroyed at once with
                // DestroyImmediate, so only archived items appear. Without an archive,
                // AddItemModelLoader turns those children into archive entries instead.
                ClearItem(map.sceneLayerItem);
                ClearItem(map.distLayerItem);

                for (int i = 0; i < model.itemArchiveData.Count; i++)
                {
                    var data = model.itemArchiveData[i];
                    AddModelLoader(data.itemData, data);
                }
            }
            else  //不存在则初始化物件
            {
                // Layer 0 is the scene layer and layer 1 the distant layer, as listed above
                // AddItemModelLoader.
                AddItemModelLoader(map.sceneLayerItem, 0);
                AddItemModelLoader(map.distLayerItem, 1);
            }

            if (model.isSBArchiveExist)
            {
                // Same choice for the storage box: saved box contents replace the prefab's
                // starting nodes, which are removed immediately.
                ClearItem(storageBox.itemTrans);

                for (int i = 0; i < model.storageboxData.Count; i++)
                {
                    var data = model.storageboxData[i];
                    AddModelLoader(data.itemData, data);
                }
            }
            else
            {
                // Starting box nodes use layer 9, which has its own name format parsed in
                // AddItemModelLoader.
                AddItemModelLoader(storageBox.itemTrans, 9);
            }

            // The flags are computed again on every load and scan only itemArchiveData, so a
            // vehicle sitting in the storage box does not count. Because of the else-if chain, one
            // entry can set at most one flag.
            isElevatorExist = false;
            isEstateCarExist = false;
            isCableCarExist = false;
            for (int i = 0; i < model.itemArchiveData.Count; i++)
            {
                if (!isElevatorExist && model.itemArchiveData[i].itemData.scriptType == (int)ItemType.Elevator)
                {
                    //电梯妖怪
                    isElevatorExist = true;
                }
                else if (!isEstateCarExist && model.itemArchiveData[i].itemData.scriptType == (int)ItemType.EstateCar)
                {
                    //游览车妖怪
                    isEstateCarExist = true;
                }
                else if (!isCableCarExist && model.itemArchiveData[i].itemData.scriptType == (int)ItemType.CableCar)
                {
                    //索道妖怪
                    isCableCarExist = true;
                }
            }

            // Walks backwards because matching entries are removed while iterating. An entry moves
            // to the scene list with layer 0 if it belongs to this map, or if its mapId is 101,
            // 102 or 103 and the matching vehicle flag is set. For example, mapId 102 with an
            // estate car present moves. Every other entry is forced to layer 9. Loaders for all of
            // them were already registered above, so this step only changes where each item is
            // created.
            for (int i = model.storageboxData.Count - 1; i >= 0; i--)
            {
                var data = model.storageboxData[i];
                if (data.mapId == mapData.id || (isElevatorExist && data.mapId == 101) || (isEstateCarExist && data.mapId == 102) || (isCableCarExist && data.mapId == 103))
                {
                    data.layer = 0;
                    model.storageboxData.RemoveAt(i);
                    model.itemArchiveData.Add(data);
                }
                else
                {
                    data.layer = 9;
                }
            }

            // Elevator child entries load only when an elevator item is in the scene.
            if (isElevatorExist)
            {
                for (int i = 0; i < model.elevatorData.Count; i++)
                {
                    var data = model.elevatorData[i];
                    AddModelLoader(data.itemData, data);
                }
            }

            // Continues the chain: estate car, then cable car, then StartLoadResources. Each step
            // may pause for an asynchronous prefab load.
            AddEstateCarModelLoader();
        }

        /// <summary>
        /// Uses saved estate-car child data if there is any. Otherwise it loads the estate-car
        /// template prefab, turns its children into layer-10 data in the callback, and continues
        /// from there. The return stops the chain from also continuing on this path.
        /// </summary>
        private void AddEstateCarModelLoader()
        {
            if (isEstateCarExist)
            {
                if (model.estateCarData.Count > 0)
                {
                    for (int i = 0; i < model.estateCarData.Count; i++)
                    {
                        var data = model.estateCarData[i];
                        AddModelLoader(data.itemData, data);
                    }
                }
                else
                {
                    var loader = new ResourceLoader("prefabs/map/estatecar", "estatecar.prefab", false);
                    loader.Bind(LoadEvent.LOAD_COMPLETE, OnEstateCarLoadComplete);
                    loader.Load();
                    return;
                }
            }

            AddCableCarModelLoader();
        }

        private void OnEstateCarLoadComplete(BaseEvent evt)
        {
            // Instantiates the template, lets AddItemModelLoader turn its children into archive
            // data (destroying them), then destroys the copy and the loader. The prefab only
            // supplies positions and ids, so none of it stays in the scene.
            ResourceLoader loader = evt.sender as ResourceLoader;
            Transform estateCarItemTrans = GameObject.Instantiate((GameObject)loader.resource).transform;
            AddItemModelLoader(estateCarItemTrans, 10);
            Object.Destroy(estateCarItemTrans.gameObject);
            loader.Destroy();

            AddCableCarModelLoader();
        }

        /// <summary>
        /// Same pattern as the estate car, for the cable car: saved cable-car data, or else the
        /// template prefab parsed as layer 11.
        /// </summary>
        private void AddCableCarModelLoader()
        {
            if (isCableCarExist)
            {
                if (model.cableCarData.Count > 0)
                {
                    for (int i = 0; i < model.cableCarData.Count; i++)
                    {
                        var data = model.cableCarData[i];
                        AddModelLoader(data.itemData, data);
                    }
                }
                else
                {
                    var loader = new ResourceLoader("prefabs/map/cablecar", "cablecar.prefab", false);
                    loader.Bind(LoadEvent.LOAD_COMPLETE, OnCableCarLoadComplete);
                    loader.Load();
                    return;
                }
            }

            StartLoadResources();
        }

        private void OnCableCarLoadComplete(BaseEvent evt)
        {
            // The cable-car template is parsed, destroyed and released, and then model loading
            // starts.
            ResourceLoader loader = evt.sender as ResourceLoader;
            Transform cableCarItemTrans = GameObject.Instantiate((GameObject)loader.resource).transform;
            AddItemModelLoader(cableCarItemTrans, 11);
            Object.Destroy(cableCarItemTrans.gameObject);
            loader.Destroy();

            StartLoadResources();
        }

        /// <summary>
        /// Starts every registered model loader and counts it. OnModelLoadComplete lowers the
        /// count, and when it reaches zero the effect phase begins.
        /// </summary>
        private void StartLoadResources()
        {
            foreach (var data in modelLoaderDic)
            {
                data.Value.Load();
                needLoadResNum++;
            }
        }

        //层级：0=场景层，1=远景层，9=魔板层，10=游览车节点层，11=索道节点层（不考虑魔板层的索引）
        private void AddItemModelLoader(Transform trans, int layer)
        {
            // Converts each child of trans into archive data and registers its loaders. It walks
            // backwards because each child is destroyed at the end of its pass. Layer 9 names read
            // "id,mapId,x,y". Layers 10 and 11 are vehicle children named by item id, with local
            // offsets saved and mapId 102 or 103. Any other layer is placed on the current map.
            int itemNum = trans.childCount;
            for (int i = itemNum - 1; i >= 0; i--)
            {
                var childTrans = trans.GetChild(i);

                ItemData childItemData = null;
                ItemArchiveData childItemArchiveData = null;
                int childMapId = 0;
                if (layer == 9)
                {
                    //道具初始节点特殊处理
                    string[] strs = childTrans.name.Split(',');
                    // The first field is the item id. If it is unknown, the node is logged and
                    // destroyed without data.
                    childItemData = model.GetItemData(strs[0]);
                    if (childItemData != null)
                    {
                        // Fields 1 to 3 are parsed with int.Parse and float.Parse, which throw on
                        // a malformed name, so every layer-9 node name must have all four fields.
                        childMapId = int.Parse(strs[1]);
                        childItemArchiveData = BaseItem.CreateBasicData(childItemData, layer, float.Parse(strs[2]), float.Parse(strs[3]), true);
                        model.storageboxData.Add(childItemArchiveData);
                        // The index comes from the id with "character" removed. For example
                        // "character12" gives 12, so these items get fixed indices instead of
                        // generated ones.
                        childItemArchiveData.index = uint.Parse(childItemData.id.Replace("character", string.Empty));
                        childItemArchiveData.mapId = childMapId;
                    }
                }
                else if (layer == 10)
                {
                    childItemData = model.GetItemData(childTrans.name);
                    if (childItemData != null)
                    {
                        // childMapId is the current map and is passed on to the grandchildren,
                        // while the entry itself is tagged 102. World position is stored as x and
                        // y, and local position is kept so the item can be put back on the car.
                        childMapId = mapData.id;
                        childItemArchiveData = BaseItem.CreateBasicData(childItemData, 0, childTrans.position.x, childTrans.position.y, true);
                        // Generates a new index so the entry can be found by GetItem and
                        // referenced by child nodes.
                        childItemArchiveData.index = model.GenerateItemIndex();
                        childItemArchiveData.localX = childTrans.localPosition.x;
                        childItemArchiveData.localY = childTrans.localPosition.y;
                        childItemArchiveData.mapId = 102;
                        model.estateCarData.Add(childItemArchiveData);
                    }
                }
                else if (layer == 11)
                {
                    childItemData = model.GetItemData(childTrans.name);
                    if (childItemData != null)
                    {
                        // Same as the estate car case, but tagged 103 and stored in cableCarData.
                        childMapId = mapData.id;
                        childItemArchiveData = BaseItem.CreateBasicData(childItemData, 0, childTrans.position.x, childTrans.position.y, true);
                        childItemArchiveData.index = model.GenerateItemIndex();
                        childItemArchiveData.localX = childTrans.localPosition.x;
                        childItemArchiveData.localY = childTrans.localPosition.y;
                        childItemArchiveData.mapId = 103;
                        model.cableCarData.Add(childItemArchiveData);
                    }
                }
                else
                {
                    childItemData = model.GetItemData(childTrans.name);
                    if (childItemData != null)
                    {
                        childMapId = mapData.id;
                        // Scene and distant items take their layer from the argument and the
                        // current map id.
                        childItemArchiveData = BaseItem.CreateBasicData(childItemData, layer, childTrans.position.x, childTrans.position.y, true);
                        childItemArchiveData.index = model.GenerateItemIndex();
                        childItemArchiveData.mapId = childMapId;
                        model.itemArchiveData.Add(childItemArchiveData);
                    }
                }

                // An unknown id is logged, and the node is still destroyed below, so it disappears
                // from the scene.
                if (childItemData == null)
                {
                    Debug.LogError("ID为" + childTrans.name + "的物件不存在");
                }
                else
                {
                    AddModelLoader(childItemData, childItemArchiveData);
                    // Nested nodes under this child become attached items of the entry just
                    // created.
                    AddChildItemModelLoader(childItemArchiveData, childTrans, layer, childMapId);
                }

                // Object.Destroy takes effect later, at the end of the frame, so childCount and
                // the indices used by this loop stay valid.
                Object.Destroy(childTrans.gameObject);
            }
        }

        /// <summary>
        /// Parses nested nodes named "id,slot,attachType". The slot is front, ahead, behind or
        /// back, and each becomes a ChildNodeData on the parent's matching list with the child's
        /// index and attach type. A leading "C" marks an original item. For example
        /// "Ccharacter5,front,1" links index 5 to the parent's front list with attach type 1.
        /// </summary>
        private void AddChildItemModelLoader(ItemArchiveData parentItem, Transform parentTrans, int layer, int mapId)
        {
            int itemNum = parentTrans.childCount;
            for (int i = 0; i < itemNum; i++)
            {
                var childTrans = parentTrans.GetChild(i);

                string[] strs = childTrans.name.Split(',');
                bool isOrginalData = false;
                ItemData childItemData = null;
                // The "C" prefix is removed before the id lookup, and isOrginalData then controls
                // indexing, list insertion and recursion below.
                if (strs[0].StartsWith("C"))
                {
                    isOrginalData = true;
                    childItemData = model.GetItemData(strs[0].Substring(1));
                }
                else
                {
                    childItemData = model.GetItemData(strs[0]);
                }

                // Exactly three fields and a known id are required. Anything else is logged and
                // skipped, and the node is not destroyed here.
                if (strs.Length == 3 && childItemData != null)
                {
                    //获取物件绑定的数据
                    ItemArchiveData childItemArchiveData = null;
                    // Estate-car children: an original item reuses its archive entry found by id.
                    // If no entry is found, a new one is made on layer 0 with mapId 102 and local
                    // offsets. An existing entry with mapId 0 is moved onto the car. An existing
                    // entry with any other mapId is left as it is.
                    if (layer == 10)
                    {
                        if (isOrginalData)
                        {
                            childItemArchiveData = model.GetItemArchiveData(childItemData.id);

                        }
                        if (childItemArchiveData == null)
                        {
                            childItemArchiveData = BaseItem.CreateBasicData(childItemData, 0, childTrans.position.x, childTrans.position.y, true);
                            childItemArchiveData.localX = childTrans.localPosition.x;
                            childItemArchiveData.localY = childTrans.localPosition.y;
                            childItemArchiveData.mapId = 102;
                            childItemArchiveData.layer = 0;
                        }
                        else if (childItemArchiveData.mapId == 0)
                        {
                            childItemArchiveData.localX = childTrans.localPosition.x;
                            childItemArchiveData.localY = childTrans.localPosition.y;
                            childItemArchiveData.mapId = 102;
                            childItemArchiveData.layer = 0;
                        }
                    }
                    else if (layer == 11)
                    {
                        // Same rule as the estate car, with mapId 103 for the cable car.
                        if (isOrginalData)
                        {
                            childItemArchiveData = model.GetItemArchiveData(childItemData.id);

                        }
                        if (childItemArchiveData == null)
                        {
                            childItemArchiveData = BaseItem.CreateBasicData(childItemData, 0, childTrans.position.x, childTrans.position.y, true);
                            childItemArchiveData.localX = childTrans.localPosition.x;
                            childItemArchiveData.localY = childTrans.localPosition.y;
                            childItemArchiveData.mapId = 103;
                            childItemArchiveData.layer = 0;
                        }
                        else if (childItemArchiveData.mapId == 0)
                        {
                            childItemArchiveData.localX = childTrans.localPosition.x;
                            childItemArchiveData.localY = childTrans.localPosition.y;
                            childItemArchiveData.mapId = 103;
                            childItemArchiveData.layer = 0;
                        }
                    }
                    else
                    {
                        // Other layers create a new entry using the parent's layer and mapId, for
                        // original items too.
                        childItemArchiveData = BaseItem.CreateBasicData(childItemData, layer, childTrans.position.x, childTrans.position.y, true);
                        childItemArchiveData.mapId = mapId;
                    }

                    // Original items take their index from the id with "character" removed and are
                    // not added to any list. New entries get a generated index and go into the
                    // list that matches their layer.
                    if (isOrginalData)
                    {
                        childItemArchiveData.index = uint.Parse(childItemData.id.Replace("character", string.Empty));
                    }
                    else
                    {
                        childItemArchiveData.index = model.GenerateItemIndex();
                        if (layer == 9)
                        {
                            model.storageboxData.Add(childItemArchiveData);
                        }
                        else if (layer == 10)
                        {
                            model.estateCarData.Add(childItemArchiveData);
                        }
                        else if (layer == 11)
                        {
                            model.cableCarData.Add(childItemArchiveData);
                        }
                        else
                        {
                            model.itemArchiveData.Add(childItemArchiveData);
                        }
                    }

                    if (strs[1].Equals("front"))
                    {
                        if (parentItem.frontNodes == null)
                        {
                            parentItem.frontNodes = new List<ChildNodeData>();
                        }
                        // The third field is parsed with int.Parse and later cast to
                        // BaseItem.AttachType in AttachChildNode. A non-numeric value throws here.
                        parentItem.frontNodes.Add(new ChildNodeData(childItemArchiveData.index, int.Parse(strs[2])));
                    }
                    else if (strs[1].Equals("ahead"))
                    {
                        if (parentItem.aheadNodes == null)
                        {
                            parentItem.aheadNodes = new List<ChildNodeData>();
                        }
                        parentItem.aheadNodes.Add(new ChildNodeData(childItemArchiveData.index, int.Parse(strs[2])));
                    }
                    else if (strs[1].Equals("behind"))
                    {
                        if (parentItem.behindNodes == null)
                        {
                            parentItem.behindNodes = new List<ChildNodeData>();
                        }
                        parentItem.behindNodes.Add(new ChildNodeData(childItemArchiveData.index, int.Parse(strs[2])));
                    }
                    else if (strs[1].Equals("back"))
                    {
                        if (parentItem.backNodes == null)
                        {
                            parentItem.backNodes = new List<ChildNodeData>();
                        }
                        parentItem.backNodes.Add(new ChildNodeData(childItemArchiveData.index, int.Parse(strs[2])));
                    }

                    // Only new entries recurse into their own nested nodes and get a model loader.
                    // Original items already have their own data elsewhere.
                    if (!isOrginalData)
                    {
                        AddChildItemModelLoader(childItemArchiveData, childTrans, layer, mapId);
                        AddModelLoader(childItemData, childItemArchiveData);
                    }
                }
                else
                {
                    Debug.LogError("ID为" + childTrans.name + "的物件不存在");
                }
            }
        }

        /// <summary>
        /// DestroyImmediate removes children at once, so the count drops during the loop. Iterating
        /// backwards keeps each index valid.
        /// </summary>
        private void ClearItem(Transform trans)
        {
            int itemNum = trans.childCount;
            for (int i = itemNum - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }

        //根据传入的数据或者模型ID建立索引
        private void AddModelLoader(ItemData data, ItemArchiveData archiveData, string id = "")
        {
            // Called with only an id, the method checks the visited list first and then looks up
            // the data. An unknown id is logged and ends the call without registering anything.
            if (data == null)
            {
                if (needLoadItemIds.Contains(id))
                {
                    return;
                }
                data = model.GetItemData(id);
                if (data == null)
                {
                    Trace.LogError("物件ID为" + id + "的物件不存在");
                    return;
                }
            }

            // An ItemCreatorC entry with a non-empty stringParam also loads that id, so the item
            // it creates has a preloaded model.
            if(archiveData != null && data.scriptType == (int)ItemType.ItemCreatorC && !string.IsNullOrEmpty(archiveData.stringParam))
            {
                AddModelLoader(null, null, archiveData.stringParam);
            }

            // The visited check is by item id and runs after the ItemCreatorC step, so each id's
            // loader, effects and dependencies are registered once per load.
            if (needLoadItemIds.Contains(data.id))
            {
                return;
            }
            needLoadItemIds.Add(data.id);

            // One loader per model name. For model "m" the path is PathConst.MODEL + "m" and the
            // file is "m.prefab". The loader is bound but not started; StartLoadResources starts
            // it.
            if (!modelLoaderDic.ContainsKey(data.model))
            {
                string path = PathConst.MODEL + data.model;
                ResourceLoader loader = new ResourceLoader(path, data.model + ".prefab", true);
                loader.Bind(LoadEvent.LOAD_COMPLETE, OnModelLoadComplete);
                modelLoaderDic.Add(data.model, loader);
            }

            // Items this one can create, change into or pack are indexed too. CreateItem and
            // ChangeItem later need their models in modelLoaderDic, because nothing is loaded
            // while the game runs.
            if (data.createIds != null)
            {
                for (int i = 0; i < data.createIds.Length; i++)
                {
                    AddModelLoader(null, null, data.createIds[i]);
                }
            }
            if (data.changeIds != null)
            {
                for (int i = 0; i < data.changeIds.Length; i++)
                {
                    AddModelLoader(null, null, data.changeIds[i]);
                }
            }
            if (data.packIds != null)
            {
                for (int i = 0; i < data.packIds.Length; i++)
                {
                    AddModelLoader(null, null, data.packIds[i]);
                }
            }
            // Effects are only recorded here as full paths. LoadResources loads them after all
            // models are done.
            if (!string.IsNullOrEmpty(data.effect))
            {
                AddPreLoadResource(PathConst.EFFECT + data.effect);
            }
            if (!string.IsNullOrEmpty(data.dragEfc))
            {
                AddPreLoadResource(PathConst.EFFECT + data.dragEfc);
            }
            // Compose data is attached to the item data for later use, and each result id (id3) is
            // indexed so the composed item can be created.
            var composeData = model.GetComposeData(data.id);
            if (composeData != null)
            {
                data.composeData = composeData;
                for (int i = 0; i < composeData.Count; i++)
                {
                    AddModelLoader(null, null, composeData[i].id3);
                }
            }

        }

        /// <summary>
        /// Linear Contains check. Duplicate effect paths would otherwise create duplicate loaders
        /// and pools.
        /// </summary>
        private void AddPreLoadResource(string path)
        {
            if (!preLoadRess.Contains(path))
            {
                preLoadRess.Add(path);
            }
        }

        //模型全部加载完成后，开始加载预加载资源
        private void OnModelLoadComplete(BaseEvent evt)
        {
            // Runs once per model loader. At zero the visited ids are dropped and the effect phase
            // starts.
            needLoadResNum--;
            if (needLoadResNum <= 0)
            {
                needLoadItemIds.Clear();
                LoadResources();
            }
        }

        /// <summary>
        /// Adds four fixed effects, sets the counter to the final path count, and starts one loader
        /// per path. The file name is the last path segment plus ".prefab", so "a/b/efc_blink_1"
        /// loads "efc_blink_1.prefab".
        /// </summary>
        private void LoadResources()
        {
            AddPreLoadResource(PathConst.EFFECT + "efc_water_wave");
            AddPreLoadResource(PathConst.EFFECT + "efc_water_fall");
            AddPreLoadResource(PathConst.EFFECT + "efc_explode_1");
            AddPreLoadResource(PathConst.EFFECT + "efc_blink_1");
            needLoadResNum = preLoadRess.Count;
            for (int i = 0; i < preLoadRess.Count; i++)
            {
                ResourceLoader loader = new ResourceLoader(preLoadRess[i], preLoadRess[i].Substring(preLoadRess[i].LastIndexOf("/") + 1) + ".prefab", true);
                loader.Bind(LoadEvent.LOAD_COMPLETE, OnResLoadComplete);
                loader.Load();
            }
        }

        //创建资源池
        private void OnResLoadComplete(BaseEvent evt)
        {
            // Each effect becomes a pool keyed by the loader's path, using the fixed sizing
            // arguments below, and the loader is released right after.
            needLoadResNum--;

            ResourceLoader loader = evt.sender as ResourceLoader;
            Singleton<GamePoolManager>.Instance.InitPrefabPool(loader.path, (loader.resource as GameObject).transform, 1, 50, 1, 10);
            loader.Destroy();

            // When the last effect finishes, the camera is moved to the saved x, items are
            // instantiated, and loaded assets are cleared. The controller is then told, and input
            // processing starts.
            if (needLoadResNum <= 0)
            {
                //游戏初始化完成开始游戏
                cameraManager.SetPositionX(model.cameraX);
                InitItems();

                Singleton<AssetBundleManager>.Instance.ClearAssets(false);

                clr.OnSceneInitComplete(null);

                isGameStart = true;

                //更新锁定状态
                if (map.mapId == 1)
                {
                    canPlay = true;
                }
                else
                {
                    canPlay = Singleton<SaveManager>.Instance.IsUnlock;
                }
                clr.SetLockMaskActive(!canPlay);
                isLock = !Singleton<SaveManager>.Instance.IsUnlock;
                storageBox.IsLock(isLock);
            }
        }

        /// <summary>
        /// Called after an unlock: the scene becomes playable and the storage box accepts its items
        /// again. It checks for a null box in case no map is loaded.
        /// </summary>
        public void UnlockScene()
        {
            canPlay = true;
            isLock = false;
            if (storageBox != null)
            {
                storageBox.IsLock(false);
            }
        }

        private void InitItems()
        {
            // Instantiates items in a fixed order: scene and distant entries, box entries, vehicle
            // child lists, then child links, put-back for empty scenes, state reset, lighting,
            // vehicle attachment, box layout and depth sorting. Child links must come after
            // creation, because AttachChildNode finds children by index with GetItem.
            bool isHadElevator = false;
            bool isHadEstateCar = false;
            for (int i = 0; i < model.itemArchiveData.Count; i++)
            {
                var itemData = model.itemArchiveData[i];

                if (!isHadElevator && itemData.itemData.scriptType == (int)ItemType.Elevator)
                {
                    isHadElevator = true;
                }
                if (!isHadEstateCar && itemData.itemData.scriptType == (int)ItemType.EstateCar)
                {
                    isHadEstateCar = true;
                }

                // isGameInit is true for every item built during loading.
                InitItem(itemData, false, true);
            }

            for (int i = 0; i < model.storageboxData.Count; i++)
            {
                var data = model.storageboxData[i];
                InitItem(data, false, true);
            }

            // Vehicle child lists are created only when the matching vehicle is in
            // itemArchiveData.
            if (isHadElevator)
            {
                for (int i = 0; i < model.elevatorData.Count; i++)
                {
                    var data = model.elevatorData[i];
                    InitItem(data, false, true);
                }
            }

            if (isHadEstateCar)
            {
                for (int i = 0; i < model.estateCarData.Count; i++)
                {
                    var data = model.estateCarData[i];
                    InitItem(data, false, true);
                }
            }

            if (isCableCarExist)
            {
                for (int i = 0; i < model.cableCarData.Count; i++)
                {
                    var data = model.cableCarData[i];
                    InitItem(data, false, true);
                }
            }

            // Every item now exists, so each saved front, ahead, behind and back index can be
            // resolved to an item.
            for (int i = 0; i < items.Count; i++)
            {
                var tempItem = items[i];
                //此时一定是加载完了所有的物件
                AttachChildNode(tempItem, tempItem.archiveData.frontNodes, DepthType.Front);
                AttachChildNode(tempItem, tempItem.archiveData.aheadNodes, DepthType.Ahead);
                AttachChildNode(tempItem, tempItem.archiveData.behindNodes, DepthType.Behind);
                AttachChildNode(tempItem, tempItem.archiveData.backNodes, DepthType.Back);
            }

            //空场景时，将未挂载的物件放回平台
            if (model.isEmptyScene)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var tempItem = items[i];
                    if (tempItem.parentItem == null && tempItem.itemData.placeType != PlaceType.None)
                    {
                        tempItem.PutBackPlatform();
                    }
                }
            }

            for (int i = 0; i < items.Count; i++)
            {
                var tempItem = items[i];
                if (tempItem != null)
                {
                    tempItem.ResetState();
                }
            }

            // Full sunlight if there is no sun item or it is in the Sun state. Otherwise the light
            // starts at 0 and the night setup shows stars.
            if (sun == null || sun.state == SunItem.State.Sun)
            {
                ChangeSunLight(1.0f);
            }
            else
            {
                ChangeSunLight(0.0f);
                SetSunMoonEnviroment(false);
            }

            // GetItemByScriptType returns the first match, so only one item of each vehicle type
            // receives riders.
            BaseItem elevatorItem = GetItemByScriptType((int)ItemType.Elevator);
            BaseItem estateCarItem = GetItemByScriptType((int)ItemType.EstateCar);
            BaseItem cableCarItem = GetItemByScriptType((int)ItemType.CableCar);
            // Items tagged 101, 102 or 103 that have no parent are attached Behind to the matching
            // vehicle and moved to their saved local offsets, so vehicle contents stay in place
            // across maps.
            if (elevatorItem != null || estateCarItem != null || cableCarItem != null)
            {
                for (int j = 0; j < items.Count; j++)
                {
                    var tempItem = items[j];
                    if (tempItem != null)
                    {
                        if (elevatorItem != null && tempItem.archiveData.mapId == 101)
                        {
                            if (tempItem.parentItem == null)
                            {
                                elevatorItem.AttachItem(tempItem, DepthType.Behind, BaseItem.AttachType.Place, false);
                                tempItem.SetLocalPosition(tempItem.archiveData.localX, tempItem.archiveData.localY);
                            }
                        }
                        else if (estateCarItem != null && tempItem.archiveData.mapId == 102)
                        {
                            if (tempItem.parentItem == null)
                            {
                                estateCarItem.AttachItem(tempItem, DepthType.Behind, BaseItem.AttachType.Place, false);
                                tempItem.SetLocalPosition(tempItem.archiveData.localX, tempItem.archiveData.localY);
                            }
                        }
                        else if (cableCarItem != null && tempItem.archiveData.mapId == 103)
                        {
                            if (tempItem.parentItem == null)
                            {
                                cableCarItem.AttachItem(tempItem, DepthType.Behind, BaseItem.AttachType.Place, false);
                                tempItem.SetLocalPosition(tempItem.archiveData.localX, tempItem.archiveData.localY);
                            }
                        }
                    }
                }

                storageBox.UpdateStorageBoxItemPosition(true);
                // A transfer flag is used once: the camera centres on the vehicle and it opens or
                // plays its move animation, then the flag is reset even if the vehicle is missing.
                if (model.isElevatorTransfer)
                {
                    if (elevatorItem != null)
                    {
                        cameraManager.SetPositionX(elevatorItem.transform.position.x);
                        ((ElevatorItem)elevatorItem).SetState(ElevatorItem.State.Open);
                    }
                    model.isElevatorTransfer = false;
                }
                if (elevatorItem != null)
                {
                    // Each vehicle writes its current child positions back into archive data after
                    // attachment.
                    elevatorItem.ResetAllArchiveDataPosition();
                }
                if (model.isEstateCarTransfer)
                {
                    if (estateCarItem != null)
                    {
                        cameraManager.SetPositionX(estateCarItem.transform.position.x);
                        ((EstateCarItem)estateCarItem).PlayMoveAnim(true);
                    }
                    model.isEstateCarTransfer = false;
                }
                if (estateCarItem != null)
                {
                    estateCarItem.ResetAllArchiveDataPosition();
                }
                if (model.isCableCarTransfer)
                {
                    if (cableCarItem != null)
                    {
                        cameraManager.SetPositionX(cableCarItem.transform.position.x);
                        ((CableCarItem)cableCarItem).PlayMoveAnim(true);
                    }
                    model.isCableCarTransfer = false;
                }
                if(cableCarItem != null)
                {
                    cableCarItem.ResetAllArchiveDataPosition();
                }
            }
            // Box items are laid out, then all three depth layers are sorted with the full set of
            // items present.
            storageBox.InitStorageBoxItems();

            depthManager.SortSceneLayer(true);
            depthManager.SortDistLayer(true);
            depthManager.SortStorageBoxLayer(true);
        }
        
        #region Item-创建改变合成逻辑
        //attachType=0:表示根据深度位置自动放置物件；1：物件放置在放置点上；2：物件放置在物件中心
        public void AttachChildNode(BaseItem item, List<ChildNodeData> childNodes, DepthType depthType)
        {
            // A null list means no saved children. A missing child is logged. A child is attached
            // only when its layer and mapId match the parent's.
            if (childNodes == null)
            {
                return;
            }
            for (int i = 0; i < childNodes.Count; i++)
            {
                // Linear search through items by saved index.
                BaseItem childItem = GetItem(childNodes[i].index);
                if (childItem != null)
                {
                    //如果子物件是场外物件，则不能进行key的绑定
                    if (childItem.archiveData.layer == item.archiveData.layer && childItem.archiveData.mapId == item.archiveData.mapId)
                    {
                        item.AttachItem(childItem, depthType, (BaseItem.AttachType)childNodes[i].attachType, true);
                    }
                }
                else
                {
                    Debug.LogWarning(item.itemData.id + "物件的子节点丢失：" + childNodes[i].index);
                }
            }
        }

        public BaseItem ChangeItem(BaseItem item, string id)
        {
            // An item with children cannot change. Otherwise the same archive entry, and so the
            // same index, gets the new item data, and InitItem with isChange true replaces the old
            // object. It returns null for an unknown id.
            if (item.childItems.Count > 0)
            {
                Trace.LogError(item.archiveData.index + "含有子节点数据，无法改变物件");
                return null;
            }
            else
            {
                ItemData itemData = model.GetItemData(id);
                if (itemData != null)
                {
                    // Stores the current transform position first, so the new model appears where
                    // the old one stood.
                    item.SetArchiveDataPosition(item.transform.position);
                    ItemArchiveData data = item.archiveData;
                    data.itemData = itemData;
                    return InitItem(data, true);
                }
            }
            return null;
        }

        public BaseItem CreateItem(string id, Vector2 pos, int layer)
        {
            // Creates an item only if its model was preloaded, and logs an error otherwise.
            // InitItem assigns an index if the new data has none.
            ItemData itemData = model.GetItemData(id);
            if (itemData != null)
            {
                if (modelLoaderDic.ContainsKey(itemData.model))
                {
                    ItemArchiveData archiveData = BaseItem.CreateBasicData(itemData, layer, pos.x, pos.y);
                    return InitItem(archiveData, false);
                }
                else
                {
                    Trace.LogError("模型" + itemData.model + "未预加载");
                }
            }
            return null;
        }

        private BaseItem InitItem(ItemArchiveData archiveData, bool isChange, bool isGameInit = false)
        {
            // Requires a preloaded model and ensures a non-zero index. It instantiates the prefab,
            // names it, sets up physics, adds the behaviour for the script type, initialises,
            // parents, scales and positions it, replaces any item with the same index, and adds it
            // to items.
            ItemData itemData = archiveData.itemData;

            if (!modelLoaderDic.ContainsKey(itemData.model))
            {
                Trace.LogError("不存在该模型 " + itemData.id + " " + itemData.model);
                return null;
            }

            // The index is unsigned, so this test is true only for 0, and a new index is
            // generated.
            if (archiveData.index <= 0)
            {
                archiveData.index = model.GenerateItemIndex();
            }

            BaseItem item = null;
            //实例化物件
            Transform itemTrans = ((GameObject)GameObject.Instantiate(modelLoaderDic[itemData.model].resource)).transform;
            // The object name is "index.id.model". For example index 7, id "a", model "m" gives
            // "7.a.m".
            itemTrans.name = archiveData.index + "." + itemData.id + "." + itemData.model;
            // A draggable item gets a kinematic Rigidbody2D if its prefab lacks one. A
            // non-draggable item has any existing Rigidbody2D removed.
            Rigidbody2D rigidbody = itemTrans.gameObject.GetComponent<Rigidbody2D>();
            if (itemData.canDrag)
            {
                if (rigidbody == null)
                {
                    rigidbody = itemTrans.gameObject.AddComponent<Rigidbody2D>();
                    rigidbody.bodyType = RigidbodyType2D.Kinematic;
                }
            }
            else
            {
                if (rigidbody != null)
                {
                    Object.Destroy(rigidbody);
                }
            }
            // Chooses the behaviour component from scriptType. Any value not listed falls back to
            // plain BaseItem, and the error is logged unless the type is Normal.
            if (itemData.scriptType == (int)ItemType.Character)      //妖怪
            {
                item = itemTrans.gameObject.AddComponent<CharacterItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClockB)    //时钟类
            {
                item = itemTrans.gameObject.AddComponent<ClockBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ShowerNozzle)         //花洒喷头类
            {
                item = itemTrans.gameObject.AddComponent<ShowerNozzleItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClickAnimChanger)     //点击动画改变类
            {
                item = itemTrans.gameObject.AddComponent<ClickAnimChangerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Trashcan)     //垃圾桶
            {
                item = itemTrans.gameObject.AddComponent<TrashcanItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Kettle)     //烧水壶
            {
                item = itemTrans.gameObject.AddComponent<KettleItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Vidicon)      //远镜
            {
                item = itemTrans.gameObject.AddComponent<VidiconItem>();
            }
            else if (itemData.scriptType == (int)ItemType.VidiconDisplayer)     //远镜图片展示器
            {
                item = itemTrans.gameObject.AddComponent<VidiconDisplayerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClickAnimEfc)     //点击播放骨骼动画特效
            {
                item = itemTrans.gameObject.AddComponent<ClickAnimEfcItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Trampoline)       //蹦床
            {
                item = itemTrans.gameObject.AddComponent<TrampolineItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ItemCreatorB)     //物件创造者B
            {
                item = itemTrans.gameObject.AddComponent<ItemCreatorBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Food)     //食物
            {
                item = itemTrans.gameObject.AddComponent<FoodItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CottonCandyB)     //棉花糖成品（无动画）
            {
                item = itemTrans.gameObject.AddComponent<CottonCandyItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Packer)       //打包器
            {
                item = itemTrans.gameObject.AddComponent<PackerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PackingBox)      //打包盒
            {
                item = itemTrans.gameObject.AddComponent<PackingBoxItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Faucet)       //水龙头
            {
                item = itemTrans.gameObject.AddComponent<FaucetItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Ride)     //坐骑
            {
                item = itemTrans.gameObject.AddComponent<RideItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Beverage)     //饮料
            {
                item = itemTrans.gameObject.AddComponent<BeverageItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ColourlessCup)    //无色杯子
            {
                item = itemTrans.gameObject.AddComponent<ColourlessCupItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClickShowChange)  //点击显示隐藏切换类
            {
                item = itemTrans.gameObject.AddComponent<ClickShowItem>();
            }
            else if (itemData.scriptType == (int)ItemType.IDPlatform)    //ID平台类
            {
                item = itemTrans.gameObject.AddComponent<IDPlatformItem>();
            }
            else if (itemData.scriptType == (int)ItemType.SingleNum)    //单个数字记录类
            {
                item = itemTrans.gameObject.AddComponent<SingleNumItem>();
            }
            else if (itemData.scriptType == (int)ItemType.MusicPlayerA)     //音乐播放器A
            {
                item = itemTrans.gameObject.AddComponent<MusicPlayerAItem>();
            }
            else if (itemData.scriptType == (int)ItemType.MusicPlayerB)     //音乐播放器B
            {
                item = itemTrans.gameObject.AddComponent<MusicPlayerBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.AnimalA)      //动物A
            {
                item = itemTrans.gameObject.AddComponent<AnimalAItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CreateItemBox)    //物件生成盒
            {
                item = itemTrans.gameObject.AddComponent<CreateItemBoxItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Water)    //水面
            {
                item = itemTrans.gameObject.AddComponent<WaterItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Seesaw)   //跷跷板
            {
                item = itemTrans.gameObject.AddComponent<SeesawItem>();
            }
            else if (itemData.scriptType == (int)ItemType.SeesawChair)  //跷跷板椅子
            {
                item = itemTrans.gameObject.AddComponent<SeesawChairItem>();
            }
            else if (itemData.scriptType == (int)ItemType.KiddieRideB)  //儿童游乐设施B
            {
                item = itemTrans.gameObject.AddComponent<KiddieRideBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Slide)    //滑滑梯
            {
                item = itemTrans.gameObject.AddComponent<SlideItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CameraD)      //相机D
            {
                item = itemTrans.gameObject.AddComponent<CameraDItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ImageDataLoader)
            {
                item = itemTrans.gameObject.AddComponent<ImageDataItem>();
            }
            else if (itemData.scriptType == (int)ItemType.AnimalB)      //动物B
            {
                item = itemTrans.gameObject.AddComponent<AnimalBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.HairDryer)    //吹风机
            {
                item = itemTrans.gameObject.AddComponent<HairDryerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Comb)     //梳子
            {
                item = itemTrans.gameObject.AddComponent<CombItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Treadmill)  //跑步机
            {
                item = itemTrans.gameObject.AddComponent<TreadmillItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WeighingMachine)  //体重秤
            {
                item = itemTrans.gameObject.AddComponent<WeighingMachineItem>();
            }
            else if (itemData.scriptType == (int)ItemType.BGWall)  //背景墙
            {
                item = itemTrans.gameObject.AddComponent<BGWallItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClickSwing) //点击摇头类
            {
                item = itemTrans.gameObject.AddComponent<ClickSwingItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WaterVat)//水桶
            {
                item = itemTrans.gameObject.AddComponent<WaterVatItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Rope) //拔河绳子
            {
                item = itemTrans.gameObject.AddComponent<RopeItem>();
            }
            else if (itemData.scriptType == (int)ItemType.LinkRope) //连线游戏绳子
            {
                item = itemTrans.gameObject.AddComponent<LinkRopeItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CreditCard) //信用卡
            {
                item = itemTrans.gameObject.AddComponent<CreditCardItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WaterBottle)  //水瓶
            {
                item = itemTrans.gameObject.AddComponent<WaterBottleItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClickChanger)  //点击改变类
            {
                item = itemTrans.gameObject.AddComponent<ClickChangerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Oven)  //烤箱
            {
                item = itemTrans.gameObject.AddComponent<OvenItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Cup)  //杯子
            {
                item = itemTrans.gameObject.AddComponent<CupItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WaterDispenser)  //饮水机
            {
                item = itemTrans.gameObject.AddComponent<WaterDispenserItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Container)    //容器
            {
                item = itemTrans.gameObject.AddComponent<ContainerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.DoubleDoorCabinet)    //柜子（开门）
            {
                item = itemTrans.gameObject.AddComponent<DoubleDoorCabinetItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Rotate)    //旋转物件
            {
                item = itemTrans.gameObject.AddComponent<RotateItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CatTeaser) //逗猫棒
            {
                item = itemTrans.gameObject.AddComponent<CatTeaserItem>();
            }
            else if (itemData.scriptType == (int)ItemType.EggMachine) //扭蛋机
            {
                item = itemTrans.gameObject.AddComponent<EggMachineItem>();
            }
            else if (itemData.scriptType == (int)ItemType.TreasureB)  //抓娃娃机
            {
                item = itemTrans.gameObject.AddComponent<TreasureBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.TreasureKey) //抓娃娃机钥匙
            {
                item = itemTrans.gameObject.AddComponent<TreasureKeyItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WashingMachineB)   //保留洗衣机B
            {
                item = itemTrans.gameObject.AddComponent<WashingMachineBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Thermolator) //调温器
            {
                item = itemTrans.gameObject.AddComponent<ThermolatorItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Closestool)  //马桶
            {
                item = itemTrans.gameObject.AddComponent<ClosestoolItem>();
            }
            else if (itemData.scriptType == (int)ItemType.TissueBoxB) //纸巾盒B
            {
                item = itemTrans.gameObject.AddComponent<TissueBoxBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.DoubleSlidingDoor) //双开门
            {
                item = itemTrans.gameObject.AddComponent<DoubleSlidingDoorItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PetEgg) //宠物蛋
            {
                item = itemTrans.gameObject.AddComponent<PetEggItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Incubator) //孵化器
            {
                item = itemTrans.gameObject.AddComponent<IncubatorItem>();
            }
            else if (itemData.scriptType == (int)ItemType.DragEffect)  //人物拖动特效
            {
                item = itemTrans.gameObject.AddComponent<DragEffectItem>();
            }
            else if (itemData.scriptType == (int)ItemType.SquirtGun) // 水枪
            {
                item = itemTrans.gameObject.AddComponent<SquirtGunItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ToothBrush)   //牙刷
            {
                item = itemTrans.gameObject.AddComponent<ToothBrushItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Burn) //燃烧
            {
                item = itemTrans.gameObject.AddComponent<BurnItem>();
            }
            else if (itemData.scriptType == (int)ItemType.WateringPot) //浇水壶
            {
                item = itemTrans.gameObject.AddComponent<WateringPotItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Closet)   //收纳箱
            {
                item = itemTrans.gameObject.AddComponent<SuitcaseItem>();
            }
            else if (itemData.scriptType == (int)ItemType.GasStove) //煤气灶
            {
                item = itemTrans.gameObject.AddComponent<GasStoveItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Flowerpot) //花盆
            {
                item = itemTrans.gameObject.AddComponent<FlowerpotItem>();
            }
            else if (itemData.scriptType == (int)ItemType.GrowPlant) //生长的植物
            {
                item = itemTrans.gameObject.AddComponent<GrowPlantItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Clothes)  //衣柜
            {
                item = itemTrans.gameObject.AddComponent<ClothingItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Speaker)  //扩音器
            {
                item = itemTrans.gameObject.AddComponent<SpeakerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.GunSaluteBox) //礼炮
            {
                item = itemTrans.gameObject.AddComponent<GunSaluteItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PushPullCabinet) //推拉柜子
            {
                item = itemTrans.gameObject.AddComponent<PushPullCabinetItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CottonCandyMaker)     //棉花糖机
            {
                item = itemTrans.gameObject.AddComponent<CottonCandyMakerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CuckooClock) //布谷鸟时钟
            {
                item = itemTrans.gameObject.AddComponent<CuckooClockItem>();
            }
            else if (itemData.scriptType == (int)ItemType.LiftPlatform) //升降平台
            {
                item = itemTrans.gameObject.AddComponent<LiftPlatformItem>();
            }
            else if (itemData.scriptType == (int)ItemType.LiftPlatformB)  //升降平台B
            {
                item = itemTrans.gameObject.AddComponent<LiftPlatformBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PetDryer)   //宠物吹干机
            {
                item = itemTrans.gameObject.AddComponent<PetDryerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PetDryerBtn)    //宠物吹干机控制按钮
            {
                item = itemTrans.gameObject.AddComponent<PetDryerBtnItem>();
            }
            else if (itemData.scriptType == (int)ItemType.IncubatorB)    //孵化器B
            {
                item = itemTrans.gameObject.AddComponent<IncubatorBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CientRotate)   //点击旋转类
            {
                item = itemTrans.gameObject.AddComponent<ClickRotateItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Thermometer)   //温度计
            {
                item = itemTrans.gameObject.AddComponent<ThermometerItem>();
            }
            else if (itemData.scriptType == (int)ItemType.NeedleTubing)    //针管
            {
                item = itemTrans.gameObject.AddComponent<NeedleTubingItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Stethoscope)  //听诊器
            {
                item = itemTrans.gameObject.AddComponent<StethoscopeItem>();
            }
            else if (itemData.scriptType == (int)ItemType.StethoscopeBox)   //听诊器盒子
            {
                item = itemTrans.gameObject.AddComponent<StethoscopeBoxItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CopyingMachineB)  //印刷机B
            {
                item = itemTrans.gameObject.AddComponent<CopyingMachineBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CientCreateEffect) //点击创建特效类
            {
                item = itemTrans.gameObject.AddComponent<ClickCreateEfcItem>();
            }
            else if (itemData.scriptType == (int)ItemType.OperationLamp)   //手术灯
            {
                item = itemTrans.gameObject.AddComponent<OperationLampItem>();
            }
            else if (itemData.scriptType == (int)ItemType.EletricBrake) //电闸
            {
                item = itemTrans.gameObject.AddComponent<EletricBrakeItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ClockA)    //时钟类
            {
                item = itemTrans.gameObject.AddComponent<ClockAItem>();
            }
            else if (itemData.scriptType == (int)ItemType.TV)     //电视类
            {
                item = itemTrans.gameObject.AddComponent<TVItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Lamp)   //灯
            {
                item = itemTrans.gameObject.AddComponent<LampItem>();
            }
            else if (itemData.scriptType == (int)ItemType.SpriteID)
            {
                item = itemTrans.gameObject.AddComponent<SpriteIdItem>();    //不同图片类 
            }
            else if (itemData.scriptType == (int)ItemType.ItemCreator)
            {
                item = itemTrans.gameObject.AddComponent<ItemCreatorItem>();
            }
            else if (itemData.scriptType == (int)ItemType.ItemCreatorC)     //物件生成道具C
            {
                item = itemTrans.gameObject.AddComponent<ItemCreatorCItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Shoes)    //鞋子
            {
                item = itemTrans.gameObject.AddComponent<ShoesItem>(); 
            }
            else if (itemData.scriptType == (int)ItemType.FoodCup)    //饭碗
            {
                item = itemTrans.gameObject.AddComponent<FoodCupItem>();
            }
            else if (itemData.scriptType == (int)ItemType.DragModel) //拖动类
            {
                item = itemTrans.gameObject.AddComponent<DragModelItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Ahead)  //压住床物件
            {
                item = itemTrans.gameObject.AddComponent<FaceMaskItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Container2)  //容器B
            {
                item = itemTrans.gameObject.AddComponent<ContainerBItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Bush)  //灌木丛
            {
                item = itemTrans.gameObject.AddComponent<BushItem>();
            }
            else if (itemData.scriptType == (int)ItemType.QuicklyTouchChangePos)  //快速点击改变位置
            {
                item = itemTrans.gameObject.AddComponent<QuicklyTouchChangePosItem>();
            }
            else if (itemData.scriptType == (int)ItemType.HadWheel)      //带轮子床
            {
                item = itemTrans.gameObject.AddComponent<HadWheelItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Dish)      //餐盘
            {
                item = itemTrans.gameObject.AddComponent<DishItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Elevator)      //电梯
            {
                item = itemTrans.gameObject.AddComponent<ElevatorItem>();
            }
            else if (itemData.scriptType == (int)ItemType.EstateCar)      //游览车
            {
                item = itemTrans.gameObject.AddComponent<EstateCarItem>();
            }
            else if (itemData.scriptType == (int)ItemType.CableCar)      //索道
            {
                item = itemTrans.gameObject.AddComponent<CableCarItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PaintBrush)      //画笔
            {
                item = itemTrans.gameObject.AddComponent<BrushItem>();
            }
            else if (itemData.scriptType == (int)ItemType.PaintBoard)      //画板
            {
                item = itemTrans.gameObject.AddComponent<PaintBoardItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Sun)      //太阳
            {
                // Keeps a reference used by InitItems for the starting light.
                item = sun = itemTrans.gameObject.AddComponent<SunItem>();
            }
            else if (itemData.scriptType == (int)ItemType.Star)      //星星
            {
                // Keeps a reference used by ChangeSunLight and SetSunMoonEnviroment.
                item = star = itemTrans.gameObject.AddComponent<StarItem>();
            }
            else
            {
                if(itemData.scriptType != (int)ItemType.Normal)
                {
                    Trace.LogError("无法找到的脚本类型：" + itemData.scriptType + " 物件ID：" + itemData.id);
                }
                item = itemTrans.gameObject.AddComponent<BaseItem>();
            }
            // Init runs before parenting, because SetItemParent reads archiveData.layer and the
            // depth system that Init prepares.
            item.Init(archiveData);

            SetItemParent(item);

            item.SetLocalScale( new Vector3(itemData.scale, itemData.scale, 1));
            item.SetPosition(archiveData.x, archiveData.y);
            // Checked before AddItem, so GetItem finds only the existing item with this index. On
            // a change the old item is removed without its links. Otherwise a duplicate is logged
            // and the old item is removed along with its relationships.
            BaseItem checkItem = GetItem(archiveData.index);
            if(checkItem != null)
            {
                if (!isChange)
                {
                    Debug.LogError("场景出现了重复的物件" + item.archiveData.index + " " + item.itemData.id + " " + checkItem.itemData.id);
                }
                RemoveItem(checkItem, !isChange);
            }
            AddItem(item);
            return item;
        }

        public void AttachItemToLayer(BaseItem item, int layer)
        {
            // Box items are set to layer 9 without a map id and registered with the box. Other
            // layers also record the current map id before being parented.
            if (layer == 9)
            {
                item.SetLayer(layer);
                SetItemParent(item);
                storageBox.AddItem(item);
            }
            else
            {
                item.SetLayer(layer, mapData.id);
                SetItemParent(item);
            }
        }

        public void SetItemParent(BaseItem item)
        {
            // Layer 1 goes to the distant layer, in the Front depth group for a Sun and Ahead for
            // anything else. Layer 9 goes to the storage box in the Front group. Every other layer
            // value goes to the scene layer in the Behind group.
            if (item.archiveData.layer == 1)      //远景层
            {
                item.transform.SetParent(map.distLayerItem);
                if (item.itemData.scriptType == (int)ItemType.Sun)
                {
                    depthManager.AddToDistLayer(item.depthSystem, DepthType.Front);
                }
                else
                {
                    depthManager.AddToDistLayer(item.depthSystem, DepthType.Ahead);
                }
            }
            else if (item.archiveData.layer == 9)
            {
                item.transform.SetParent(storageBox.itemTrans);
                depthManager.AddToStorageBoxLayer(item.depthSystem, DepthType.Front);
            }
            else  //场景层
            {
                item.transform.SetParent(map.sceneLayerItem);
                depthManager.AddToSceneLayer(item.depthSystem, DepthType.Behind);
            }
        }
        #endregion
        

        /******************触摸事件**********************/
        #region 触摸事件

        public void Update()
        {
            // Does nothing until loading has finished. Off mobile, the left mouse button is turned
            // into finger 0 through SimulateTouch. On mobile, each touch is sent by phase. Audio
            // is updated with the camera x every frame after start, whether or not touch is
            // enabled.
            if (!isGameStart)
            {
                return;
            }

            if (canTouch)
            {
                if (ClientConfig.PLATFORM != PlatformType.Mobile)
                {

                    if (Input.GetMouseButtonDown(0))
                    {
                        SimulateTouch(0, Input.mousePosition);
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        SimulateTouch(1, Input.mousePosition);
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        SimulateTouch(2, Input.mousePosition);
                    }
                }
                else
                {
                    // Frames with 12 or more touches are skipped entirely, which matches the 12
                    // per-finger slots in touchEvtDatas.
                    if (Input.touchCount > 0 && Input.touchCount < 12)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            touch = Input.GetTouch(i);
                            if (touch.phase == TouchPhase.Began)
                            {
                                TouchDown(touch);
                            }
                            else if (touch.phase == TouchPhase.Moved ||
                                touch.phase == TouchPhase.Stationary)
                            {
                                TouchMove(touch);
                            }
                            else if (touch.phase == TouchPhase.Ended)
                            {
                                TouchUp(touch);
                            }
                        }
                    }
                }
            }
            audioManager.UpdateAudioPlayers(cameraManager.GetPosition().x);
        }

        public void LateUpdate()
        {
            // Runs after Update so the box and camera move using the targets set by this frame's
            // input. The box scroll and slide run before the camera move.
            if(!isGameStart)
            {
                return;
            }

            if(storageBox != null)
            {
                storageBox.LatedUpdate();
            }
            LateUpdateStorageBoxMove();
            LateUpdateStorageBoxCameraMove();
            LateUpdateCameraMove();
        }


        #region StorageBox-Move
        /// <summary>
        /// sbMoveSpeed is in world units per second for the side slide. With an open offset of 2
        /// and a closed offset of 0, opening or closing takes 0.5 seconds.
        /// </summary>
        private float sbMoveV = 0;
        private const float sbMoveSpeed = 4f;
        private const float sbOpenX = 2f;
        private const float sbCloseX = 0f;
        /// <summary>
        /// Vertical scroll target for the box contents, set by a dragging finger and snapped on
        /// release.
        /// </summary>
        private float targetSBY = 0;
        private StorageBoxCameraMoveType sbCameraMoveType = StorageBoxCameraMoveType.Static;
        private StorageBoxMoveType sbMoveType = StorageBoxMoveType.Static;
        /// <summary>
        /// Written during TouchDown while it checks whether the box-scrolling finger is still down.
        /// </summary>
        private bool isClrStorageBoxTouchExist = false;
        private bool isSBOpen = false;

        //运镜程序
        private void LateUpdateStorageBoxMove()
        {
            // Follow sets the speed to the remaining gap divided by 0.03, then clamps any
            // overshoot to the target. For example a gap of 0.3 gives 10 units per second, and at
            // dt 0.016 the box moves 0.16. Elastic eases with a lerp factor of dt times 5 and
            // snaps when it is within 0.005.
            if (sbMoveType != StorageBoxMoveType.Static)
            {
                if (sbMoveType == StorageBoxMoveType.Follow)         //跟随，初始化时速度为0
                {
                    //同大于0则向下，小于0则向上
                    if (storageBox.GetBoxY() > targetSBY)
                    {
                        sbMoveV = -Mathf.Abs(storageBox.GetBoxY() - targetSBY) / 0.03f;
                    }
                    else if (storageBox.GetBoxY() < targetSBY)
                    {
                        sbMoveV = Mathf.Abs(storageBox.GetBoxY() - targetSBY) / 0.03f;
                    }
                    else
                    {
                        sbMoveV = 0;
                    }
                    storageBox.SetBoxY(storageBox.GetBoxY() + sbMoveV * Time.deltaTime);
                    if (sbMoveV > 0)
                    {
                        if (storageBox.GetBoxY() > targetSBY)
                        {
                            storageBox.SetBoxY(targetSBY);
                            sbMoveType = StorageBoxMoveType.Static;
                        }
                    }
                    else if (sbMoveV < 0)
                    {
                        if (storageBox.GetBoxY() < targetSBY)
                        {
                            storageBox.SetBoxY(targetSBY);
                            sbMoveType = StorageBoxMoveType.Static;
                        }
                    }
                    if (sbMoveV == 0 || storageBox.GetBoxY() == targetSBY)
                    {
                        sbMoveType = StorageBoxMoveType.Static;
                    }
                }
                else if (sbMoveType == StorageBoxMoveType.Elastic)   //弹动
                {
                    if (Mathf.Abs(storageBox.GetBoxY() - targetSBY) > 0.005f)
                    {
                        storageBox.SetBoxY(Mathf.Lerp(storageBox.GetBoxY(), targetSBY, Time.deltaTime * 5f));
                    }
                    else
                    {
                        storageBox.SetBoxY(targetSBY);
                        sbMoveType = StorageBoxMoveType.Static;
                    }
                }
            }
        }

        //收纳箱镜头移动逻辑
        private void LateUpdateStorageBoxCameraMove()
        {
            // Slides the box by changing difValX between 0 and 2. The floor collider turns on only
            // when the box is fully open, and the floor is hidden only when it is fully closed.
            // While sliding, the box's x follows the camera every frame.
            if (sbCameraMoveType != StorageBoxCameraMoveType.Static)
            {
                if (sbCameraMoveType == StorageBoxCameraMoveType.MoveLeft)
                {
                    storageBox.difValX += sbMoveSpeed * Time.deltaTime;
                    if (storageBox.difValX >= sbOpenX)
                    {
                        storageBox.difValX = sbOpenX;
                        sbCameraMoveType = StorageBoxCameraMoveType.Static;
                        storageBox.SetFloorColliderEnabled(true);
                    }
                    
                }
                else if (sbCameraMoveType == StorageBoxCameraMoveType.MoveRight)
                {
                    storageBox.difValX -= sbMoveSpeed * Time.deltaTime;
                    if (storageBox.difValX <= sbCloseX)
                    {
                        storageBox.difValX = sbCloseX;
                        sbCameraMoveType = StorageBoxCameraMoveType.Static;
                        storageBox.SetFloorVisible(false);
                    }
                }
                storageBox.SetPositionX(cameraManager.cameraTrans.position.x);
            }
        }

        #endregion


        #region CameraMove
        /// <summary>
        /// Highest camera speed in Follow mode, in world units per second.
        /// </summary>
        private const float MAX_CAMERA_MOVE_V = 80;
        private int clrCameraTouchId = -1;
        private float cameraMoveV = 0;
        /// <summary>
        /// Camera x that Follow mode chases. Drags change it through CalculateX.
        /// </summary>
        private float targetCameraX = float.MaxValue;
        private CameraMoveType cameraMoveType = CameraMoveType.Static;
        private float cameraMoveMinArea = 0;
        private float cameraMoveMaxArea = 0;

        /// <summary>
        /// 运镜程序
        /// </summary>
        private void LateUpdateCameraMove()
        {
            // Follow uses gap divided by 0.03, capped at 80. A gap of 1 gives about 33.3, and a
            // gap of 4 gives 133, capped to 80. Interia loses dt times 2 of its speed each frame,
            // so 60 at dt 0.02 becomes 57.6, and it stops below 2. Uniform moves at a constant
            // speed.
            if (cameraMoveType != CameraMoveType.Static)
            {
                if (cameraMoveType == CameraMoveType.Follow)         //跟随，初始化时速度为0
                {
                    //同大于0则向下，小于0则向上
                    if (cameraManager.GetPosition().x > targetCameraX)
                    {
                        cameraMoveV = -Mathf.Clamp(Mathf.Abs(cameraManager.GetPosition().x - targetCameraX) / 0.03f, 0, MAX_CAMERA_MOVE_V);
                    }
                    else if (cameraManager.GetPosition().x < targetCameraX)
                    {
                        cameraMoveV = Mathf.Clamp(Mathf.Abs(cameraManager.GetPosition().x - targetCameraX) / 0.03f, 0, MAX_CAMERA_MOVE_V);
                    }
                    else
                    {
                        cameraMoveV = 0;
                    }
                    //假如向上移动，则控制不超出
                    cameraManager.SetPositionX(cameraManager.GetPosition().x + cameraMoveV * Time.deltaTime);
                    if (cameraMoveV > 0)
                    {
                        if (cameraManager.GetPosition().x > targetCameraX)
                        {
                            cameraManager.SetPositionX(targetCameraX);
                            cameraMoveType = CameraMoveType.Static;
                        }
                    }
                    else if(cameraMoveV < 0)
                    {
                        if(cameraManager.GetPosition().x < targetCameraX)
                        {
                            cameraManager.SetPositionX(targetCameraX);
                            cameraMoveType = CameraMoveType.Static;
                        }
                    }
                    else
                    {
                        if (cameraMoveV == 0 || cameraManager.GetPosition().x == targetCameraX)
                        {
                            cameraMoveType = CameraMoveType.Static;
                        }
                    }
                }
                else if (cameraMoveType == CameraMoveType.Interia)    //惯性
                {
                    cameraMoveV = cameraMoveV - cameraMoveV * Time.deltaTime * 2f;
                    if (Mathf.Abs(cameraMoveV) < 20)
                    {
                        if (Mathf.Abs(cameraMoveV) < 2)
                        {
                            cameraMoveV = 0;
                            cameraMoveType = CameraMoveType.Static;
                            return;
                        }
                        cameraMoveV -= 2 * cameraMoveV > 0 ? 1 : -1;
                    }
                    cameraManager.SetPositionX(cameraManager.GetPosition().x + cameraMoveV * Time.deltaTime);
                }
                else if (cameraMoveType == CameraMoveType.Uniform)   //匀速
                {
                    cameraManager.SetPositionX(cameraManager.GetPosition().x + cameraMoveV * Time.deltaTime);
                }
            }
        }

        #endregion

        /// <summary>
        /// Mouse input uses type 0 for press, 1 for hold and 2 for release, all as finger 0.
        /// </summary>
        public void SimulateTouch(int type, Vector2 position)
        {
            if (type == 0)
            {
                TouchDown(NewTouch(TouchPhase.Began, position));
            }
            else if (type == 1)
            {
                TouchMove(NewTouch(TouchPhase.Moved, position));
            }
            else if (type == 2)
            {
                TouchUp(NewTouch(TouchPhase.Ended, position));
            }
        }


        private Touch NewTouch(TouchPhase phase, Vector3 pos)
        {
            // Builds a Touch struct with fingerId 0 and the given phase and position, so mouse and
            // real touches use the same handlers.
            return new Touch()
            {
                fingerId = 0,
                phase = phase,
                position = pos,
            };
        }

        private float lastX = 0;
        private int clrStorageBoxTouchId = -1;
        /// <summary>
        /// One reusable event record per fingerId from 0 to 11. The handlers index this array
        /// directly and ignore any fingerId above 11.
        /// </summary>
        private TouchEventData[] touchEvtDatas = {
            new TouchEventData(0), new TouchEventData(1), new TouchEventData(2),
            new TouchEventData(3), new TouchEventData(4), new TouchEventData(5),
            new TouchEventData(6), new TouchEventData(7), new TouchEventData(8),
            new TouchEventData(9), new TouchEventData(10), new TouchEventData(11)
        };
        /// <summary>
        /// Scratch fields shared by the handlers. touch holds the touch last read in Update or
        /// ReleaseAllTouch, and CheckTouchClrCamera takes its finger id from this field.
        /// </summary>
        private Touch touch;
        private RaycastHit2D hit;
        private RaycastHit2D[] hits;
        private bool isClrCameraTouchExist;

        public void TouchDown(Touch touch)
        {
            // First drops camera or box ownership held by fingers that are no longer down. Then it
            // resets this finger's record, stores the world and screen positions, and sends the
            // press to UI, box buttons, items or camera dragging. With mouse input Input.touches
            // is empty, so any held ownership is released on each press.
            if (touch.fingerId > 11)
            {
                return;
            }
            if(clrCameraTouchId >= 0 || clrStorageBoxTouchId >= 0)     //存在已经触控的手指
            {
                //检查触控数据是否还存在
                isClrCameraTouchExist = false;
                isClrStorageBoxTouchExist = false;
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    if (Input.touches[i].fingerId != touch.fingerId)
                    {
                        if (Input.touches[i].fingerId == clrCameraTouchId)
                        {
                            isClrCameraTouchExist = true;
                        }
                        if (Input.touches[i].fingerId == clrStorageBoxTouchId)
                        {
                            isClrStorageBoxTouchExist = true;
                        }
                    }
                }
                if(!isClrCameraTouchExist)
                {
                    clrCameraTouchId = -1;
                }
                if(!isClrStorageBoxTouchExist)
                {
                    clrStorageBoxTouchId = -1;
                }
            }
            TouchEventData touchEvtData = touchEvtDatas[touch.fingerId];
            // Init takes whether the press is over UI. The screen position saved here is the
            // starting point for the drag deltas in the move handlers.
            touchEvtData.Init(uiManager.IsPointerOverUI(touch.position));
            touchEvtData.curPos = cameraManager.camera.ScreenToWorldPoint(touch.position);
            touchEvtData.lastTouchPos = touch.position;

            // In a playable scene a UI press does nothing more, and a box button press is
            // consumed. In a locked scene a press can only drag the camera.
            if (canPlay)      //可以触摸物件
            {
                if (touchEvtData.isClickUI)       //此时触碰UI
                {
                    return;
                }

                if (TouchDownStorageBoxCheck(touch, touchEvtData))
                {
                    return;
                }

                TouchDownItemCheck(touch, touchEvtData);                            
            }
            else            //不能点击物件
            {
                CheckTouchClrCamera(touchEvtData);
            }
        }

        private bool TouchDownStorageBoxCheck(Touch touch, TouchEventData touchEvtData)
        {
            // A zero-direction raycast acts as a point test at the touch, limited to distance 15
            // and the box-button physics layer. Close and Open start the slide and change the
            // floor; BtnLock opens the purchase view.
            hit = Physics2D.Raycast(touchEvtData.curPos, Vector2.zero, 15, Layers.BTN_SB);
            if (hit.collider != null)      //尝试点击收集箱的按钮
            {
                if (hit.collider.gameObject.name.Equals("Close"))
                {
                    touchEvtData.isClickSBBtn = true;
                    sbCameraMoveType = StorageBoxCameraMoveType.MoveRight;
                    storageBox.SetFloorColliderEnabled(false);
                    storageBox.IsOpen(false);
                    isSBOpen = false;
                    Singleton<AudioManager>.Instance.PlaySound("sound_btn_1");
                    return true;
                }
                else if (hit.collider.gameObject.name.Equals("Open"))
                {
                    touchEvtData.isClickSBBtn = true;
                    sbCameraMoveType = StorageBoxCameraMoveType.MoveLeft;
                    storageBox.SetFloorVisible(true);
                    storageBox.IsOpen(true);
                    isSBOpen = true;
                    Singleton<AudioManager>.Instance.PlaySound("sound_btn_1");
                    return true;
                }
                else if(hit.collider.gameObject.name.Equals("BtnLock"))
                {
                    touchEvtData.isClickSBBtn = true;
                    Singleton<AudioManager>.Instance.PlaySound("sound_btn_1");
                    clr.OCPurchaseView(true,true);
                    return true;
                }
            }

            // A press inside the box area is marked so item selection and camera dragging treat it
            // as a box touch. The method returns false here, so item checking still runs.
            hit = Physics2D.Raycast(touchEvtData.curPos, Vector2.zero, 15, Layers.STORAGE_BOX);
            if (hit.collider != null)  //存在触碰
            {
                touchEvtData.inSBArea = true;
                return false;
            }
            return false;
        }

        private void TouchDownItemCheck(Touch touch, TouchEventData touchEvtData)
        {
            // Tests every item collider under the point. The first touchable item is chosen,
            // except box items that are not characters. Untouchable items are collected, and the
            // first of them is used if nothing touchable was found.
            hits = Physics2D.RaycastAll(touchEvtData.curPos, Vector2.zero, 15, Layers.ITEM);
            BaseItem item = null;
            List<BaseItem> items = new List<BaseItem>();
            for (int i = 0; i < hits.Length; i++)
            {
                hit = hits[i];
                if (hit.collider != null)
                {
                    // The collider sits on a child of the item's root object, and the parent holds
                    // the BaseItem.
                    item = hit.collider.transform.parent.GetComponent<BaseItem>();
                    if (item.CanTouch())
                    {
                        if (item.archiveData.layer == 9 && item.itemData.scriptType != (int)ItemType.Character)
                        {
                            item = null;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        items.Add(item);
                        item = null;
                    }
                }
            }
            if (item == null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null)
                    {
                        item = items[i];
                        break;
                    }
                }
            }
            items.Clear();
            if (item != null)
            {
                // Further filters: box non-characters are rejected, a press in the box area cannot
                // take a scene item, and a locked box rejects its own items. Whatever remains
                // receives TouchDown.
                if (item.archiveData.layer == 9 && item.itemData.scriptType != (int)ItemType.Character)
                {
                    item = null;
                }
                else if (touchEvtData.inSBArea && item.archiveData.layer != 9)
                {
                    item = null;
                }
                if(item != null)
                {
                    if (isLock && item.archiveData.layer == 9)
                    {
                        item = null;
                    }
                    else
                    {
                        touchEvtData.selectItem = item;
                        item.TouchDown(touchEvtData);
                    }
                }
            }

            // A box-area press claims box scrolling if no finger holds it, starting the target at
            // the current Y. Any other press tries to claim camera dragging.
            if(touchEvtData.inSBArea)
            {
                if(clrStorageBoxTouchId < 0 || clrStorageBoxTouchId == touchEvtData.fingerId)
                {
                    clrStorageBoxTouchId = touch.fingerId;
                    targetSBY = storageBox.GetBoxY();
                }
            }
            else
            {
                CheckTouchClrCamera(touchEvtData);
            }
        }

        private void CheckTouchClrCamera(TouchEventData touchEvtData)
        {
            // A finger that passes the test and finds camera control free claims it. The camera
            // target starts at the current x, so Follow begins at rest.
            if (CheckTouchCanClrCamera(touchEvtData))
            {
                if(clrCameraTouchId < 0 || clrCameraTouchId == touchEvtData.fingerId)
                {
                    touchEvtData.canClrCameraMove = true;
                    clrCameraTouchId = touch.fingerId;
                    targetCameraX = cameraManager.GetPosition().x;
                    cameraMoveType = CameraMoveType.Follow;
                }
            }
            else
            {
                touchEvtData.canClrCameraMove = false;
            }
        }

        private void TouchMove(Touch touch)
        {
            // Updates the world position and runs the move handlers. UI-started touches are
            // ignored in a playable scene, and box scrolling is skipped when the scene is locked.
            if (touch.fingerId > 11)
            {
                return;
            }
            TouchEventData touchEvtData = touchEvtDatas[touch.fingerId];
            touchEvtData.curPos = cameraManager.camera.ScreenToWorldPoint(touch.position);
            if (canPlay)
            {
                if (!touchEvtData.isClickUI)
                {
                    TouchMoveStorageBoxCheck(touch, touchEvtData);
                    TouchMoveItemCheck(touch, touchEvtData);
                }
            }
            else
            {
                TouchMoveItemCheck(touch, touchEvtData);
            }
        }

        private void TouchMoveStorageBoxCheck(Touch touch, TouchEventData touchEventData)
        {
            //先判断收集箱是否可以移动
            if (clrStorageBoxTouchId == touch.fingerId)
            {
                // The screen delta in y is converted with pixelWSize and clamped by CalBoxMoveY.
                // For example 50 pixels at 0.01 per pixel moves the target 0.5. The baseline then
                // moves to the new touch position.
                targetSBY = storageBox.CalBoxMoveY(targetSBY + (touch.position.y - touchEventData.lastTouchPos.y) * cameraManager.pixelWSize);
                sbMoveType = StorageBoxMoveType.Follow;
                touchEventData.lastTouchPos = touch.position;
            }
        }

        private void TouchMoveItemCheck(Touch touch, TouchEventData touchEvtData)
        {
            if (touchEvtData.selectItem != null)
            {
                // An item dragged out of the box area, or onto its floor, becomes a scene item on
                // layer 0 and is taken out of the box, and box scrolling is released.
                if (touchEvtData.inSBArea)    //当该点有拖动的物件又在收集箱范围内时
                {
                    hit = Physics2D.Raycast(touchEvtData.curPos, Vector2.zero, 15, Layers.STORAGE_BOX);
                    if (hit.collider == null || hit.collider.transform.name.Equals("Floor"))
                    {
                        //当物件不在收集箱范围内时
                        touchEvtData.inSBArea = false;
                        AttachItemToLayer(touchEvtData.selectItem, 0);
                        storageBox.RemoveItem(touchEvtData.selectItem);
                        ReleaseClrStorageBoxTouch(touch.fingerId);
                    }
                }
                else
                {
                    touchEvtData.selectItem.TouchMove(touchEvtData);
                    // Dragging near a screen edge scrolls the camera at a constant speed. On a
                    // 1000-pixel screen with 200 and 800 as limits, x 100 gives -4 and x 900 gives
                    // 4. The right edge does not scroll while the box is open.
                    if (touchEvtData.selectItem.itemData.canDrag)  //假如选中物件能拖动
                    {
                        //假如该物件带镜头移动，并且之前的物件不染指镜头，则让镜头移动
                        if (clrCameraTouchId < 0 || clrCameraTouchId == touch.fingerId)
                        {
                            if (touch.position.x <= cameraMoveMinArea)
                            {
                                cameraMoveV = (touch.position.x - cameraMoveMinArea) / 25f;
                                UniformMoveCamera(touch.fingerId);
                            }
                            else if (!isSBOpen && touch.position.x >= cameraMoveMaxArea)
                            {
                                cameraMoveV = (cameraMoveMinArea - (Screen.width - touch.position.x)) / 25f;
                                UniformMoveCamera(touch.fingerId);
                            }
                            else
                            {
                                //已经不再接触物件了，判断该物件是否和带镜头移动关联
                                clrCameraTouchId = -1;
                                cameraMoveType = CameraMoveType.Static;
                            }
                        }
                    }
                }
            }
            if (touchEvtData.canClrCameraMove)            //滑动屏幕的空白区域拖动场景
            {
                //更新当前速度以及目标点
                targetCameraX = cameraManager.CalculateX(targetCameraX - (touch.position.x - touchEvtData.lastTouchPos.x) * cameraManager.pixelWSize);
                cameraMoveType = CameraMoveType.Follow;
                touchEvtData.lastTouchPos = touch.position;
            }
        }

        private void UniformMoveCamera(int fingerId)
        {
            // Gives this finger camera control and switches to constant-speed movement with the
            // speed already set.
            clrCameraTouchId = fingerId;
            cameraMoveType = CameraMoveType.Uniform;
        }

        /**
        检测该项数据是否满足
        **/
        private bool CheckTouchCanClrCamera(TouchEventData touchEventData)
        {
            // Camera dragging is allowed only outside the box area, off box buttons, and either on
            // empty space or on an item that is neither draggable nor marked lockCamera.
            if (!touchEventData.inSBArea && !touchEventData.isClickSBBtn)
            {
                if (touchEventData.selectItem == null)
                {
                    return true;
                }
                else
                {
                    ItemData itemData = touchEventData.selectItem.itemData;
                    if (!itemData.canDrag && !itemData.lockCamera)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void TouchUp(Touch touch)
        {
            // Mirrors TouchMove. In a playable scene, release handling skips touches that began on
            // UI.
            if (touch.fingerId > 11)
            {
                return;
            }
            TouchEventData touchEvtData = touchEvtDatas[touch.fingerId];
            touchEvtData.curPos = cameraManager.camera.ScreenToWorldPoint(touch.position);
            if (canPlay)
            {
                if(!touchEvtData.isClickUI)
                {
                    TouchUpStorageBoxCheck(touch, touchEvtData);
                    TouchUpItemCheck(touch, touchEvtData);
                }
            }
            else
            {
                TouchUpItemCheck(touch, touchEvtData);
            }
        }

        private void TouchUpStorageBoxCheck(Touch touch, TouchEventData touchEventData)
        {
            // Lifting any finger releases box scrolling if that finger owned it.
            ReleaseClrStorageBoxTouch(touch.fingerId);
        }

        private void ReleaseClrStorageBoxTouch(int fingerId)
        {
            // On release, the target snaps to a resting Y from CalBoxStaticY, and the Elastic mode
            // eases the box there.
            if (clrStorageBoxTouchId == fingerId)
            {
                clrStorageBoxTouchId = -1;
                targetSBY = storageBox.CalBoxStaticY(targetSBY);
                sbMoveType = StorageBoxMoveType.Elastic;
            }
        }

        private void TouchUpItemCheck(Touch touch, TouchEventData touchEvtData)
        {
            // The finger that owned the camera releases it. If the last speed is above 15, the
            // camera coasts in Interia mode. Otherwise it applies the final drag delta in Follow
            // mode. Edge scrolling stops at once.
            if(clrCameraTouchId == touchEvtData.fingerId)
            {
                clrCameraTouchId = -1;
                if (touchEvtData.canClrCameraMove)    //将该物件的拖动关联取消
                {
                    if(Mathf.Abs(cameraMoveV) > 15)
                    {
                        cameraMoveType = CameraMoveType.Interia;
                    }
                    else
                    {
                        //更新当前速度以及目标点
                        targetCameraX = cameraManager.CalculateX(targetCameraX - (touch.position.x - touchEvtData.lastTouchPos.x) * cameraManager.pixelWSize);
                        cameraMoveType = CameraMoveType.Follow;
                    }
                }
                else
                {
                    cameraMoveType = CameraMoveType.Static;
                }
            }

            if (touchEvtData.selectItem != null)
            {
                // A non-draggable item also gets TouchUpOnSameItem when the finger lifts over the
                // same item, as a click. Every selected item then gets TouchUp, and the selection
                // is cleared.
                if (!touchEvtData.selectItem.itemData.canDrag)
                {
                    hit = Physics2D.Raycast(touchEvtData.curPos, Vector2.zero, 15, Layers.ITEM);
                    if (hit.collider != null)
                    {
                        BaseItem item = hit.collider.transform.parent.GetComponent<BaseItem>();
                        if (item == touchEvtData.selectItem)
                        {
                            item.TouchUpOnSameItem(touchEvtData);
                        }
                    }
                }
                touchEvtData.selectItem.TouchUp(touchEvtData);
                // An item touched in the box area that no longer sits on layer 9 is removed from
                // the box's own list.
                if (touchEvtData.inSBArea && touchEvtData.selectItem.archiveData.layer != 9)
                {
                    storageBox.RemoveItem(touchEvtData.selectItem);
                }
                touchEvtData.selectItem = null;
            }
        }


        /*** 画笔相关操作 ***/
        public void ChangeBrush(string id)
        {
            // Raises the brush whose id matches and lowers the others. The paint board takes the
            // raised brush's colour, or a zeroed Color32 if no brush matches.
            List<BaseItem> brushItems = GetItemsByScriptType((int)ItemType.PaintBrush);
            Color32 color = new Color32();
            for (int i = 0; i < brushItems.Count; i++)
            {
                BrushItem brushItem = (BrushItem)brushItems[i];
                if (brushItem.archiveData.itemData.id.Equals(id))
                {
                    brushItem.SetState(BrushItem.State.Up);
                    color = brushItem.paintColor;
                }
                else
                {
                    brushItem.SetState(BrushItem.State.Default);
                }
            }
            BaseItem paintBoardItem = GetItemByScriptType((int)ItemType.PaintBoard);
            if (paintBoardItem != null)
            {
                ((PaintBoardItem)paintBoardItem).paintColor = color;
            }

        }
        #endregion

        /*** 光照传感器相关操作 ***/
        [SerializeField]
        private LightManager light;
        /// <summary>
        /// Light level is basicLight + sunLight × sunPercent + the sum of open lamp values. For
        /// example 0.3 + 0.5 × 1 + 0.2 gives 1.0. InitItems passes 1 or 0 as the sun percent.
        /// </summary>
        private float sunPercent = 0;
        private float lampLight = 0;

        //根据太阳能板的接收量来改变阳光
        public void ChangeSunLight(float percent)
        {
            // Full sun (percent 1 or more) also hides the stars.
            sunPercent = percent;
            ResetLight();

            if (percent >= 1 && star != null)
            {
                star.SetStarVisible(false);
            }
        }

        //开灯
        public void OpenLamp(uint index, float val)
        {
            // Lamps are keyed by item index, so opening the same lamp again replaces its value
            // instead of adding a second one.
            if (!openLamps.ContainsKey(index))
            {
                openLamps.Add(index, val);
            }
            else
            {
                openLamps[index] = val;
            }
            UpdateLight();
        }

        public void CloseLamp(uint index)
        {
            // Closing a lamp that is not open changes nothing and skips the light update.
            if (openLamps.ContainsKey(index))
            {
                openLamps.Remove(index);
                UpdateLight();
            }
        }

        private Dictionary<uint, float> openLamps = new Dictionary<uint, float>();

        public void UpdateLight()
        {
            // Sums all open lamp values from zero each time, so the total cannot drift after
            // repeated opens and closes.
            lampLight = 0;
            foreach (KeyValuePair<uint, float> kv in openLamps)
            {
                lampLight += kv.Value;
            }
            ResetLight();
        }

        public void ResetLight()
        {
            light.SetSceneLight(mapData.basicLight + mapData.sunLight * sunPercent + lampLight);
        }

        public void ChangeSunState(bool isSun)
        {
            SetSunMoonEnviroment(isSun);
        }

        private void SetSunMoonEnviroment(bool isSun)
        {
            // Night sets up and shows the stars. Returning to sun does not hide them here;
            // ChangeSunLight hides them at full sun.
            if (!isSun && star != null)
            {
                star.InitStars();
                star.SetStarVisible(true);
            }
        }


        /*** 相机相关操作 ***/
        public enum CameraMoveType
        {
            Static,     //静态的
            Interia,    //惯性
            Uniform,    //匀速
            Follow,      //跟随
        }

        public enum StorageBoxCameraMoveType
        {
            Static,     	//静态的
            /// <summary>
            /// MoveRight is started by the Close button and lowers difValX to 0. MoveLeft is
            /// started by Open and raises it to 2.
            /// </summary>
            MoveRight,	    //向左边进入
            MoveLeft     	//向右边进入
        }

        /// <summary>
        /// Follow is used while a finger scrolls the box contents, and Elastic after release until
        /// the box settles.
        /// </summary>
        public enum StorageBoxMoveType
        {
            Static,     //静态的
            Follow,    	//跟随
            Elastic    	//弹动
        }

        /// <summary>
        /// 当相机改变时更新精灵
        /// </summary>
        public void OnCameraChange(float percent)
        {
            // Keeps the storage box on the camera's x and lets the map shift its layers by the
            // given percent. Either step is skipped when its object does not exist.
            if(storageBox != null)
            {
                storageBox.SetPositionX(cameraManager.cameraTrans.position.x);
            }
            if (map != null)
            {
                map.UpdateLayerPosition(percent);
            }
        }

        //游戏结束
        public void StopGame()
        {
            // Stops input and frame updates without removing items. Saving also stops, because
            // SaveMapArchive requires isGameStart.
            isGameStart = false;
        }

        /// <summary>
        /// 是否开始游戏
        /// </summary>
        /// <returns></returns>
        public bool IsGameStart()
        {
            return isGameStart;
        }

        /// <summary>
        /// 获取当前地图ID
        /// </summary>
        /// <returns></returns>
        public int GetMapId()
        {
            // Returns 0 when no map is loaded, for example after ClearScene.
            if(map != null)
            {
                return map.mapId;
            }
            return 0;
        }

        /// <summary>
        /// 获得镜头边界
        /// </summary>
        /// <returns></returns>
        public float GetMapBorder()
        {
            // Returns 0 when no map is loaded.
            if (map != null)
            {
                return map.sceneLayerBorder;
            }
            return 0;
        }

        /// <summary>
        /// 释放所有触摸控制
        /// </summary>
        public void ReleaseAllTouch()
        {
            // Sends TouchUp for every touch still down, then resets all 12 per-finger records, so
            // no selection or ownership flags survive. Only real touches get a TouchUp here, not a
            // held mouse button.
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);
                TouchUp(touch);
            }
            for(int i = 0; i < touchEvtDatas.Length; i++)
            {
                if(touchEvtDatas[i] != null)
                {
                    touchEvtDatas[i].Init(false);
                }
            }
        }

        /// <summary>
        /// 保存存档数据
        /// </summary>
        public void SaveMapArchive()
        {
            // Saves only after loading has finished and while items exist, together with the
            // camera x and the highest item index used.
            if (isGameStart && items.Count > 0)
            {
                model.SaveArchiveData(map.mapId, items, cameraManager.GetPosition().x, model.maxItemIndex);
            }
        }

        public BaseItem GetItem(uint index)
        {
            // Returns the first item with this index, or null.
            BaseItem item;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                if (item.archiveData.index == index)
                {
                    return item;
                }
            }
            return null;
        }

        public BaseItem GetItemById(string itemId)
        {
            // A null or empty id returns null without searching.
            if (!string.IsNullOrEmpty(itemId))
            {
                BaseItem item;
                for (int i = 0; i < items.Count; i++)
                {
                    item = items[i];
                    if (item.itemData.id.Equals(itemId))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public BaseItem GetItemByIdAndLayer(string itemId, int layer)
        {
            // Compares the item data's layer, not the archive layer the item currently sits on.
            BaseItem item;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                if (item.itemData.id.Equals(itemId) && item.itemData.layer == layer)
                {
                    return item;
                }
            }
            return null;
        }

        public List<BaseItem> GetItemByType(int type)
        {
            // Builds a new list each call, which is empty when nothing matches.
            List<BaseItem> sameTypeItems = new List<BaseItem>();
            BaseItem item;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                if (item.itemData.type == type)
                {
                    sameTypeItems.Add(item);
                }
            }
            return sameTypeItems;
        }

        public BaseItem GetItemByScriptType(int type)
        {
            // First item of this script type, or null.
            BaseItem item;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                if (item.itemData.scriptType == type)
                {
                    return item;
                }
            }
            return null;
        }

        public List<BaseItem> GetItemsByScriptType(int type)
        {
            // All items of this script type, in a new list.
            List<BaseItem> sameTypeItems = new List<BaseItem>();
            BaseItem item;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                if (item.itemData.scriptType == type)
                {
                    sameTypeItems.Add(item);
                }
            }
            return sameTypeItems;
        }

        public void AddItem(BaseItem item)
        {
            // Does not check for duplicates; InitItem checks indices before calling this.
            items.Add(item);
        }

        public bool RemoveItemByIndex(uint index, bool removeRelationship)
        {
            // A missing index gives null, so RemoveItem returns false.
            BaseItem removeItem = GetItem(index);
            return RemoveItem(removeItem, removeRelationship);
        }

        public bool RemoveItem(BaseItem item, bool removeRelationship)
        {
            // With removeRelationship, children are removed recursively, iterating backwards.
            // Links to the creator and to created items are removed, and broken links are reported
            // to the model as redundant data. Every finger's selection of this item is then
            // cleared, so later move or release events do not reach a destroyed item.
            if (item != null)
            {
                if (removeRelationship)
                {
                    for (int i = item.childItems.Count - 1; i >= 0; i--)
                    {
                        RemoveItem(item.childItems[i], removeRelationship);
                    }
                    if(item.archiveData.createParentIndex > 0)
                    {
                        BaseItem tempItem = GetItem(item.archiveData.createParentIndex);
                        if(tempItem != null)
                        {
                            tempItem.RemoveCreateItem(item);
                        }
                        else
                        {
                            model.CheckRedundantData(map.mapId, item.archiveData.createParentIndex, RedundantData.DataType.CreateIndex, item.archiveData.index, isElevatorExist, isEstateCarExist, isCableCarExist);
                        }
                    }
                    for (int i = item.archiveData.createIndexs.Count - 1; i >= 0; i--)
                    {
                        BaseItem tempItem = GetItem(item.archiveData.createIndexs[i]);
                        if (tempItem != null)
                        {
                            item.RemoveCreateItem(tempItem);
                        }
                        else
                        {
                            model.CheckRedundantData(map.mapId, item.archiveData.createIndexs[i], RedundantData.DataType.CreateParentIndex, item.archiveData.index, isElevatorExist, isEstateCarExist, isCableCarExist);
                        }
                    }
                }
                for(int i = 0; i < touchEvtDatas.Length; i++)
                {
                    TouchEventData data = touchEvtDatas[i];
                    if(data != null && data.selectItem == item)
                    {
                        data.selectItem = null;
                    }
                }
                // Returns false only for a null item.
                items.Remove(item);
                item.DestroySelf();
                return true;
            }
            return false;
        }

        public void CanTouch(bool val)
        {
            // Update converts input into touches only while this is true.
            canTouch = val;
        }

        public void ClearScene()
        {
            // Destroys every item object and clears the map and storage box. Both are set to null
            // so the next InitMap rebuilds them and reloads the box. Per-map state and the object
            // pools are reset last.
            audioManager.Clear();
            //卸载图片资源
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                {
                    Object.Destroy(items[i].gameObject);
                }
            }
            items.Clear();
            if (map != null)
            {
                map.ClearMap();
                map = null;
            }
            if (storageBox != null)
            {
                storageBox.Clear();
                storageBox = null;
            }
            InitData();
            Singleton<GamePoolManager>.Instance.ClearPerfabPool();
        }
    }
}
