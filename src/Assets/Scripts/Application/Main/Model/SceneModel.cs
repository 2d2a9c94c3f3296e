/*
 * Holds the parsed game config and the archive data of the current map. The constructor reads the
 * config from a Resources JSON text asset, and the lookups find items, maps and compose rules in
 * it. LoadArchiveData reads the map archive and the shared storage box, vehicle and index archives
 * through SaveManager, and restores each item's config data by its id. SaveArchiveData sorts the
 * scene's items back into those archives by layer and map id. CheckRedundantData clears a creation
 * link whose other end sits in an archive that is not loaded.
 */
using BasicScript;
using Game.Component;
using Game.Const;
using Game.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.Model
{
    /// <summary>
    /// 场景数据：配置与存档
    /// </summary>
    public class SceneModel
    {
        public List<ItemArchiveData> itemArchiveData = new List<ItemArchiveData>();
        public List<ItemArchiveData> storageboxData = new List<ItemArchiveData>();
        public List<ItemArchiveData> elevatorData = new List<ItemArchiveData>();
        public List<ItemArchiveData> estateCarData = new List<ItemArchiveData>();
        public List<ItemArchiveData> cableCarData = new List<ItemArchiveData>();
        /// <summary>
        /// True when the shared storage box archive existed at the last load.
        /// </summary>
        public bool isSBArchiveExist = false;
        public bool isEmptyScene = false;        //地图没有存档
        public bool isElevatorTransfer = false;  //乘坐电梯到达
        public bool isEstateCarTransfer = false;
        public bool isCableCarTransfer = false;
        public float cameraX = 0;
        /// <summary>
        /// Highest item index handed out so far; it is loaded from and saved to the index archive,
        /// which is shared by all maps.
        /// </summary>
        public uint maxItemIndex = MIN_ITEM_INDEX;

        private const uint MIN_ITEM_INDEX = 1000;   //角色的索引为其编号，物件索引在此之后生成
        private const string SB_ARCHIVE = "storagebox";
        private const string ELEVATOR_ARCHIVE = "elevator";
        private const string ESTATE_CAR_ARCHIVE = "estatecar";
        private const string CABLE_CAR_ARCHIVE = "cablecar";
        private const string INDEX_ARCHIVE = "index";

        private Config config;
        /// <summary>
        /// Read when the model is built, so SaveManager's singleton is created then if it does not
        /// exist yet.
        /// </summary>
        private SaveManager saveManager = Singleton<SaveManager>.Instance;

        /// <summary>
        /// Shape of the config JSON for JsonUtility; field names must match the JSON keys.
        /// </summary>
        [Serializable]
        private class Config
        {
            public List<ItemData> items;
            public List<ComposeData> composes;
            public List<MapData> maps;
        }

        /// <summary>
        /// Shape of every archive: map, storage box and vehicle archives use items (and cameraX for
        /// maps), while the index archive uses only maxItemIndex.
        /// </summary>
        [Serializable]
        private class Archive
        {
            public List<ItemArchiveData> items;
            public float cameraX;
            public uint maxItemIndex;
        }

        public SceneModel()
        {
            config = JsonUtility.FromJson<Config>(Resources.Load<TextAsset>("Config/config").text);
        }

        /// <summary>
        /// Empties the lists but leaves cameraX, the flags and maxItemIndex as they are.
        /// </summary>
        public void InitData()
        {
            itemArchiveData.Clear();
            storageboxData.Clear();
            elevatorData.Clear();
            estateCarData.Clear();
            cableCarData.Clear();
        }

        public ItemData GetItemData(string id)
        {
            // Returns the first match, or null for an unknown id.
            return config.items.Find(data => data.id == id);
        }

        public MapData GetMapData(int id)
        {
            return config.maps.Find(data => data.id == id);
        }

        //物件参与的合成，没有时为null
        public List<ComposeData> GetComposeData(string id)
        {
            List<ComposeData> list = config.composes.FindAll(data => data.id1 == id || data.id2 == id);
            // Gives null rather than an empty list; an item that appears only as id3 gets null.
            return list.Count > 0 ? list : null;
        }

        //原始角色的数据
        public ItemArchiveData GetItemArchiveData(string id)
        {
            // The storage box is searched first, so an item present in both lists is found there.
            return storageboxData.Find(data => data.itemData.id == id) ?? itemArchiveData.Find(data => data.itemData.id == id);
        }

        public uint GenerateItemIndex()
        {
            // Pre-increment: with maxItemIndex at 1000, the first index handed out is 1001, so
            // MIN_ITEM_INDEX itself is never used.
            return ++maxItemIndex;
        }

        //读取地图、收纳箱与载具的存档（收纳箱与载具各地图共用）
        public void LoadArchiveData(int mapId)
        {
            Archive archive = saveManager.Load<Archive>("map" + mapId);
            // With no map archive, the map counts as empty and the camera starts at x 0.
            isEmptyScene = archive == null;
            itemArchiveData = GetArchiveItems(archive);
            cameraX = archive != null ? archive.cameraX : 0;

            Archive sbArchive = saveManager.Load<Archive>(SB_ARCHIVE);
            isSBArchiveExist = sbArchive != null;
            storageboxData = GetArchiveItems(sbArchive);
            elevatorData = GetArchiveItems(saveManager.Load<Archive>(ELEVATOR_ARCHIVE));
            estateCarData = GetArchiveItems(saveManager.Load<Archive>(ESTATE_CAR_ARCHIVE));
            cableCarData = GetArchiveItems(saveManager.Load<Archive>(CABLE_CAR_ARCHIVE));

            Archive indexArchive = saveManager.Load<Archive>(INDEX_ARCHIVE);
            // Without an index archive, numbering restarts from MIN_ITEM_INDEX.
            maxItemIndex = indexArchive != null ? indexArchive.maxItemIndex : MIN_ITEM_INDEX;
        }

        //存档中只有物件ID，从配置取回物件数据
        private List<ItemArchiveData> GetArchiveItems(Archive archive)
        {
            // A missing archive gives an empty list, never null.
            if (archive == null)
            {
                return new List<ItemArchiveData>();
            }
            for (int i = 0; i < archive.items.Count; i++)
            {
                // An id that is not in the config leaves itemData null.
                archive.items[i].itemData = GetItemData(archive.items[i].id);
            }
            return archive.items;
        }

        //收纳箱物件、载具上的物件与地图物件分别存档，本地图没有的载具保留原存档
        public void SaveArchiveData(int mapId, List<BaseItem> items, float cameraX, uint maxItemIndex)
        {
            List<ItemArchiveData> mapItems = new List<ItemArchiveData>();
            List<ItemArchiveData> sbItems = new List<ItemArchiveData>();
            List<ItemArchiveData> elevatorItems = new List<ItemArchiveData>();
            List<ItemArchiveData> estateCarItems = new List<ItemArchiveData>();
            List<ItemArchiveData> cableCarItems = new List<ItemArchiveData>();
            for (int i = 0; i < items.Count; i++)
            {
                // The item's own archive object is stored, so the changes below also apply to the
                // live item.
                ItemArchiveData data = items[i].archiveData;
                // Only the id is serialized, so it is refreshed from the config data.
                data.id = data.itemData.id;
                if (data.layer == 9)
                {
                    //收纳箱中的物件保留其在地图上的位置
                    sbItems.Add(data);
                    continue;
                }
                // World and local positions are both read from the transform at save time.
                items[i].SetArchiveDataPosition(items[i].transform.position);
                data.localX = items[i].transform.localPosition.x;
                data.localY = items[i].transform.localPosition.y;
                // Items carried by a vehicle go to that vehicle's archive; all others go to this
                // map's archive.
                if (data.mapId == 101)
                {
                    elevatorItems.Add(data);
                }
                else if (data.mapId == 102)
                {
                    estateCarItems.Add(data);
                }
                else if (data.mapId == 103)
                {
                    cableCarItems.Add(data);
                }
                else
                {
                    mapItems.Add(data);
                }
            }

            SaveArchive("map" + mapId, mapItems, cameraX);
            // The storage box archive is rewritten on every save, even when it is empty.
            SaveArchive(SB_ARCHIVE, sbItems, 0);
            // A vehicle archive is written only when that vehicle is among the items; otherwise
            // the copy saved elsewhere stays untouched.
            if (items.Exists(item => item.itemData.scriptType == (int)ItemType.Elevator))
            {
                SaveArchive(ELEVATOR_ARCHIVE, elevatorItems, 0);
            }
            if (items.Exists(item => item.itemData.scriptType == (int)ItemType.EstateCar))
            {
                SaveArchive(ESTATE_CAR_ARCHIVE, estateCarItems, 0);
            }
            if (items.Exists(item => item.itemData.scriptType == (int)ItemType.CableCar))
            {
                SaveArchive(CABLE_CAR_ARCHIVE, cableCarItems, 0);
            }
            saveManager.Save(INDEX_ARCHIVE, new Archive { maxItemIndex = maxItemIndex });
        }

        private void SaveArchive(string name, List<ItemArchiveData> items, float cameraX)
        {
            saveManager.Save(name, new Archive { items = items, cameraX = cameraX });
        }

        //关联的另一端存于其他地图或不在场的载具存档中时，删除该关联并保存那份存档
        public void CheckRedundantData(int mapId, uint index, RedundantData.DataType type, uint removeIndex, bool isElevatorExist, bool isEstateCarExist, bool isCableCarExist)
        {
            // The candidates are every other map plus each archive of a vehicle that is absent;
            // with maps 1 to 3, on map 1 with only an elevator present, they are map2, map3,
            // estatecar and cablecar.
            List<string> names = config.maps.FindAll(data => data.id != mapId).ConvertAll(data => "map" + data.id);
            if (!isElevatorExist)
            {
                names.Add(ELEVATOR_ARCHIVE);
            }
            if (!isEstateCarExist)
            {
                names.Add(ESTATE_CAR_ARCHIVE);
            }
            if (!isCableCarExist)
            {
                names.Add(CABLE_CAR_ARCHIVE);
            }
            for (int i = 0; i < names.Count; i++)
            {
                Archive archive = saveManager.Load<Archive>(names[i]);
                // Archives that do not exist are skipped.
                ItemArchiveData data = archive != null ? archive.items.Find(item => item.index == index) : null;
                if (data != null)
                {
                    // For CreateIndex the found item is the creator, so removeIndex is dropped
                    // from its created list; for CreateParentIndex it is the created item, so its
                    // creator link is cleared.
                    if (type == RedundantData.DataType.CreateIndex)
                    {
                        data.createIndexs.Remove(removeIndex);
                    }
                    else
                    {
                        data.createParentIndex = 0;
                    }
                    saveManager.Save(names[i], archive);
                    // Only the first archive that holds the index is changed and saved.
                    return;
                }
            }
        }
    }
}
