/*
 * Drives the props, hazards and enemies of scene "1". Each test builds objects with Thing,
 * Game.Make or the local Prefab helper and wires their public fields. It then advances frames or
 * seconds and checks transforms, velocities, animator flags and object counts. Count tallies live
 * objects by exact name, so spawned copies are counted under their "(Clone)" names, apart from the
 * originals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Play
{
    public WorldTests()
    {
        Load("1");
    }

    static T With<T>(GameObject thing) where T : Component => thing.GetComponent<T>();

    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // Prefabs get a circle collider, a 2D body and an animator, plus an optional tag such as
        // "Bomb".
        var prefab = Host.Prefab(name, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Animator));
        prefab.tag = tag;
        return prefab;
    }

    [Fact]
    public void ALeverOpensItsTrapDoorsAndStartsItsWheelsOnce()
    {
        var lever = Thing("Lever", 2f, 1f);
        Game.Make("LeverHandle", lever.transform, 0f, 0f);
        lever.AddComponent<Lever>().lever_id = 1;
        // Both doors and both wheels are wired with ids 1 and 2, while the lever has id 1, so only
        // the first of each should react.
        var doors = new[] { 1, 2 }.Select(id => Thing("TrapDoor", 4f, 1f, typeof(TrapDoor))).ToArray();
        var wheels = new[] { 1, 2 }.Select(id => Thing("Wheel", 6f, 1f, typeof(Wheel2))).ToArray();
        for (int i = 0; i < 2; i++)
        {
            (With<TrapDoor>(doors[i]).trapDoorID, With<Wheel2>(wheels[i]).wheelID) = (i + 1, i + 1);
            (With<Wheel2>(wheels[i]).angle, With<Wheel2>(wheels[i]).dir) = (90f, 1f);
        }
        // A touch by the ground must leave the lever untriggered; only the player's touch counts.
        Touch(lever, GameObject.Find("Ground"));
        Assert.False(With<Wheel2>(wheels[0]).activated);
        Touch(lever, Player);
        // Door 1 swings to 270°, door 2 stays at 0°, and the handle turns to 60°.
        Assert.Equal(270f, doors[0].transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(0f, doors[1].transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(60f, lever.transform.Find("LeverHandle").localRotation.eulerAngles.z, 2);
        Assert.True(With<AudioSource>(lever).isPlaying);
        // Wheel 1, set to turn 90° in direction 1, must finish within 4 s and then hold still;
        // wheel 2 never activates.
        Seconds(4f);
        float turned = wheels[0].transform.rotation.eulerAngles.z;
        Assert.InRange(turned, 89f, 91f);
        Seconds(1f);
        Assert.Equal(turned, wheels[0].transform.rotation.eulerAngles.z);
        Assert.False(With<Wheel2>(wheels[1]).activated);
        // With door 1 reset, a second touch must not open it again, so the lever acts only once.
        doors[0].transform.localRotation = Quaternion.identity;
        Touch(lever, Player);
        Assert.Equal(0f, doors[0].transform.localRotation.eulerAngles.z, 2);
        var wheel = Thing("Spinner", 8f, 1f, typeof(Wheel));
        With<Rigidbody2D>(wheel).angularVelocity = -100f;
        Host.Frame();
        // A plain Wheel spinning at −100 must be held to −30 after one frame.
        Assert.Equal(-30f, With<Rigidbody2D>(wheel).angularVelocity);
    }

    [Fact]
    public void ACannonTurnsFiresAndShootsPinsWhileFiring()
    {
        var cannon = Thing("Cannon", 10f, 1f);
        Game.Make("Barrel", cannon.transform, 0f, 0f);
        Game.Make("Muzzle", cannon.transform, 0f, 1f);
        var script = cannon.AddComponent<Cannon>();
        (script.pin, script.cannonTr, script.spawnPoint) = (Prefab("Pin"), cannon.transform.Find("Barrel"), cannon.transform.Find("Muzzle"));
        script.pin.AddComponent<Pin>();
        Seconds(4f);
        // After 4 s the Fire flag is set and the barrel angle lies between 0° and 50°.
        Assert.True(With<Animator>(cannon).GetBool("Fire"));
        float angle = script.cannonTr.rotation.eulerAngles.z;
        Assert.InRange(angle, 0f, 50f);
        script.fire = true;
        Seconds(0.9f);
        // With fire on, 0.9 s yields two pins, each turned 90° past the barrel and moving at speed
        // 2.
        Assert.Equal(2, Count("Pin(Clone)"));
        var pin = GameObject.Find("Pin(Clone)");
        Assert.Equal(90f + angle, pin.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(2f, With<Rigidbody2D>(pin).velocity.magnitude, 3);
    }

    [Fact]
    public void APinHurtsThePlayerOrIsGoneThreeSecondsAfterAHit()
    {
        var pins = Enumerable.Range(0, 2).Select(i => Thing("Pin", 0f, 1f, typeof(Pin))).ToArray();
        Seconds(1f);
        Touch(pins[0], Player);
        var dot = Object.Instantiate(Game.Dot);
        // One pin touches the player and the other is hit by a Dot, which must make it ignore the
        // dot's collider from then on.
        pins[1].SendMessage("OnCollisionEnter2D", new Collision2D(dot.GetComponent<Collider2D>(), new Vector2(0f, 0f)));
        Host.Frame();
        Assert.Equal(90f, Player.GetComponent<PlayerHealth>().health);
        // One pin is gone at once. The other disappears exactly 3 s after its hit: present at 2.9
        // s, gone at 3.0 s.
        Assert.Equal(1, Count("Pin"));
        Assert.True(Physics2D.GetIgnoreCollision(dot.GetComponent<Collider2D>(), With<Collider2D>(pins[1])));
        Seconds(2.9f);
        Assert.Equal(1, Count("Pin"));
        Seconds(0.1f);
        Assert.Equal(0, Count("Pin"));
    }

    [Fact]
    public void ABombHitHardBlowsUpHurtingThePlayerAndBreakingBlocks()
    {
        var bomb = Thing("Bomb", 3f, 1f, typeof(Bomb));
        var wall = Game.Make("Wall", null, 5f, 1f);
        var block = Thing("Block", 5f, 2f, typeof(BreakableBlock));
        block.transform.SetParent(wall.transform);
        Hit(bomb, Player, 7f);
        // A relative speed of 7 leaves the bomb quiet and 8 sets Boom, so the threshold lies
        // between them.
        Assert.False(With<Animator>(bomb).GetBool("Boom"));
        Hit(bomb, Player, 8f);
        Assert.True(With<Animator>(bomb).GetBool("Boom"));
        Seconds(1f);
        Touch(bomb, Player);
        Touch(bomb, block);
        // After the player and the block have touched the bomb, setting boom and running two
        // frames must destroy it. This costs 15 health, detaches the block from the wall and gives
        // it a body, and the block itself is gone 3 s later.
        With<Bomb>(bomb).boom = true;
        Host.Frame(2);
        Assert.Null(GameObject.Find("Bomb"));
        Assert.Equal(85f, Player.GetComponent<PlayerHealth>().health);
        Assert.Null(block.transform.parent);
        Assert.NotNull(block.GetComponent<Rigidbody2D>());
        Seconds(3f);
        Assert.True(block == null);
    }

    [Fact]
    public void ABlockHitHardBreaksFree()
    {
        var block = Thing("Block", 5f, 2f, typeof(BreakableBlock));
        block.transform.SetParent(Game.Make("Wall", null, 5f, 1f).transform);
        // A hit at 10 leaves the block in its wall; a hit at 11 frees it.
        Hit(block, Player, 10f);
        Host.Frame();
        Assert.NotNull(block.transform.parent);
        Hit(block, Player, 11f);
        Assert.Null(block.transform.parent);
    }

    [Fact]
    public void SpawnersSpawnEachPeriodAndBombSpawnSkipsWhileABombIsNear()
    {
        var bombs = Thing("BombSpawn", 20f, 5f, typeof(BombSpawn)).GetComponent<BombSpawn>();
        (bombs.prefab, bombs.timePeriod) = (Prefab("Bomb", "Bomb"), 1f);
        var weeds = Thing("SpawnPoint", 30f, 5f, typeof(SpawnPoint)).GetComponent<SpawnPoint>();
        (weeds.prefab, weeds.timePeriod) = (Prefab("Weed"), 1f);
        weeds.prefab.AddComponent<TumbleWeed>();
        Seconds(3.1f);
        // With a period of 1 s, 3.1 s yields 3 weeds but only 1 bomb, because a bomb still near
        // the spawner blocks the next one. Moving that bomb away lets another spawn within a
        // second.
        Assert.Equal(1, Count("Bomb(Clone)"));
        Assert.Equal(3, Count("Weed(Clone)"));
        GameObject.Find("Bomb(Clone)").transform.position = new Vector3(30f, 30f);
        var weed = GameObject.Find("Weed(Clone)");
        Seconds(1f);
        Assert.Equal(2, Count("Bomb(Clone)"));
        // The weed that was found must still exist 12.7 s later and be destroyed by 13 s later.
        Seconds(11.7f);
        Assert.NotNull(weed);
        Seconds(0.3f);
        Assert.True(weed == null);
    }

    [Fact]
    public void AVolcanoBurstsEveryTenSecondsAndACloudFlashes()
    {
        var volcano = Thing("Volcano", 20f, 5f, typeof(Volcano));
        var cloud = Thing("Cloud", 20f, 9f, typeof(Cloud));
        // The volcano's flag is false at 9.9 s and true, with its sound playing, at 10.1 s.
        Seconds(9.9f);
        Assert.False(With<Animator>(volcano).GetBool("Action"));
        Seconds(0.2f);
        Assert.True(With<Animator>(volcano).GetBool("Action") && With<AudioSource>(volcano).isPlaying);
        Seconds(20f);
        Assert.True(With<Animator>(cloud).GetBool("Action"));
    }

    [Fact]
    public void EnemiesPaceTurningAfterTheirDistanceAndAHedgehogHitHardDies()
    {
        var hog = Thing("HedgeHog", 20f, 1f, typeof(HedgeHog));
        var bird = Thing("Bird", 20f, 5f, typeof(Bird));
        var eraser = Thing("Eraser", 20f, 3f, typeof(Eraser));
        (With<HedgeHog>(hog).distanceInOneDirection, With<Bird>(bird).distanceInOneDirection, With<Eraser>(eraser).distanceInOneDirection) = (3f, 2f, 2f);
        With<Bird>(bird).hightInOneDirection = 1f;
        Seconds(0.9f);
        // After 0.9 s the hog moves left at 3, the bird right at 2 and the eraser left at 2. By
        // 1.5 s all three have turned, with localScale.x at −1, and the hog moves right at 3.
        Assert.Equal((-3f, 2f, -2f), (With<Rigidbody2D>(hog).velocity.x, With<Rigidbody2D>(bird).velocity.x, With<Rigidbody2D>(eraser).velocity.x));
        Seconds(0.6f);
        Assert.Equal((-1f, -1f, -1f), (hog.transform.localScale.x, bird.transform.localScale.x, eraser.transform.localScale.x));
        Assert.Equal(3f, With<Rigidbody2D>(hog).velocity.x);
        // A hit at 15 leaves the hog alive. A hit at 16 sets Death and disables it, and it is
        // destroyed within a second.
        Hit(hog, Player, 15f);
        Assert.True(With<HedgeHog>(hog).enabled);
        Hit(hog, Player, 16f);
        Assert.True(With<Animator>(hog).GetBool("Death"));
        Assert.False(With<HedgeHog>(hog).enabled);
        Seconds(1f);
        Assert.True(hog == null);
    }

    [Fact]
    public void TheCameraFollowsAndZoomsWithinItsBounds()
    {
        var camera = Camera.main;
        Player.transform.position = new Vector3(10f, 1f);
        Seconds(1f);
        // The camera must reach the player's x within 1 s. Scrolling up zooms to the minimum size
        // of 6 and scrolling down to the maximum of 14.
        Assert.Equal(10f, camera.transform.position.x, 1);
        Host.Axis("Mouse ScrollWheel", 1f);
        Seconds(1f);
        Assert.Equal(6f, camera.orthographicSize);
        Host.Axis("Mouse ScrollWheel", -1f);
        Seconds(4f);
        Assert.Equal(14f, camera.orthographicSize);
        Host.Axis("Mouse ScrollWheel", 0f);
        // From 14, a spread of 10 gives 12 and a spread of 90 clamps at 6. With horizontal input
        // held, a pinch of −500 must leave the size unchanged.
        Pinch(10f);
        Assert.Equal(12f, camera.orthographicSize);
        Pinch(90f);
        Assert.Equal(6f, camera.orthographicSize);
        Host.Axis("Horizontal", 1f);
        Pinch(-500f);
        Assert.Equal(6f, camera.orthographicSize);
    }

    static void Pinch(float spread)
    {
        // Two touches 200 px apart move in opposite directions by spread for one frame and are
        // then cleared, so later frames see no touches.
        Host.Touches(new Touch { position = new Vector2(300f, 300f), deltaPosition = new Vector2(-spread, 0f) },
            new Touch { position = new Vector2(500f, 300f), deltaPosition = new Vector2(spread, 0f) });
        Host.Frame();
        Host.Touches();
    }

    [Fact]
    public void TheTouchStickKnobFollowsThePointerInsideItsParent()
    {
        var hand = Game.Make("Hand", null, 0f, 0f, typeof(Image)).GetComponent<Image>();
        var stick = new GameObject("Stick", typeof(RectTransform));
        stick.transform.position = new Vector3(100f, 100f);
        var knob = new GameObject("Knob", typeof(RectTransform));
        knob.transform.SetParent(stick.transform);
        ((RectTransform)stick.transform).sizeDelta = new Vector2(200f, 200f);
        ((RectTransform)knob.transform).sizeDelta = new Vector2(50f, 50f);
        var script = knob.AddComponent<TouchScript>();
        (script.ParentRT, script.MyRect) = ((RectTransform)stick.transform, (RectTransform)knob.transform);
        Host.Frame();
        Assert.Equal(0f, hand.color.a);
        // Pressing at (130, 120), inside the 200-px stick, shows the hand and puts the knob there.
        // Dragging far outside the stick must hold the knob at local (72.5, −72.5).
        Host.Mouse(new Vector3(130f, 120f));
        Host.MouseButton(0, true);
        Host.Frame();
        Assert.Equal(Color.white, hand.color);
        Assert.Equal(new Vector3(130f, 120f), knob.transform.position);
        Host.Mouse(new Vector3(500f, 20f));
        Host.Frame();
        Assert.Equal(new Vector3(72.5f, -72.5f), knob.transform.localPosition);
        Host.MouseButton(0, false);
        Host.Frame();
        Assert.Equal(0f, hand.color.a);
    }
}
