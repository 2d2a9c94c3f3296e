using BasicScript;
using Game.Component;
using Game.Main.Controller;
using Game.Main.Model;
using Game.Main.View;
using Game.Manager;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the game as the example does (a main camera and the SceneController) and plays it frame by frame.
    public abstract class GameTest : IDisposable
    {
        protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "playhouse-tests", Guid.NewGuid().ToString());
        protected Scene scene;
        protected SceneController controller;

        protected void Start(bool isPhone = false)
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "src", "Assets")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            Host.Reset(Path.Combine(root, "src", "Assets"), saveDir, 1280, 720, isPhone);
            // a start is a new process: every singleton is made again
            foreach (Type type in new[] { typeof(Scene), typeof(SceneModel), typeof(AudioManager), typeof(CameraManager), typeof(UIManager),
                typeof(DepthManager), typeof(AssetBundleManager), typeof(LightManager), typeof(GamePoolManager), typeof(SaveManager) })
            {
                typeof(Singleton<>).MakeGenericType(type).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            scene = Singleton<Scene>.Instance;
            GameObject cameraObj = new GameObject("Main Camera");
            cameraObj.AddComponent<Camera>().orthographicSize = 5;
            cameraObj.transform.position = new Vector3(0, 0, -10);
            controller = new GameObject("Main").AddComponent<SceneController>();
            WaitForMap();
        }

        protected void ChangeMap(int mapId)
        {
            controller.ChangeMap(mapId);
            WaitForMap();
        }

        private void WaitForMap()
        {
            for (int i = 0; i < 100 && !scene.IsGameStart(); i++)
            {
                Host.Frame();
            }
            Assert.True(scene.IsGameStart());
        }

        protected static float CamX
        {
            get { return Camera.main.transform.position.x; }
        }

        // The screen point of a world point, for the camera as it is now.
        protected static Vector3 S(float x, float y)
        {
            return new Vector3(640 + (x - CamX) * 72, 360 + y * 72, 0);
        }

        // Frames with the mouse as it is and these touches.
        protected static void Frames(int count, params Touch[] touches)
        {
            for (int i = 0; i < count; i++)
            {
                Host.SetInput(Input.mousePosition, Input.GetMouseButton(0), touches);
                Host.Frame();
            }
        }

        protected static void Press(bool isDown, Vector3 pos)
        {
            Host.SetInput(pos, isDown);
            Host.Frame();
        }

        protected static void Drag(params Vector3[] path)
        {
            foreach (Vector3 pos in path)
            {
                Press(true, pos);
            }
            Press(false, path[path.Length - 1]);
            Frames(2);
        }

        protected static void Tap(Vector3 pos)
        {
            Drag(pos);
        }

        protected static Touch Finger(int id, TouchPhase phase, Vector3 pos)
        {
            return new Touch { fingerId = id, phase = phase, position = pos };
        }

        protected BaseItem Item(string id)
        {
            return scene.GetItemById(id);
        }

        public void Dispose()
        {
            AppStore.isPaid = false;
            if (Directory.Exists(saveDir))
            {
                Directory.Delete(saveDir, true);
            }
        }
    }
}
