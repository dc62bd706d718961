/*
 * Builds the example game on top of Host. Load resets the host, seeds Random, names two user
 * layers, makes one prefab per paint pickup type plus the hole, registers Scene as scene 0 and
 * loads it. Scene creates the player with its eye, smoke and disabler children, then the colour
 * manager, sound, game manager, camera and background, and wires them together through public
 * fields. Canvas and Child build the named UI hierarchy that the game and the console's Show look
 * up by path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The editor's part: the project's layers, the prefabs and scene 0.
public static class Game
{
    /// <summary>
    /// Filled once per Load. Scene hands this same list to the game manager each time scene 0 is
    /// built, so a reload reuses the prefabs.
    /// </summary>
    static List<GameObject> prefabs;

    public static void Load(int seed)
    {
        Host.Reset();
        // Seeding here makes every later Random call repeat for the same seed. The tests load with
        // seed 1.
        Random.InitState(seed);
        Host.SetDpi(160);
        // User layers are copied from index 8, so "player" becomes layer 8 and "disabler" layer 9.
        // Scene reads them back with LayerMask.NameToLayer.
        Host.NameLayers("player", "disabler");
        prefabs = new List<GameObject>();
        // Walks the enum values from Rplus up to, but not including, Hole. The hole prefab is
        // added afterwards, so it is always the last entry.
        for (EnemyType type = EnemyType.Rplus; type < EnemyType.Hole; type++)
            prefabs.Add(Paint(type));
        prefabs.Add(Hole());
        Host.scenes[0] = Scene;
        Host.LoadScene(0);
    }

    static GameObject Paint(EnemyType type)
    {
        GameObject pickup = Host.Prefab(type.ToString());
        // Types pair up per colour because of the integer division: values 0 and 1 map to colour
        // 0, 2 and 3 to colour 1. The parity test below makes the even value of each pair the one
        // that increases paint, so value 3 gives colour 1 with increase false.
        PaintColor paint = (PaintColor)((int)type / 2);
        // Gives a pure red, green or blue sprite. A colour other than these three would come out
        // black.
        pickup.AddComponent<SpriteRenderer>().color = new Color(paint == PaintColor.Red ? 1 : 0, paint == PaintColor.Green ? 1 : 0, paint == PaintColor.Blue ? 1 : 0);
        pickup.AddComponent<CircleCollider2D>();
        pickup.AddComponent<EnemyID>().enemyType = type;
        CollectablePaint collectable = pickup.AddComponent<CollectablePaint>();
        collectable.increase = (int)type % 2 == 0;
        collectable.paint = paint;
        return pickup;
    }

    static GameObject Hole()
    {
        GameObject hole = Host.Prefab("Hole");
        hole.AddComponent<EnemyID>().enemyType = EnemyType.Hole;
        ParticleSystem particles = hole.AddComponent<ParticleSystem>();
        ColorGate gate = hole.AddComponent<ColorGate>();
        gate.randomColor = true;
        gate.boja = particles;
        hole.AddComponent<CircleCollider2D>();
        return hole;
    }

    /// <summary>
    /// Host.LoadScene runs this with Awake held back. Every field set here is therefore in place
    /// when the components wake.
    /// </summary>
    public static void Scene()
    {
        GameObject player = new GameObject("Player");
        player.layer = LayerMask.NameToLayer("player");
        // Under Host's physics, drag 1 divides the velocity by 1 + 1 × 0.02 = 1.02 each frame, so
        // the player slows once input stops.
        player.AddComponent<Rigidbody2D>().drag = 1;
        player.AddComponent<CircleCollider2D>();
        Movement movement = player.AddComponent<Movement>();
        GameObject eye = Child(player.transform, "Eye");
        SpriteRenderer eyeRenderer = eye.AddComponent<SpriteRenderer>();
        eye.AddComponent<EyeMove>().movement = movement;
        GameObject smoke = Child(player.transform, "Smoke");
        ParticleSystem smokeParticles = smoke.AddComponent<ParticleSystem>();
        smoke.AddComponent<ParticleSystemRenderer>();
        smoke.AddComponent<DisableInactiveParticles>();
        // A child of the player, whose Rigidbody2D makes Host count it as moving. Its radius of
        // 150 decides how far pickups can be before a trigger exit reaches them.
        GameObject disabler = Child(player.transform, "Disabler");
        disabler.layer = LayerMask.NameToLayer("disabler");
        disabler.AddComponent<CircleCollider2D>().radius = 150;

        ColorManager colorManager = new GameObject("ColorManager").AddComponent<ColorManager>();
        colorManager.smoke = smokeParticles;
        colorManager.eye = eyeRenderer;

        GameObject sound = new GameObject("Sound");
        AudioSource fxSource = sound.AddComponent<AudioSource>();
        sound.AddComponent<sound_fx_controller>().fxSource = fxSource;
        sound.AddComponent<SoundEventTrigger>();

        GameManger manager = new GameObject("GameManger").AddComponent<GameManger>();
        manager.enemyPrefabs = prefabs;
        manager.block = new GameObject("Block").transform;
        manager.player = movement;
        manager.guiCanvas = Canvas();

        GameObject camera = new GameObject("Camera");
        // A z of -10 keeps the camera off the 2D plane. The camera test expects z to stay there
        // while x and y follow the player.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>().target = player.transform;

        GameObject background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<SortingOrderProp>();
    }

    public static GUICanvas Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        // Passing true swaps in a RectTransform, which the cast below and Show's anchoredPosition
        // lookup depend on.
        Transform panel = Child(canvas.transform, "Panel", true).transform;
        Child(panel, "ColorBar", true);
        Transform frame = Child(Child(panel, "Joystick", true).transform, "Frame", true).transform;
        ((RectTransform)frame).sizeDelta = new Vector2(200, 200);
        Child(frame, "Stick", true);
        Child(panel, "Counter", true).AddComponent<Text>().text = "0";
        canvas.AddComponent<SwipeJoystick>();
        return canvas.AddComponent<GUICanvas>();
    }

    static GameObject Child(Transform parent, string name, bool rect = false)
    {
        GameObject child = new GameObject(name);
        // The RectTransform must replace the default Transform before the parent is set. In the
        // other order the parent's children would hold the discarded Transform, so Find would
        // return it and the casts to RectTransform would fail.
        if (rect)
            child.AddComponent<RectTransform>();
        child.transform.parent = parent;
        return child;
    }
}
