using BasicScript;
using Game.Component;
using Game.Main.Controller;
using Game.Main.Model;
using Game.Manager;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    // One test a job of the game, played through the start and the host's input.
    public class JobTests : GameTest
    {
        private UIManager ui
        {
            get { return Singleton<UIManager>.Instance; }
        }

        [Fact]
        public void StartBuildsMapOne()
        {
            Start();
            Assert.Equal(1, scene.GetMapId());
            Assert.IsType<BrushItem>(Item("brush_red"));
            Assert.IsType<ElevatorItem>(Item("elevator"));
            Assert.IsType<CharacterItem>(Item("character4"));
            BaseItem table = Item("table");
            Assert.Same(table, Item("cup").parentItem);
            // the "C" node hangs character1, which comes out of the box, on the table's place point
            Assert.Same(table, Item("character1").parentItem);
            Assert.Equal(-6, Item("character1").transform.position.x, 3);
            // the ball of the prefab is put back onto the table below it
            Assert.Same(table, Item("ball").parentItem);
            Assert.Equal(-1.5, Item("ball").transform.position.y, 3);
            Assert.Equal(0.9, Singleton<LightManager>.Instance.sceneLight, 3);
            Assert.True(Item("cup").transform.position.z < table.transform.position.z);
            Assert.False(ui.IsViewOpen(SceneController.LOCK_MASK));
        }

        [Fact]
        public void DraggingGroundScrollsTheMap()
        {
            Start();
            float cloudX = Item("cloud").transform.position.x;
            Vector3 from = S(0, 3.3f);
            Press(true, from);
            Press(true, from + new Vector3(300, 0, 0));
            Frames(30);
            Press(false, from + new Vector3(300, 0, 0));
            Frames(10);
            Assert.Equal(-300 / 72f, CamX, 2);
            float cloudMove = Item("cloud").transform.position.x - cloudX;
            Assert.InRange(cloudMove, CamX + 0.01f, -0.01f);
            Assert.Equal(CamX + 1280 / 72f / 2 + 1, Item("character4").transform.position.x, 3);
            // a flick coasts past where the finger left it, and stops at the map's border
            from = S(0, 3.3f);
            Drag(from, from + new Vector3(300, 0, 0));
            Frames(120);
            Assert.Equal(-(20 - 1280 / 72f / 2), CamX, 3);
            Assert.Equal(CamX, Singleton<CameraManager>.Instance.CalculateX(-100), 3);
        }

        [Fact]
        public void ItemsFollowTheFingerAndStandOnPlatforms()
        {
            Start();
            BaseItem cup = Item("cup");
            Drag(S(-6.8f, -1.25f), S(-3, -2.5f));
            Assert.Null(cup.parentItem);
            Assert.Equal(-3, cup.transform.position.x, 3);
            Assert.Equal(-2.75, cup.transform.position.y, 3);
            Drag(S(-3, -2.5f), S(-7, -1.9f));
            Assert.Same(Item("table"), cup.parentItem);
            Assert.Equal(-1.5, cup.transform.position.y, 3);
            // a tap on the toybox, which cannot be dragged, makes a ball
            BaseItem toybox = Item("toybox");
            Tap(S(-1, -2.5f));
            BaseItem ball = scene.GetItem(toybox.archiveData.createIndexs.Single());
            Assert.Equal("ball", ball.itemData.id);
            Assert.Equal(toybox.archiveData.index, ball.archiveData.createParentIndex);
            // held near the right edge, an item scrolls the camera
            Press(true, S(-7, -1.25f));
            for (int i = 0; i < 30; i++)
            {
                Press(true, new Vector3(1200, 300, 0));
            }
            Assert.True(CamX > 2);
            Press(false, new Vector3(1200, 300, 0));
            Assert.Equal(CamX + 560 / 72f, cup.transform.position.x, 0.2);
        }

        [Fact]
        public void StorageBoxOpensScrollsAndTakesCharacters()
        {
            Start();
            BaseItem top = Item("character8");
            Tap(S(8.59f, 0));
            Frames(40);
            Assert.Equal(7.89, top.transform.position.x, 2);
            // dragging in the box scrolls its column past the end, then it springs back
            Press(true, S(7.89f, 0));
            Press(true, S(7.89f, 1.5f));
            Press(true, S(7.89f, 3));
            Frames(40);
            Assert.Equal(6.5, top.transform.position.y, 2);
            Press(false, S(7.89f, 3));
            Frames(100);
            Assert.Equal(5.5, top.transform.position.y, 2);
            // the box is locked: its characters stay in it
            Assert.Equal(9, Item("character5").archiveData.layer);
            // a character dropped on the open box goes in, at the top of its column
            BaseItem character1 = Item("character1");
            Drag(S(-6, -0.9f), S(0, 0), S(7.89f, 0));
            Assert.Equal(9, character1.archiveData.layer);
            Assert.Equal(0, character1.archiveData.mapId);
            Assert.Equal(7.89, character1.transform.position.x, 2);
            Tap(S(6.59f, 0));
            Frames(40);
            Assert.Equal(9.89, top.transform.position.x, 2);
        }

        [Fact]
        public void UnpaidPurchaseLeavesEverythingLocked()
        {
            Start();
            Tap(S(8.59f, 0));
            Frames(40);
            Tap(S(7.89f, 4.5f));
            Assert.True(ui.IsViewOpen(SceneController.PURCHASE_VIEW));
            // the open view takes the touches
            Vector3 cupPos = Item("cup").transform.position;
            Drag(S(-6.8f, -1.25f), S(-3, -2.5f));
            Assert.Equal(cupPos, Item("cup").transform.position);
            controller.OnBuyClick();
            Assert.False(ui.IsViewOpen(SceneController.PURCHASE_VIEW));
            Assert.False(Singleton<SaveManager>.Instance.IsUnlock);
            ChangeMap(2);
            Assert.True(ui.IsViewOpen(SceneController.LOCK_MASK));
            Assert.True(ui.IsViewOpen(SceneController.PURCHASE_VIEW));
            controller.OnBuyClick();
            Assert.True(ui.IsViewOpen(SceneController.LOCK_MASK));
            // items do not answer, the camera does
            BaseItem seat = Item("seat");
            Vector3 seatPos = seat.transform.position;
            Vector3 from = S(0.5f, -1.9f);
            Press(true, from);
            Press(true, from + new Vector3(200, 0, 0));
            Frames(30);
            Press(false, from + new Vector3(200, 0, 0));
            Assert.Equal(seatPos, seat.transform.position);
            Assert.Equal(-200 / 72f, CamX, 2);
            ChangeMap(1);
            Assert.False(ui.IsViewOpen(SceneController.LOCK_MASK));
            Assert.False(ui.IsViewOpen(SceneController.PURCHASE_VIEW));
        }

        [Fact]
        public void PaidPurchaseUnlocksAtOnceAndLater()
        {
            Start();
            ChangeMap(2);
            AppStore.isPaid = true;
            controller.OnBuyClick();
            Assert.False(ui.IsViewOpen(SceneController.LOCK_MASK));
            Assert.True(Singleton<SaveManager>.Instance.IsUnlock);
            // a character dragged out of the open box comes into the map
            BaseItem character5 = Item("character5");
            Tap(S(8.59f, 0));
            Frames(40);
            Drag(S(7.89f, -0.4f), S(5, -0.4f), S(2, 0));
            Assert.Equal(0, character5.archiveData.layer);
            Assert.Equal(2, character5.archiveData.mapId);
            Assert.Equal(2, character5.transform.position.x, 2);
            AppStore.isPaid = false;
            Start();
            ChangeMap(2);
            Assert.False(ui.IsViewOpen(SceneController.LOCK_MASK));
        }

        [Fact]
        public void QuitSavesAndTheNextStartRestores()
        {
            Start();
            Drag(S(-6.8f, -1.25f), S(-3, -2.5f));
            Vector3 from = S(0, 3.3f);
            Drag(from, from - new Vector3(150, 0, 0));
            Frames(30);
            float cameraX = CamX;
            Host.Send("OnApplicationQuit");
            Start();
            Assert.Equal(cameraX, CamX, 3);
            BaseItem cup = Item("cup");
            Assert.Null(cup.parentItem);
            Assert.Equal(-3, cup.transform.position.x, 3);
            Assert.Equal(-2.75, cup.transform.position.y, 3);
            Assert.Same(Item("table"), Item("ball").parentItem);
            Assert.Equal(9, Item("character8").archiveData.layer);
        }

        [Fact]
        public void ChangingMapBringsOutItsCharacters()
        {
            Start();
            uint[] mapOneIndexes = new[] { "toybox", "table", "cup", "elevator" }.Select(id => Item(id).archiveData.index).ToArray();
            ChangeMap(2);
            Assert.Equal(2, scene.GetMapId());
            Assert.Null(Item("toybox"));
            BaseItem character3 = Item("character3");
            Assert.Equal(0, character3.archiveData.layer);
            Assert.Same(Item("table"), character3.parentItem);
            // new items take indexes above every character's and every saved item's
            uint[] mapTwoIndexes = new[] { "table", "elevator", "estatecar", "cablecar", "seat" }.Select(id => Item(id).archiveData.index).ToArray();
            Assert.All(mapTwoIndexes, index => Assert.True(index > mapOneIndexes.Max()));
            Assert.True(mapOneIndexes.Min() > 1000);
        }

        [Fact]
        public void VehiclesCarryTheirRidersToEveryMap()
        {
            Start();
            BaseItem character1 = Item("character1");
            Press(true, S(-6, -0.9f));
            for (int i = 0; i < 130; i++)
            {
                Press(true, new Vector3(1200, 300, 0));
            }
            Drag(S(14, -1.5f));
            Assert.Same(Item("elevator"), character1.parentItem);
            ChangeMap(2);
            Assert.Same(Item("elevator"), Item("character1").parentItem);
            Assert.Equal(-8, Item("character1").transform.position.x, 3);
            // the cars' prefabs give their first riders, with the box's character2 on the estate car's seat
            Assert.Same(Item("estatecar"), Item("seat").parentItem);
            Assert.Same(Item("seat"), Item("character2").parentItem);
            Assert.Same(Item("cablecar"), scene.GetItemsByScriptType(0).Single(item => item.itemData.id == "ball").parentItem);
            // arriving by a vehicle puts the camera on it and opens the elevator or drives the car in
            Singleton<SceneModel>.Instance.isElevatorTransfer = true;
            ChangeMap(1);
            Assert.Equal(20 - 1280 / 72f / 2, CamX, 3);
            Assert.False(Item("elevator").transform.Find("Door").gameObject.activeSelf);
            Assert.Same(Item("elevator"), Item("character1").parentItem);
            Singleton<SceneModel>.Instance.isEstateCarTransfer = true;
            ChangeMap(2);
            Assert.True(Item("estatecar").transform.position.x < -5);
            Frames(60);
            Assert.Equal(0, Item("estatecar").transform.position.x, 3);
        }

        [Fact]
        public void ItemCallsCreateChangeAndRemove()
        {
            Start();
            BaseItem juice = scene.CreateItem("juice", new Vector2(0, 0), 0);
            Assert.Same(juice, scene.GetItem(juice.archiveData.index));
            Assert.Equal(1, juice.archiveData.mapId);
            uint lampIndex = Item("lamp").archiveData.index;
            BaseItem lampOn = scene.ChangeItem(Item("lamp"), "lamp_on");
            Assert.Equal(lampIndex, lampOn.archiveData.index);
            Assert.Null(Item("lamp"));
            Assert.Null(scene.ChangeItem(Item("table"), "cup"));
            Assert.NotNull(scene.GetItemByIdAndLayer("cloud", 1));
            Assert.Equal(2, scene.GetItemsByScriptType((int)Game.Const.ItemType.PaintBrush).Count);
            // removing an item removes what it carries and its create links
            BaseItem toybox = Item("toybox");
            toybox.TouchUpOnSameItem(null);
            toybox.TouchUpOnSameItem(null);
            Assert.True(scene.RemoveItemByIndex(toybox.archiveData.createIndexs[0], true));
            Assert.Single(toybox.archiveData.createIndexs);
            BaseItem second = scene.GetItem(toybox.archiveData.createIndexs[0]);
            scene.RemoveItem(toybox, true);
            Assert.Equal(0u, second.archiveData.createParentIndex);
            scene.RemoveItem(Item("table"), true);
            Assert.Null(Item("cup"));
            Assert.Null(Item("character1"));
            scene.AttachItemToLayer(juice, 9);
            Assert.Equal(9, juice.archiveData.layer);
            Assert.Same(Item("character8").transform.parent, juice.transform.parent);
        }

        [Fact]
        public void ATapOnABrushLiftsItAndPaintsTheBoard()
        {
            Start();
            Tap(S(5, -2.3f));
            Assert.Equal(1, Item("brush_blue").transform.Find("Body").localPosition.y, 3);
            Assert.Equal(0.5, Item("brush_red").transform.Find("Body").localPosition.y, 3);
            Assert.Equal(255, ((PaintBoardItem)Item("board")).paintColor.b);
            Tap(S(4, -2.3f));
            Assert.Equal(0.5, Item("brush_blue").transform.Find("Body").localPosition.y, 3);
            Assert.Equal(1, Item("brush_red").transform.Find("Body").localPosition.y, 3);
            Assert.Equal(255, ((PaintBoardItem)Item("board")).paintColor.r);
            Assert.Equal(0, ((PaintBoardItem)Item("board")).paintColor.b);
        }

        [Fact]
        public void LightAddsBasicSunAndLamps()
        {
            Start();
            LightManager light = Singleton<LightManager>.Instance;
            GameObject stars = Item("star").transform.Find("Stars").gameObject;
            scene.ChangeSunLight(0.5f);
            Assert.Equal(0.3 + 0.6 * 0.5, light.sceneLight, 3);
            scene.ChangeSunState(false);
            Assert.True(stars.activeSelf);
            scene.ChangeSunLight(1);
            Assert.False(stars.activeSelf);
            // a tap on the sun brings the moon and the stars; a tap on the lamp lights it and makes it lamp_on
            Tap(S(4, 3.5f));
            Assert.Equal(0.3, light.sceneLight, 3);
            Assert.True(stars.activeSelf);
            Drag(S(0, 3.3f), S(0, 3.3f) - new Vector3(300, 0, 0));
            Frames(30);
            Tap(S(10, -2));
            Assert.Equal(0.3 + 0.3, light.sceneLight, 3);
            Assert.Null(Item("lamp"));
            // a later start keeps the moon, the stars and the lamp's light
            Host.Send("OnApplicationPause", true);
            Start();
            light = Singleton<LightManager>.Instance;
            Assert.Equal(0.3 + 0.3, light.sceneLight, 3);
            Assert.True(Item("star").transform.Find("Stars").gameObject.activeSelf);
            // a second tap puts the light and the lamp back
            Tap(S(10, -2));
            Assert.Equal(0.3, light.sceneLight, 3);
            Assert.NotNull(Item("lamp"));
        }

        [Fact]
        public void PhoneFingersTouchAtOnceAndSceneCallsAnswer()
        {
            Start(true);
            BaseItem cup = Item("cup");
            Vector3 cupFrom = S(-6.8f, -1.25f), cupTo = S(-3, -2.5f), groundFrom = S(0, 3.3f), groundTo = S(2, 3.3f);
            Frames(1, Finger(0, TouchPhase.Began, cupFrom), Finger(1, TouchPhase.Began, groundFrom));
            Frames(1, Finger(0, TouchPhase.Moved, cupTo), Finger(1, TouchPhase.Moved, groundTo));
            Frames(30, Finger(0, TouchPhase.Stationary, cupTo), Finger(1, TouchPhase.Stationary, groundTo));
            Assert.Equal(-2, CamX, 2);
            Assert.Equal(CamX - 3, cup.transform.position.x, 2);
            scene.ReleaseAllTouch();
            Assert.True(cup.CanTouch());
            Assert.Equal(20, scene.GetMapBorder());
            scene.CanTouch(false);
            Frames(1, Finger(0, TouchPhase.Began, S(-3, -2.5f)));
            Assert.True(cup.CanTouch());
            scene.StopGame();
            Assert.False(scene.IsGameStart());
            scene.ClearScene();
            Assert.Null(Item("cup"));
            Assert.Equal(0, scene.GetMapId());
        }
    }
}
