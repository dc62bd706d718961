/*
 * Runs the example game as a console loop. It loads the game with the seed from the first argument
 * or the tick count, prints the usage, steps one frame and prints the state. Each input line then
 * either holds both axes for N frames or plays one touch for one frame, and the state is printed
 * again. A line matching neither prints the usage and steps nothing. Show reports the player,
 * paint levels, UI, camera and the nearest active pickup and gate.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

const string Usage = "type: key H V N (hold the axes at H and V for N frames) | touch Began|Moved|Stationary|Ended|Canceled X Y (one frame)";

Game.Load(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
Console.WriteLine(Usage);
Host.Step();
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries lets words be separated by more than one space.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 4 && words[0] == "key" && Number(words[1], out float h) && Number(words[2], out float v) && int.TryParse(words[3], out int frames))
    {
        Host.SetAxis("Horizontal", h);
        Host.SetAxis("Vertical", v);
        for (int i = 0; i < frames; i++)
            Host.Step();
        // The axes are zeroed so the next command starts with no keyboard input. A count of 0 or
        // less sets and clears them without stepping.
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }
    else if (words.Length == 4 && words[0] == "touch" && Enum.TryParse(words[1], true, out TouchPhase phase) && Number(words[2], out float x) && Number(words[3], out float y))
    {
        // Host clears touches at the end of each Step, so this touch lasts exactly one frame.
        Host.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
        Host.Step();
    }
    else
    {
        Console.WriteLine(Usage);
        continue;
    }
    Show();
}

static bool Number(string word, out float value)
{
    // The invariant culture keeps the dot as decimal separator whatever the machine's locale.
    return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}

static EnemyID Nearer(EnemyID nearest, EnemyID id, Vector2 player)
{
    // A null nearest takes the first id. On equal distances the strict comparison keeps the
    // earlier one.
    return nearest == null || Vector2.Distance(id.transform.position, player) < Vector2.Distance(nearest.transform.position, player) ? id : nearest;
}

static void Show()
{
    Vector2 player = Object.FindObjectOfType<Movement>().transform.position;
    SelfPaintColorData[] paint = ColorManager.instance.getPaintProgress();
    Transform panel = Object.FindObjectOfType<GUICanvas>().transform.Find("Panel");
    EnemyID pickup = null, gate = null;
    // Only objects active in the hierarchy are returned, so pooled pickups are skipped. Holes
    // count as gates and every other type as a pickup.
    foreach (EnemyID id in Object.FindObjectsOfType<EnemyID>())
        if (id.enemyType == EnemyType.Hole)
            gate = Nearer(gate, id, player);
        else
            pickup = Nearer(pickup, id, player);
    string shown = string.Format("frame {0} player {1} eye {2} paint {3} {4} {5} passed {6} text {7} joystick {8} stick {9} camera {10}",
        Host.frame, player, ColorManager.instance.eye.color, paint[0].visiblePaintlevel, paint[1].visiblePaintlevel, paint[2].visiblePaintlevel,
        GameManger.levelsPassed, panel.Find("Counter").GetComponent<Text>().text, panel.Find("Joystick").gameObject.activeInHierarchy ? "on" : "off",
        ((RectTransform)panel.Find("Joystick/Frame/Stick")).anchoredPosition, Object.FindObjectOfType<Camera>().transform.position);
    if (pickup != null)
        shown += string.Format(" pickup {0} {1}", pickup.enemyType, (Vector2)pickup.transform.position);
    if (gate != null)
    {
        SelfPaintColorData[] levels = gate.GetComponent<ColorGate>().colorData;
        shown += string.Format(" gate {0} {1} {2} {3}", (Vector2)gate.transform.position, levels[0].visiblePaintlevel, levels[1].visiblePaintlevel, levels[2].visiblePaintlevel);
    }
    Console.WriteLine(shown);
}
