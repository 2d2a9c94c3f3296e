/*
 * Storage box panel, loaded from a prefab and kept at the camera's right screen edge, with its
 * items stacked in one scrolled column. Init loads the prefab and dispatches LOAD_COMPLETE, and
 * SetScreenWidth must be called before SetPositionX. Items are laid out from the top at fixed
 * spacing. Scrolling moves the Items node: it is clamped loosely while dragging and strictly at
 * rest, and LatedUpdate hides items outside the visible height. The remaining methods toggle the
 * open, close, lock and floor children.
 */
using Game.Component;
using Game.Core;
using Game.Core.Loader;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Main.View
{
    /// <summary>
    /// 收纳箱：靠在屏幕右边缘，物件排成一列，可上下拖动
    /// </summary>
    public class StorageBox : EventDispatcher
    {
        public Transform storageBox;    //深度根节点
        public Transform itemTrans;     //物件节点
        public float difValX = 0;       //推入屏幕的距离：0关闭，2打开

        private const float HALF_WIDTH = 1f;
        private const float ITEM_SPACE = 1.5f;      //物件列的间隔
        private const float TOP_Y = 3.5f;           //第一个物件的位置
        private const float VIEW_HEIGHT = 7f;       //物件列的可见高度
        private const float OVER_Y = 1f;            //拖动时可超出两端的距离
        private float screenWidth;
        private List<BaseItem> items = new List<BaseItem>();
        private ResourceLoader loader;

        public void Init()
        {
            loader = new ResourceLoader("prefabs/storagebox", "storagebox.prefab", false);
            loader.Bind(LoadEvent.LOAD_COMPLETE, OnLoadComplete);
            loader.Load();
        }

        private void OnLoadComplete(BaseEvent evt)
        {
            storageBox = Object.Instantiate((GameObject)loader.resource).transform;
            itemTrans = storageBox.Find("Items");
            loader.Destroy();
            Dispatch(LoadEvent.LOAD_COMPLETE);
        }

        public void SetScreenWidth(float width)
        {
            screenWidth = width;
        }

        public void SetPositionX(float cameraX)
        {
            Vector3 pos = storageBox.position;
            // The box centre sits HALF_WIDTH beyond the right screen edge and moves left by
            // difValX; with camera 0, width 16 and difValX 2, x = 8 + 1 - 2 = 7.
            storageBox.position = new Vector3(cameraX + screenWidth / 2 + HALF_WIDTH - difValX, pos.y, pos.z);
        }

        //放在物件列的最上面
        public void AddItem(BaseItem item)
        {
            // Insertion at index 0 moves every existing item down one slot; the scroll is not
            // clamped here.
            items.Insert(0, item);
            UpdateStorageBoxItemPosition(false);
        }

        public void RemoveItem(BaseItem item)
        {
            items.Remove(item);
            // Reactivated because LatedUpdate may have hidden it while it was scrolled out of
            // view.
            item.gameObject.SetActive(true);
            UpdateStorageBoxItemPosition(false);
        }

        //收集物件节点下的物件
        public void InitStorageBoxItems()
        {
            items.Clear();
            // Only direct children that have a BaseItem are collected, in child order.
            for (int i = 0; i < itemTrans.childCount; i++)
            {
                BaseItem item = itemTrans.GetChild(i).GetComponent<BaseItem>();
                if (item != null)
                {
                    items.Add(item);
                }
            }
            UpdateStorageBoxItemPosition(true);
        }

        //排列物件列，isClampY：同时把滚动限制在两端之内
        public void UpdateStorageBoxItemPosition(bool isClampY)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Slot i sits at TOP_Y - i * ITEM_SPACE: 3.5, 2, 0.5, -1 and so on.
                items[i].SetLocalPosition(0, TOP_Y - i * ITEM_SPACE);
            }
            if (isClampY)
            {
                SetBoxY(CalBoxStaticY(GetBoxY()));
            }
        }

        public float GetBoxY()
        {
            return itemTrans.localPosition.y;
        }

        public void SetBoxY(float y)
        {
            itemTrans.localPosition = new Vector3(itemTrans.localPosition.x, y, itemTrans.localPosition.z);
        }

        //拖动时可超出两端OVER_Y
        public float CalBoxMoveY(float y)
        {
            // With 10 items the maximum is 13.5 - 7 = 6.5, so a drag ranges from -1 to 7.5.
            return Mathf.Clamp(y, -OVER_Y, GetMaxY() + OVER_Y);
        }

        public float CalBoxStaticY(float y)
        {
            return Mathf.Clamp(y, 0, GetMaxY());
        }

        private float GetMaxY()
        {
            // With 5 items, 6 - 7 is negative, so the limit is 0 and the column cannot scroll.
            return Mathf.Max(0, (items.Count - 1) * ITEM_SPACE - VIEW_HEIGHT);
        }

        public void IsOpen(bool isOpen)
        {
            // The Open child shows while the box is closed, and Close while it is open.
            storageBox.Find("Open").gameObject.SetActive(!isOpen);
            storageBox.Find("Close").gameObject.SetActive(isOpen);
        }

        public void IsLock(bool isLock)
        {
            storageBox.Find("BtnLock").gameObject.SetActive(isLock);
        }

        public void SetFloorVisible(bool isVisible)
        {
            storageBox.Find("Floor").gameObject.SetActive(isVisible);
        }

        public void SetFloorColliderEnabled(bool isEnabled)
        {
            storageBox.Find("Floor").GetComponent<BoxCollider2D>().enabled = isEnabled;
        }

        //只显示可见高度内的物件
        public void LatedUpdate()
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Item position inside the box after scrolling.
                float y = items[i].transform.localPosition.y + GetBoxY();
                // The visible band is centred at TOP_Y - VIEW_HEIGHT / 2 = 0 with a half height of
                // 3.5, so items with y from -3.51 to 3.51 show, including slots that lie exactly
                // on an edge.
                items[i].gameObject.SetActive(Mathf.Abs(y - (TOP_Y - VIEW_HEIGHT / 2)) <= VIEW_HEIGHT / 2 + 0.01f);
            }
        }

        public void Clear()
        {
            items.Clear();
            // Destroying the box also destroys the items parented under it.
            Object.Destroy(storageBox.gameObject);
        }
    }
}
