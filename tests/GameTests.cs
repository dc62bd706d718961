/*
 * Checks the example game end to end through Host. The constructor reloads the game with seed 1
 * and runs ten frames before each test. Helpers hold the axes, play single touches, move an object
 * onto the player and read paint levels. Host, Input, Time and the game's instance fields are
 * static, so parallel test runs are disabled and each test relies on the fresh Game.Load. The
 * tests cover steering by keys and swipes, the eye and camera, paint pickups and pooling, gates
 * and scene reload, spawning, the single canvas, smoke and the background layer.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly Movement player;
    readonly Rigidbody2D body;

    public GameTests()
    {
        Game.Load(1);
        // The first of these frames runs Start on every behaviour, and the rest give a few updates
        // before a test looks at the scene.
        Step(10);
        player = Object.FindObjectOfType<Movement>();
        body = player.GetComponent<Rigidbody2D>();
    }

    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
            Host.Step();
    }

    static void Hold(float horizontal, float vertical, int frames)
    {
        Host.SetAxis("Horizontal", horizontal);
        Host.SetAxis("Vertical", vertical);
        Step(frames);
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Host.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
        Step(1);
    }

    static EnemyID Pickup(EnemyType type)
    {
        return Object.FindObjectsOfType<EnemyID>().First(id => id.enemyType == type);
    }

    /// <summary>
    /// Moving the object onto the player and stepping once lets physics see the overlap and send
    /// OnTriggerEnter2D to both sides. A pair already in contact gets no second enter.
    /// </summary>
    void Enter(Component pickup)
    {
        pickup.transform.position = player.transform.position;
        Step(1);
    }

    static int Level(PaintColor paint)
    {
        return ColorManager.instance.getPaintProgress()[(int)paint].visiblePaintlevel;
    }

    [Fact]
    public void KeyboardMovesThePlayerAndDividesTwoAxes()
    {
        Hold(1, 0, 2);
        float straight = body.velocity.x;
        Assert.True(player.transform.position.x > 0);
        player.Stop();
        Hold(1, 1, 2);
        // The two-axis x velocity must equal the one-axis value divided by twoAxesInputDecreaser,
        // to five decimals.
        Assert.Equal(straight / player.twoAxesInputDecreaser, body.velocity.x, 5);
    }

    [Fact]
    public void SwipeJoystickShowsSteersAndHides()
    {
        Transform panel = Object.FindObjectOfType<GUICanvas>().transform.Find("Panel");
        RectTransform stick = (RectTransform)panel.Find("Joystick/Frame/Stick");
        Hold(1, 0, 10);
        // Only horizontal is cleared here; vertical is still 0 from Hold, so the touch is the sole
        // input.
        Host.SetAxis("Horizontal", 0);
        Touch(TouchPhase.Began, 100, 100);
        Assert.True(panel.Find("Joystick").gameObject.activeInHierarchy);
        // After ten frames moving right, beginning a touch is expected to show the joystick and
        // stop the player at once.
        Assert.Equal(0, body.velocity.x);

        Touch(TouchPhase.Moved, 300, 100);
        // A drag of 200 pixels from the touch start is expected to put the stick at 100, half the
        // 200-wide frame, while a later 10-pixel drag is expected to leave it at 0.
        Assert.Equal(100, stick.anchoredPosition.x, 3);
        Step(5);
        Assert.True(body.velocity.x > 0);

        Touch(TouchPhase.Moved, 110, 100);
        Assert.Equal(0, stick.anchoredPosition.x);

        Touch(TouchPhase.Moved, 300, 100);
        Touch(TouchPhase.Ended, 300, 100);
        Assert.False(panel.Find("Joystick").gameObject.activeInHierarchy);
        float released = body.velocity.x;
        Step(5);
        // With no input after release, drag 1 must lower the velocity.
        Assert.True(body.velocity.x < released);
    }

    [Fact]
    public void EyeFollowsTheAxes()
    {
        Hold(1, -1, 2);
        Vector3 eye = Object.FindObjectOfType<EyeMove>().transform.localPosition;
        // Axes of (1, -1) are expected to put the eye half a unit along each.
        Assert.Equal(0.5f, eye.x);
        Assert.Equal(-0.5f, eye.y);
    }

    [Fact]
    public void CameraComesOverThePlayer()
    {
        // 100 frames of diagonal input carry the player past x = 5. The 200 idle frames after them
        // give the camera time to come within one decimal place.
        Hold(1, 1, 100);
        Hold(0, 0, 200);
        Vector3 camera = Object.FindObjectOfType<Camera>().transform.position;
        Assert.True(player.transform.position.x > 5);
        Assert.Equal(player.transform.position.x, camera.x, 1);
        Assert.Equal(player.transform.position.y, camera.y, 1);
        Assert.Equal(-10, camera.z);
    }

    [Fact]
    public void PaintPickupsChangeLevelsAndAreReused()
    {
        SpriteRenderer eye = ColorManager.instance.eye;
        Assert.Contains(Object.FindObjectsOfType<EnemyID>(), id => id.enemyType != EnemyType.Hole);
        EnemyID first = Pickup(EnemyType.Rplus);
        Enter(first);
        // The first pickup entered is expected to disable itself without raising red. Only the
        // second raises red to 1, giving an eye red of 1/3, and Rminus then takes both back to 0.
        Assert.False(first.gameObject.activeInHierarchy);
        Assert.Equal(0, Level(PaintColor.Red));
        Enter(Pickup(EnemyType.Rplus));
        Assert.Equal(1, Level(PaintColor.Red));
        Assert.Equal(1f / 3, eye.color.r, 5);
        Enter(Pickup(EnemyType.Rminus));
        Assert.Equal(0, Level(PaintColor.Red));
        Assert.Equal(0, eye.color.r, 5);

        // At x = 250 every pickup lies outside the disabler. Two frames are expected to bring the
        // pooled first pickup back ahead of the player and leave exactly enemiesPerBlock pickups
        // beyond x = 150.
        player.transform.position = new Vector3(250, 0, 0);
        Hold(1, 0, 2);
        Assert.True(first.gameObject.activeInHierarchy);
        Assert.True(first.transform.position.x > 250);
        Assert.Equal(GameManger.instance.enemiesPerBlock, Object.FindObjectsOfType<EnemyID>().Count(id => id.transform.position.x > 150));
    }

    [Fact]
    public void PaintLevelsHoldAtTheirBounds()
    {
        ColorManager colors = ColorManager.instance;
        // Three decreases from 0 and ten increases check both bounds. Level and eye green are
        // expected to hold at 0 and at maxPaintLevel, with green 1.
        for (int i = 0; i < 3; i++)
            colors.pickUpCollectablePaint(false, PaintColor.Green);
        Assert.Equal(0, Level(PaintColor.Green));
        Assert.Equal(0, colors.eye.color.g);
        for (int i = 0; i < 10; i++)
            colors.pickUpCollectablePaint(true, PaintColor.Green);
        Assert.Equal(SelfPaintColorData.maxPaintLevel, Level(PaintColor.Green));
        Assert.Equal(1, colors.eye.color.g, 5);
    }

    [Fact]
    public void PickupLeavingTheDisablerIsPooled()
    {
        EnemyID pickup = Pickup(EnemyType.Bminus);
        // 1000 units is far outside the disabler's radius of 150, so this frame's trigger exit is
        // expected to deactivate the pickup.
        pickup.transform.position = new Vector3(1000, 0, 0);
        Step(1);
        Assert.False(pickup.gameObject.activeInHierarchy);
    }

    [Fact]
    public void MatchingGatePassesTheLevel()
    {
        GameManger manager = GameManger.instance;
        ColorGate gate = Object.FindObjectOfType<ColorGate>();
        Text counter = Object.FindObjectOfType<Text>();
        int passed = GameManger.levelsPassed;
        // With gate levels (0, 0, 1) the first entry is expected to fail: the level is not passed
        // and the player object stays the same.
        foreach (SelfPaintColorData data in gate.colorData)
            data.visiblePaintlevel = 0;
        gate.colorData[2].visiblePaintlevel = 1;
        Enter(gate);
        Assert.Equal(passed, GameManger.levelsPassed);
        Assert.Same(player, Object.FindObjectOfType<Movement>());

        // Moving the gate away for a frame sends a trigger exit and drops the contact. Without
        // this, the second Enter would find the pair still touching and send no new
        // OnTriggerEnter2D.
        gate.transform.position = new Vector3(50, 50, 0);
        Step(1);
        // With all three gate levels at 0, this entry is expected to pass.
        gate.colorData[2].visiblePaintlevel = 0;
        Transform block = manager.block;
        int pickups = Object.FindObjectsOfType<EnemyID>().Length;
        Enter(gate);
        Assert.Equal(passed + 1, GameManger.levelsPassed);
        Assert.Equal((passed + 1).ToString(), counter.text);
        // Passing reloads the scene at the end of the same Step. The old player is destroyed and
        // compares equal to null through Object's == operator, while the game manager survives,
        // rewired to the new player, canvas and a new block.
        Assert.True(player == null);
        Assert.Same(manager, GameManger.instance);
        Assert.Same(Object.FindObjectOfType<Movement>(), manager.player);
        Assert.Same(Object.FindObjectOfType<GUICanvas>(), manager.guiCanvas);
        Assert.True(manager.block != null && manager.block != block);
        // One more frame is expected to spawn more than 50 extra pickups in the new scene.
        Step(1);
        Assert.True(Object.FindObjectsOfType<EnemyID>().Length > pickups + 50);
    }

    [Fact]
    public void RandomGatesShowTheirLevels()
    {
        foreach (ColorGate gate in Object.FindObjectsOfType<ColorGate>())
        {
            Assert.All(gate.colorData, data => Assert.InRange(data.visiblePaintlevel, 0, 2));
            // Each gate's green start colour must equal its green level divided by maxPaintLevel.
            Assert.Equal((float)gate.colorData[1].visiblePaintlevel / SelfPaintColorData.maxPaintLevel, gate.boja.startColor.g);
        }
    }

    [Fact]
    public void SpawnerMovesAheadAndPlacesBatches()
    {
        Transform block = GameManger.instance.block;
        // Holding 0.9 is expected to leave the block at 0, while full input moves it to the
        // player's x plus worldSize.x, to three decimals.
        Hold(0.9f, 0, 5);
        Assert.Equal(0, block.position.x);
        Hold(1, 0, 1);
        Assert.Equal(player.transform.position.x + GameManger.instance.worldSize.x, block.position.x, 3);

        player.transform.position = new Vector3(190, 0, 0);
        Step(1);
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyID>(), id => id.transform.position.x > 200);
        // Crossing x = 200 between 190 and 210 is expected to place a batch beyond 200 with
        // exactly one gate active.
        player.transform.position = new Vector3(210, 0, 0);
        Step(1);
        Assert.Contains(Object.FindObjectsOfType<EnemyID>(), id => id.transform.position.x > 200);
        Assert.Single(Object.FindObjectsOfType<ColorGate>());
    }

    [Fact]
    public void SecondCanvasIsDestroyedAndTheFirstShowsTheColorBar()
    {
        GUICanvas second = null;
        // Scene 0 is replaced by one that builds a second canvas and is then reloaded. After one
        // frame the second canvas must be destroyed and the private static instance field must
        // hold the first.
        Host.scenes[0] = () => { Game.Scene(); second = Game.Canvas(); };
        Host.LoadScene(0);
        Step(1);
        GUICanvas first = GameManger.instance.guiCanvas;
        Assert.True(second == null);
        Assert.Same(first, typeof(GUICanvas).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        Assert.True(first.transform.Find("Panel/ColorBar").gameObject.activeInHierarchy);
        Assert.False(first.transform.Find("Panel/Joystick").gameObject.activeInHierarchy);
    }

    [Fact]
    public void SmokeShowsOnlyWhileParticlesLive()
    {
        ParticleSystem smoke = ColorManager.instance.smoke;
        Renderer renderer = smoke.GetComponent<ParticleSystemRenderer>();
        Assert.False(renderer.enabled);
        // A lifetime of 0.1 s is five 0.02 s frames. The renderer is expected on after one frame
        // and off again after ten more, 0.2 s.
        smoke.startLifetime = 0.1f;
        smoke.Emit(1);
        Step(1);
        Assert.True(renderer.enabled);
        Step(10);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void BackgroundTakesItsSortingLayer()
    {
        Assert.Equal("background", Object.FindObjectOfType<SortingOrderProp>().GetComponent<Renderer>().sortingLayerName);
    }
}
