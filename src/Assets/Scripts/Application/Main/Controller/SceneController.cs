/*
 * Startup-scene component that binds the Scene singleton to itself, loads the map with id mapId in
 * Start, and forwards Unity's Update and LateUpdate to the scene on every frame. It opens and
 * closes the lock mask and the purchase view through the UIManager, and the purchase view follows
 * the mask. A successful purchase stores the unlock flag, unlocks the scene and closes the mask.
 * Changing maps saves, stops and clears the current scene before the next map is loaded. The map
 * archive is also saved when the app pauses or quits.
 */
using BasicScript;
using Game.Const;
using Game.Core;
using Game.Main.Model;
using Game.Main.View;
using Game.Manager;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Game.Main.Controller
{
    /// <summary>
    /// 场景控制器：启动场景的根节点，转发Unity的帧，打开锁定遮罩与购买界面，切换地图与保存
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        public const string LOCK_MASK = "LockMask";
        public const string PURCHASE_VIEW = "PurchaseView";
        private const string UNLOCK_PRODUCT = "unlock_all";

        public int mapId = 1;
        private Scene scene;
        private UIManager uiManager;

        private void Start()
        {
            // Set from Unity's mobile flag in Start, before the scene is set up and the map is
            // loaded.
            ClientConfig.PLATFORM = Application.isMobilePlatform ? PlatformType.Mobile : PlatformType.PC;
            scene = Singleton<Scene>.Instance;
            uiManager = Singleton<UIManager>.Instance;
            scene.SetController(this);
            scene.InitMap(Singleton<SceneModel>.Instance.GetMapData(mapId));
        }

        private void Update()
        {
            scene.Update();
        }

        private void LateUpdate()
        {
            scene.LateUpdate();
        }

        public void OnSceneInitComplete(BaseEvent evt)
        {
            // The scene accepts touches only after it reports that initialisation is complete.
            scene.CanTouch(true);
        }

        //锁定的地图显示遮罩，购买界面随遮罩打开和关闭
        public void SetLockMaskActive(bool isActive)
        {
            if (isActive)
            {
                uiManager.OpenView(LOCK_MASK);
            }
            else
            {
                uiManager.CloseView(LOCK_MASK);
            }
            OCPurchaseView(isActive, false);
        }

        //打开或关闭购买界面，isReleaseTouch：释放界面下的触摸
        public void OCPurchaseView(bool isOpen, bool isReleaseTouch)
        {
            if (isOpen)
            {
                uiManager.OpenView(PURCHASE_VIEW);
            }
            else
            {
                uiManager.CloseView(PURCHASE_VIEW);
            }
            if (isReleaseTouch)
            {
                scene.ReleaseAllTouch();
            }
        }

        //购买界面的购买按钮
        public void OnBuyClick()
        {
            if (AppStore.Purchase(UNLOCK_PRODUCT))
            {
                Singleton<SaveManager>.Instance.IsUnlock = true;
                scene.UnlockScene();
                SetLockMaskActive(false);
            }
            // The purchase view closes whether or not the purchase succeeded; on success the mask
            // closes as well.
            OCPurchaseView(false, false);
        }

        //地图菜单：保存并清理当前场景，加载另一张地图
        public void ChangeMap(int id)
        {
            // Saving comes first, because clearing removes the items that the archive of the map
            // being left is built from.
            scene.SaveMapArchive();
            scene.StopGame();
            scene.ClearScene();
            mapId = id;
            scene.InitMap(Singleton<SceneModel>.Instance.GetMapData(mapId));
        }

        private void OnApplicationPause(bool isPause)
        {
            // Only the pause saves; resuming does nothing.
            if (isPause)
            {
                scene.SaveMapArchive();
            }
        }

        private void OnApplicationQuit()
        {
            scene.SaveMapArchive();
        }
    }
}
