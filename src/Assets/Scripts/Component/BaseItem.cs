/*
 * Base component of scene items. It holds the item's config and archive data, its parent and
 * carried children, and a DepthSystem for draw order. Attaching moves a child's transform under
 * this item, joins their depth systems and records the link in the archive node list for that
 * depth; detaching undoes all three. Touch handlers let one finger at a time lift, drag and drop
 * an item: a drop puts a character into an open storage box or stands the item on the nearest
 * platform below, and a click creates the next configured item. The nearest vehicle up the parent
 * chain decides which vehicle archive a carried item goes to.
 */
using BasicScript;
using Game.Const;
using Game.Main.Event;
using Game.Main.Model;
using Game.Main.View;
using Game.Manager;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 物件基类
    /// </summary>
    public class BaseItem : MonoBehaviour
    {
        //0：保持位置按深度放置；1：放置在放置点上；2：放置在物件中心
        public enum AttachType
        {
            Depth,
            Place,
            Center
        }

        public ItemData itemData;
        public ItemArchiveData archiveData;
        public BaseItem parentItem;
        public List<BaseItem> childItems = new List<BaseItem>();
        /// <summary>
        /// Created in Init; attaching, detaching and destroying keep it in step with the parent
        /// chain.
        /// </summary>
        public DepthSystem depthSystem;

        private const float PLATFORM_SEARCH_DEPTH = 20f;    //向下寻找平台的距离
        private int touchFingerId = -1;     //按住该物件的手指
        private Vector2 touchOffset;        //物件相对手指的位置

        //isInit：初始化数据，由调用者设置索引与地图
        public static ItemArchiveData CreateBasicData(ItemData itemData, int layer, float x, float y, bool isInit = false)
        {
            ItemArchiveData data = new ItemArchiveData();
            data.itemData = itemData;
            data.id = itemData.id;
            data.layer = layer;
            data.x = x;
            data.y = y;
            // Storage box items (layer 9) and data created with isInit keep mapId 0; all others
            // take the current scene map.
            if (!isInit && layer != 9)
            {
                data.mapId = Singleton<Scene>.Instance.GetMapId();
            }
            return data;
        }

        public virtual void Init(ItemArchiveData data)
        {
            archiveData = data;
            itemData = data.itemData;
            // Init must run before any attach or touch method, since they use archiveData and
            // depthSystem.
            depthSystem = new DepthSystem(transform);
        }

        public void SetPosition(float x, float y)
        {
            transform.position = new Vector3(x, y, transform.position.z);
        }

        public void SetLocalPosition(float x, float y)
        {
            transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        }

        public void SetLocalScale(Vector3 scale)
        {
            transform.localScale = scale;
        }

        //放入收纳箱：不属于任何地图
        public void SetLayer(int layer)
        {
            SetLayer(layer, 0);
        }

        /// <summary>
        /// Layer and map id pass down the whole carried subtree, so children always share their
        /// carrier's layer and archive.
        /// </summary>
        public void SetLayer(int layer, int mapId)
        {
            archiveData.layer = layer;
            archiveData.mapId = mapId;
            for (int i = 0; i < childItems.Count; i++)
            {
                childItems[i].SetLayer(layer, mapId);
            }
        }

        public void SetArchiveDataPosition(Vector3 pos)
        {
            archiveData.x = pos.x;
            archiveData.y = pos.y;
        }

        //按当前位置更新所有承载物件的存档位置
        public void ResetAllArchiveDataPosition()
        {
            for (int i = 0; i < childItems.Count; i++)
            {
                BaseItem child = childItems[i];
                // Recursion updates every descendant, not only the direct children.
                child.SetArchiveDataPosition(child.transform.position);
                child.archiveData.localX = child.transform.localPosition.x;
                child.archiveData.localY = child.transform.localPosition.y;
                child.ResetAllArchiveDataPosition();
            }
        }

        //isRecord：是否记入子节点存档
        public void AttachItem(BaseItem child, DepthType depthType, AttachType attachType, bool isRecord)
        {
            // Detaching first removes the earlier parent's child entry and node records, so an
            // item has at most one carrier.
            child.Detach();
            child.parentItem = this;
            childItems.Add(child);
            // SetParent keeps the world position by default, so Depth attachments stay where they
            // are.
            child.transform.SetParent(transform);
            depthSystem.Add(child.depthSystem, depthType);

            Transform placePoint = transform.Find("PlacePoint");
            // Place without a PlacePoint child keeps the position, as Depth does.
            if (attachType == AttachType.Place && placePoint != null)
            {
                child.SetPosition(placePoint.position.x, placePoint.position.y);
            }
            else if (attachType == AttachType.Center)
            {
                child.SetPosition(transform.position.x, transform.position.y);
            }

            List<ChildNodeData> nodes = GetNodes(depthType);
            // A second record for the same child index is not added.
            if (isRecord && !nodes.Exists(node => node.index == child.archiveData.index))
            {
                nodes.Add(new ChildNodeData(child.archiveData.index, (int)attachType));
            }
        }

        private void Detach()
        {
            if (parentItem != null)
            {
                parentItem.childItems.Remove(this);
                // The index is removed from all four node lists, because the depth type used for
                // the attachment is not kept.
                foreach (DepthType type in new[] { DepthType.Front, DepthType.Ahead, DepthType.Behind, DepthType.Back })
                {
                    parentItem.GetNodes(type).RemoveAll(node => node.index == archiveData.index);
                }
                parentItem = null;
            }
        }

        private List<ChildNodeData> GetNodes(DepthType depthType)
        {
            if (depthType == DepthType.Front)
            {
                // Node lists are created on first use, so archives loaded without them still work.
                return archiveData.frontNodes ?? (archiveData.frontNodes = new List<ChildNodeData>());
            }
            else if (depthType == DepthType.Ahead)
            {
                return archiveData.aheadNodes ?? (archiveData.aheadNodes = new List<ChildNodeData>());
            }
            else if (depthType == DepthType.Behind)
            {
                return archiveData.behindNodes ?? (archiveData.behindNodes = new List<ChildNodeData>());
            }
            return archiveData.backNodes ?? (archiveData.backNodes = new List<ChildNodeData>());
        }

        //被其他手指按住时不能触摸
        public bool CanTouch()
        {
            return touchFingerId < 0;
        }

        public void TouchDown(TouchEventData touchEvtData)
        {
            touchFingerId = touchEvtData.fingerId;
            // The offset from the finger to the item keeps the item from jumping onto the finger
            // while it is dragged.
            touchOffset = new Vector2(transform.position.x - touchEvtData.curPos.x, transform.position.y - touchEvtData.curPos.y);
            if (itemData.canDrag && archiveData.layer != 9)
            {
                //拿起：从父物件取下，放回所在层
                Detach();
                Singleton<Scene>.Instance.AttachItemToLayer(this, archiveData.layer);
            }
        }

        public void TouchMove(TouchEventData touchEvtData)
        {
            if (itemData.canDrag)
            {
                // Items that cannot be dragged still hold the finger but never move.
                SetPosition(touchEvtData.curPos.x + touchOffset.x, touchEvtData.curPos.y + touchOffset.y);
            }
        }

        //松手：角色放入打开的收纳箱，放在平台上，否则留在原地
        public void TouchUp(TouchEventData touchEvtData)
        {
            // Cleared first, so the item is free again whatever follows.
            touchFingerId = -1;
            if (itemData.canDrag && archiveData.layer != 9)
            {
                // A ray with zero direction tests only the point under the finger against the
                // storage box layer; a hit on Floor does not count as a drop into the box.
                RaycastHit2D hit = Physics2D.Raycast(touchEvtData.curPos, Vector2.zero, 15, Layers.STORAGE_BOX);
                if (itemData.scriptType == (int)ItemType.Character && hit.collider != null && !hit.collider.name.Equals("Floor"))
                {
                    Singleton<Scene>.Instance.AttachItemToLayer(this, 9);
                }
                else if (itemData.placeType != PlaceType.None)
                {
                    // Depth 0 tests only the drop height itself.
                    StandOnPlatform(0);
                }
            }
            // Both layers are sorted again after every release, even when the item cannot be
            // dragged.
            Singleton<DepthManager>.Instance.SortSceneLayer(true);
            Singleton<DepthManager>.Instance.SortStorageBoxLayer(true);
        }

        //点击：依次生成createIds中的物件
        public virtual void TouchUpOnSameItem(TouchEventData touchEvtData)
        {
            // The count of items already created is the index of the next createId; with three ids
            // and two created, this click creates the third, and later clicks do nothing.
            if (itemData.createIds != null && archiveData.createIndexs.Count < itemData.createIds.Length)
            {
                BaseItem item = Singleton<Scene>.Instance.CreateItem(itemData.createIds[archiveData.createIndexs.Count], transform.position, archiveData.layer);
                // When CreateItem returns null nothing is recorded, so the next click tries the
                // same id again.
                if (item != null)
                {
                    item.archiveData.createParentIndex = archiveData.index;
                    archiveData.createIndexs.Add(item.archiveData.index);
                }
            }
        }

        //删除与生成物件的双向关联
        public void RemoveCreateItem(BaseItem item)
        {
            archiveData.createIndexs.Remove(item.archiveData.index);
            // Set to 0, the value CheckRedundantData also uses for a cleared creator link.
            item.archiveData.createParentIndex = 0;
        }

        //放回下方的平台，载具上的物件（地图ID大于100）由载具放置
        public void PutBackPlatform()
        {
            if (archiveData.mapId <= 100)
            {
                StandOnPlatform(PLATFORM_SEARCH_DEPTH);
            }
        }

        //在脚下depth距离内寻找最近的平台（带放置点的物件）并站上去
        private void StandOnPlatform(float depth)
        {
            Vector3 pos = transform.position;
            // Scans downwards in steps of 0.1 from the item's own height, testing one point per
            // step.
            for (float y = pos.y; y >= pos.y - depth; y -= 0.1f)
            {
                RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(pos.x, y), Vector2.zero, 15, Layers.ITEM);
                for (int i = 0; i < hits.Length; i++)
                {
                    // The hit collider belongs to a child object, so the BaseItem is read from its
                    // parent.
                    BaseItem platform = hits[i].collider.transform.parent.GetComponent<BaseItem>();
                    Transform placePoint = platform != null ? platform.transform.Find("PlacePoint") : null;
                    // A platform qualifies only if it has a PlacePoint, is on the same layer and
                    // is neither this item nor carried by it, which would form a parent loop.
                    if (placePoint != null && platform.archiveData.layer == archiveData.layer && !platform.IsCarriedBy(this))
                    {
                        //载具直接承载的物件按载具存档，不记为子节点
                        int vehicleMapId = platform.GetVehicleMapId();
                        // isRecord is false only when the platform is itself a vehicle with no
                        // parent.
                        platform.AttachItem(this, DepthType.Front, AttachType.Depth, vehicleMapId == 0 || platform.parentItem != null);
                        // Only the height snaps to the place point; x stays at the drop position.
                        SetPosition(pos.x, placePoint.position.y);
                        if (vehicleMapId > 0)
                        {
                            // On a vehicle, the whole carried subtree switches to the vehicle's
                            // archive id.
                            SetLayer(archiveData.layer, vehicleMapId);
                        }
                        return;
                    }
                }
            }
        }

        private bool IsCarriedBy(BaseItem item)
        {
            // The walk starts at this item, so an item counts as carrying itself.
            for (BaseItem temp = this; temp != null; temp = temp.parentItem)
            {
                if (temp == item)
                {
                    return true;
                }
            }
            return false;
        }

        //所在载具的存档地图ID：101=电梯，102=游览车，103=索道，不在载具上为0
        private int GetVehicleMapId()
        {
            // The nearest vehicle up the chain wins, and this item itself is checked first.
            for (BaseItem temp = this; temp != null; temp = temp.parentItem)
            {
                if (temp.itemData.scriptType == (int)ItemType.Elevator)
                {
                    return 101;
                }
                else if (temp.itemData.scriptType == (int)ItemType.EstateCar)
                {
                    return 102;
                }
                else if (temp.itemData.scriptType == (int)ItemType.CableCar)
                {
                    return 103;
                }
            }
            return 0;
        }

        public virtual void ResetState()
        {
            // Releases any finger hold, so the item can be touched again.
            touchFingerId = -1;
        }

        public void DestroySelf()
        {
            // Unlinks the item from its parent and from the depth order before the GameObject is
            // destroyed; carried children are transform children and are destroyed with it.
            Detach();
            depthSystem.Remove();
            Destroy(gameObject);
        }
    }
}
