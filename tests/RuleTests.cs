/*
 * Checks game rules against a running scene built by the GameTest base: draw-order depth sorting,
 * which item a touch takes, how create links survive a map change, and how bad input is logged
 * while leaving the scene unchanged. Each test calls Start first, then drives the scene through
 * helpers such as Item, Frames, Finger and ChangeMap and asserts on item state.
 */
using BasicScript;
using Game.Component;
using Game.Const;
using Game.Manager;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The rules that the jobs rest on.
    public class RuleTests : GameTest
    {
        [Fact]
        public void DrawOrderGoesBackBehindOwnerAheadFrontAndHigherIsFurtherBack()
        {
            Start();
            Transform owner = new GameObject("owner").transform;
            // The owner's own depth system; the helper below gives each child its own system and
            // registers it under this one with a depth type.
            DepthSystem system = new DepthSystem(owner);
            Func<string, float, DepthType, Transform> add = (name, y, type) =>
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(owner);
                child.localPosition = new Vector3(0, y, 0);
                system.Add(new DepthSystem(child), type);
                return child;
            };
            Transform front = add("front", 0, DepthType.Front), ahead = add("ahead", 0, DepthType.Ahead);
            // The two Behind children differ only in y, so their order shows that the higher one
            // at y 1 goes further back than the lower one at y -1.
            Transform low = add("low", -1, DepthType.Behind), high = add("high", 1, DepthType.Behind), back = add("back", -5, DepthType.Back);
            DepthSystem nested = new DepthSystem(low);
            Transform onLow = new GameObject("onLow").transform;
            onLow.SetParent(low);
            // onLow is Front inside low's system, while low is Behind the owner, so it must still
            // end up behind the owner.
            nested.Add(new DepthSystem(onLow), DepthType.Front);
            new DepthSystem(new GameObject("layer").transform).Add(system, DepthType.Front);
            system.Sort(true);
            float[] z = { back.position.z, high.position.z, low.position.z, onLow.position.z, owner.position.z, ahead.position.z, front.position.z };
            // Matching its own descending sort means z never rises along the list from back to
            // front; ties would still pass, so the nested case is also checked strictly below.
            Assert.Equal(z.OrderByDescending(value => value), z);
            Assert.True(onLow.position.z > owner.position.z);
        }

        [Fact]
        public void ATouchTakesTheFrontItemOrOneNoOtherFingerHolds()
        {
            Start(true);
            BaseItem toybox = Item("toybox");
            BaseItem ball = scene.CreateItem("ball", new Vector2(-1, -3), 0);
            Singleton<DepthManager>.Instance.SortSceneLayer(true);
            Vector3 point = S(-1, -2.7f);
            // One finger begins where the ball lies in front of the toybox; the ball is taken, so
            // it reports it cannot be touched while the toybox still can.
            Frames(1, Finger(0, TouchPhase.Began, point));
            Assert.False(ball.CanTouch());
            Assert.True(toybox.CanTouch());
            // the ball in front is held, so a second finger on it takes the toybox behind
            Frames(1, Finger(0, TouchPhase.Stationary, point), Finger(1, TouchPhase.Began, point));
            Assert.False(toybox.CanTouch());
        }

        [Fact]
        public void CreateLinksToAnotherMapAreRemovedFromItsArchive()
        {
            Start();
            BaseItem toybox = Item("toybox");
            // Touching up on the toybox creates an item and records its index in createIndexs,
            // read back on the next line.
            toybox.TouchUpOnSameItem(null);
            BaseItem ball = scene.GetItem(toybox.archiveData.createIndexs[0]);
            // Attached to the elevator, the ball comes along to map 2, as the parent check after
            // the change shows.
            Item("elevator").AttachItem(ball, DepthType.Behind, BaseItem.AttachType.Place, false);
            ball.SetLayer(0, 101);
            ChangeMap(2);
            ball = scene.GetItem(ball.archiveData.index);
            Assert.Same(Item("elevator"), ball.parentItem);
            // The created ball still records the toybox as its creator after the move.
            Assert.Equal(toybox.archiveData.index, ball.archiveData.createParentIndex);
            // Removing it in the other map must also drop it from the toybox's archived create
            // list, checked after returning to map 1.
            scene.RemoveItem(ball, true);
            ChangeMap(1);
            Assert.Empty(Item("toybox").archiveData.createIndexs);
        }

        [Fact]
        public void ErrorPathsAreLoggedAndChangeNothing()
        {
            Start(true);
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Log output goes to Console, so it is captured here and restored in finally so later
            // tests still write to the real console.
            Console.SetOut(log);
            try
            {
                Assert.Null(scene.CreateItem("no_such_item", new Vector2(0, 0), 0));
                // A known name can still fail to create; the log must name it, and no such item
                // exists afterwards.
                Assert.Null(scene.CreateItem("seat", new Vector2(0, 0), 0));
                Assert.Contains("seat", log.ToString());
                Assert.Null(Item("seat"));
                // twelve fingers at once are more than the scene takes
                BaseItem cup = Item("cup");
                Frames(1, Enumerable.Range(0, 12).Select(id => Finger(id, TouchPhase.Began, S(-6.8f, -1.25f))).ToArray());
                // Had any of the twelve touches been taken, the cup would report it cannot be
                // touched, as in the touch test.
                Assert.True(cup.CanTouch());
                // a create list that names an item the config lacks: the map still loads
                Item("toybox").itemData.createIds = new[] { "ball", "no_such_item" };
                ChangeMap(1);
                Assert.Contains("no_such_item", log.ToString());
                Assert.NotNull(Item("toybox"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
