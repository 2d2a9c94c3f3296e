// The host's part: plays Unity's role for the game on a console: the startup scene, the frames,
// the input from a script and the screen as text. Usage: Example [--phone] [--save DIR] [SCRIPT]
using BasicScript;
using Game.Component;
using Game.Main.Controller;
using Game.Main.Model;
using Game.Manager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using GameScene = Game.Main.View.Scene;

// With --phone, every scripted press becomes a touch for one finger instead of a mouse event.
bool isPhone = args.Contains("--phone");
int saveIndex = Array.IndexOf(args, "--save");
// The argument after --save names the save directory; without the flag, saves go to a PlayHouse
// folder under the user's local application data.
string saveDir = saveIndex >= 0 ? args[saveIndex + 1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayHouse");
// The script is the first argument that is neither a flag nor the directory after --save; with
// none, commands come from standard input.
string script = args.Where((arg, i) => !arg.StartsWith("--") && (saveIndex < 0 || i != saveIndex + 1)).FirstOrDefault();

string root = AppContext.BaseDirectory;
// Climbs from the executable's directory through its parents until one holds src/Assets, the asset
// root of the game.
while (!Directory.Exists(Path.Combine(root, "src", "Assets")))
{
    root = Path.GetDirectoryName(root.TrimEnd('/'));
}
Host.Reset(Path.Combine(root, "src", "Assets"), saveDir, 1280, 720, isPhone);

// The startup scene: a main orthographic camera and the object holding the SceneController.
GameObject cameraObj = new GameObject("Main Camera");
cameraObj.AddComponent<Camera>().orthographicSize = 5;
cameraObj.transform.position = new Vector3(0, 0, -10);
// This object's SceneController drives the game: its Start loads map 1 by default, and each frame
// reaches the scene through it.
SceneController controller = new GameObject("Main").AddComponent<SceneController>();
GameScene scene = Singleton<GameScene>.Instance;
UIManager ui = Singleton<UIManager>.Instance;
// Touches held between frames, keyed by finger id; Frame turns touches that have just begun or
// moved into Stationary ones and drops those that have ended.
Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();
// Last mouse position and button state; they are repeated on every frame until the next down, move
// or up command.
Vector3 mouse = new Vector3();
bool isMouseDown = false;
// Runs frames until the startup map has loaded, so that the first command acts on a ready scene.
WaitForMap();

TextReader input = script != null ? new StreamReader(script) : Console.In;
string line;
// One command per line, until the input ends or a line reads just quit.
while ((line = input.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and lines starting with # are skipped.
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    // Every word after the command must parse as an invariant-culture number, or float.Parse
    // throws; for example, "down 3.5 2" gives {3.5, 2}.
    float[] numbers = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
    switch (words[0])
    {
        case "down":
        case "move":
        case "up":
            // A third number picks the finger (default 0), and it is ignored on a PC; for example,
            // "move 400 300 1" moves finger 1 to (400, 300).
            Press(words[0], new Vector3(numbers[0], numbers[1], 0), numbers.Length > 2 ? (int)numbers[2] : 0);
            break;
        case "wait":
            // A fractional count rounds up: wait 2.5 runs frames for i = 0, 1 and 2, which is
            // three frames.
            for (int i = 0; i < numbers[0]; i++)
            {
                Frame();
            }
            break;
        case "map":
            // Only ids found in the map config are loaded; ChangeMap saves the current map before
            // it switches.
            if (Singleton<SceneModel>.Instance.GetMapData((int)numbers[0]) != null)
            {
                controller.ChangeMap((int)numbers[0]);
                WaitForMap();
            }
            else
            {
                Console.WriteLine("no map " + (int)numbers[0]);
            }
            break;
        case "buy":
            if (ui.IsViewOpen(SceneController.PURCHASE_VIEW))
            {
                controller.OnBuyClick();
                // One frame follows the purchase, so later commands see the state after it.
                Frame();
            }
            else
            {
                Console.WriteLine("no purchase view is open");
            }
            break;
        case "dump":
            Dump();
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            break;
    }
}
// The message matches SceneController's OnApplicationQuit handler, which saves the map archive.
Host.Send("OnApplicationQuit");
Console.WriteLine("quit: the map is saved in " + saveDir);

// One frame of input: on a PC the mouse (the finger is not used), on a phone one touch a finger.
void Press(string action, Vector3 position, int finger)
{
    // On a PC only the mouse changes: down and move hold the button, and up releases it.
    if (!isPhone)
    {
        mouse = position;
        isMouseDown = action != "up";
    }
    else
    {
        // Any action other than down or move, which can only be up here, ends the touch.
        TouchPhase phase = action == "down" ? TouchPhase.Began : action == "move" ? TouchPhase.Moved : TouchPhase.Ended;
        // Replaces any earlier touch of the same finger.
        fingers[finger] = new Touch { fingerId = finger, phase = phase, position = position };
    }
    Frame();
}

void Frame()
{
    Host.SetInput(mouse, isMouseDown, fingers.Values.ToArray());
    Host.Frame();
    // The values are copied to an array because the dictionary is changed inside the loop;
    // afterwards each Began, Moved or Ended phase has been seen for exactly one frame.
    foreach (Touch touch in fingers.Values.ToArray())
    {
        if (touch.phase == TouchPhase.Ended)
        {
            fingers.Remove(touch.fingerId);
        }
        else
        {
            fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, phase = TouchPhase.Stationary, position = touch.position };
        }
    }
}

void WaitForMap()
{
    int frames = 0;
    // Polls for at most 600 frames, so a map that never starts does not hang the run.
    for (; !scene.IsGameStart() && frames < 600; frames++)
    {
        Frame();
    }
    Console.WriteLine(scene.IsGameStart() ? $"map {scene.GetMapId()} is in after {frames} frames" : "the map did not load");
}

void Dump()
{
    foreach (GameObject go in Host.GetRootGameObjects())
    {
        DumpTree(go.transform, "");
    }
    Console.WriteLine("camera x: " + cameraObj.transform.position.x.ToString("F2", CultureInfo.InvariantCulture));
    Console.WriteLine("scene light: " + Singleton<LightManager>.Instance.sceneLight.ToString("F2", CultureInfo.InvariantCulture));
    Console.WriteLine("lock mask: " + (ui.IsViewOpen(SceneController.LOCK_MASK) ? "shown" : "hidden"));
    Console.WriteLine("purchase view: " + (ui.IsViewOpen(SceneController.PURCHASE_VIEW) ? "open" : "closed"));
}

void DumpTree(Transform trans, string indent)
{
    // An inactive object is skipped together with its whole subtree.
    if (trans.gameObject.activeSelf)
    {
        PaintBoardItem board = trans.GetComponent<PaintBoardItem>();
        // Paint boards also print their colour channels.
        string paint = board != null ? $" paint ({board.paintColor.r}, {board.paintColor.g}, {board.paintColor.b})" : "";
        Console.WriteLine(indent + trans.name + " " + trans.position + paint);
        for (int i = 0; i < trans.childCount; i++)
        {
            DumpTree(trans.GetChild(i), indent + "  ");
        }
    }
}
