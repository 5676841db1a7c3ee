/*
 * Exercises the player in level "1" through the Play base class. Each test starts from a scene
 * loaded by the constructor and drives it with simulated touches, hits, key presses, axis values
 * and elapsed seconds, then asserts on components, health, UI and saved data. Health and Anim are
 * looked up from Player on every access, so they always refer to the current player object. Timing
 * checks bracket each threshold with a wait just short of it and a wait just past it, so they pin
 * down when a delay ends and not only that it ends.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    static PlayerHealth Health => Player.GetComponent<PlayerHealth>();
    static Animator Anim => Player.GetComponent<Animator>();

    public PlayerTests()
    {
        // xUnit makes a new instance for every test, so each test starts from a freshly loaded
        // level "1".
        Load("1");
    }

    [Fact]
    public void TouchingTheFlagWinsTheLevelAndSaves()
    {
        Touch(GameObject.Find("Flag"), Player);
        Host.Frame();
        Assert.False(GameUI.GetComponent<Canvas>().enabled);
        Assert.NotNull(GameObject.Find("WinUI(Clone)"));
        Assert.True(Anim.GetBool("Win"));
        Assert.False(Player.GetComponent<PlayerControl>().enabled || Player.GetComponent<DrawingScript>().enabled || Health.enabled);
        // Winning level 1 is expected to set index 1 of level and write lastlevel to
        // playerInfo.dat as JSON text, which the substring check reads back from disk.
        Assert.True(GameManager.control.level[1]);
        Assert.Equal(1, GameManager.control.lastlevel);
        Assert.Contains("\"lastlevel\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
    }

    [Fact]
    public void TheDeathZoneDestroysThePlayerAndLayer11()
    {
        var zone = Thing("DeathZone", 0f, -10f, typeof(GameOver));
        var rock = Thing("Rock", 0f, -10f);
        // The rock is put on layer 11 because the death zone is expected to destroy objects on
        // that layer along with the player.
        rock.layer = 11;
        Touch(zone, rock);
        Touch(zone, Player);
        Host.Frame();
        Assert.Null(Player);
        Assert.Null(GameObject.Find("Rock"));
        Assert.NotNull(GameObject.Find("FailedUI(Clone)"));
        Assert.False(GameUI.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void HealthAtZeroStopsThePlayerAndFailsTwoSecondsLater()
    {
        // Waiting 1.1 s before the hit, as the other damage tests do, keeps it clear of the
        // once-a-second damage limit.
        Seconds(1.1f);
        Health.TakeDamage(100f);
        Assert.True(Anim.GetBool("Death"));
        Assert.False(Player.GetComponent<PlayerControl>().enabled);
        Assert.False(GameUI.GetComponent<Canvas>().enabled);
        // Waiting 1.9 s and then 0.1 s brackets the two-second delay: the failed screen must be
        // absent at 1.9 s and present at 2.0 s, and the player must be destroyed by then.
        Seconds(1.9f);
        Assert.Null(GameObject.Find("FailedUI(Clone)"));
        Seconds(0.1f);
        Assert.NotNull(GameObject.Find("FailedUI(Clone)"));
        Assert.Null(Player);
    }

    [Fact]
    public void HorizontalInputWalksAtMaxSpeedFlipsAndStops()
    {
        Host.Axis("Horizontal", 1f);
        Seconds(0.5f);
        // Full right input must give exactly 10 units/s, and half a second of it must move the
        // player more than 3 units.
        Assert.Equal(10f, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Player.transform.position.x > 3f);
        Host.Axis("Horizontal", -1f);
        Seconds(0.5f);
        Assert.Equal(-10f, Player.GetComponent<Rigidbody2D>().velocity.x);
        // Walking left flips the sprite by making localScale.x negative.
        Assert.True(Player.transform.localScale.x < 0f);
        Host.Axis("Horizontal", 0f);
        Host.Frame();
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x);
        // Move and ButtonUp drive the same motion without the axis; ButtonUp must zero the
        // velocity at once, and it must stay zero on the next frame.
        Player.GetComponent<PlayerControl>().Move(1f);
        Seconds(0.5f);
        Assert.Equal(10f, Player.GetComponent<Rigidbody2D>().velocity.x);
        Player.GetComponent<PlayerControl>().ButtonUp();
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x);
        Host.Frame();
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void JumpsOnlyWhenGroundedAndNotPaused()
    {
        var body = Player.GetComponent<Rigidbody2D>();
        // While paused, Space must not jump. After the second Escape unpauses, Space sets vertical
        // velocity to 20.
        Press(KeyCode.Escape);
        Press(KeyCode.Space);
        Assert.Equal(0f, body.velocity.y);
        Press(KeyCode.Escape);
        Press(KeyCode.Space);
        Assert.Equal(20f, body.velocity.y);
        // After 20 frames the player is expected to be airborne, so neither a Space press nor a
        // direct Jump call may change the vertical velocity.
        Host.Frame(20);
        Press(KeyCode.Space);
        Player.GetComponent<PlayerControl>().Jump();
        Assert.Equal(20f, body.velocity.y);
    }

    [Fact]
    public void ABumpInTheAirStopsSidewaysMotionAndIdlingSetsAnIdleTrigger()
    {
        Seconds(5.1f);
        // Anim.GetBool serves as the predicate, so the check passes if any one of the three idle
        // flags is set after 5.1 s without input.
        Assert.Contains(new[] { "Idle1", "Idle2", "Idle3" }, Anim.GetBool);
        // The wall sits just right of the player's mid-air position. Two frames moving into it at
        // 8 units/s must leave no horizontal velocity.
        var wall = Game.Make("Wall", null, 0.6f, 5.1f, typeof(BoxCollider2D));
        wall.layer = LayerMask.NameToLayer("Block");
        Player.transform.position = new Vector3(0f, 5f);
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(8f, 0f);
        Host.Frame();
        Host.Frame();
        Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void DamageTakesHealthAtMostOnceASecond()
    {
        Seconds(1.1f);
        Health.TakeDamage(10f);
        Health.TakeDamage(10f);
        Host.Frame();
        // Two 10-point hits in the same moment take only one, leaving 90 of 100 health and a
        // health-bar fill of 0.9, checked to 3 decimals.
        Assert.Equal(90f, Health.health);
        Assert.Equal(0.9f, GameUI.transform.Find("Health").GetComponent<Image>().fillAmount, 3);
        Assert.True(Anim.GetBool("Damage") && GameUI.GetComponent<Animator>().GetBool("Damage"));
        Assert.Equal("damage", Health.audioSource.clip.name);
        Assert.True(Health.audioSource.isPlaying);
        Seconds(1f);
        // A second later, two ground collisions at relative speeds 10 and 20 must bring health
        // from 90 to 50 in total.
        Hit(Player, GameObject.Find("Ground"), 10f);
        Hit(Player, GameObject.Find("Ground"), 20f);
        Assert.Equal(50f, Health.health);
        // Health set above the maximum must be clamped back to 100 on the next frame.
        Health.health = 150f;
        Host.Frame();
        Assert.Equal(100f, Health.health);
    }

    [Fact]
    public void HazardsHurtOnlyALivingPlayer()
    {
        var zone = Thing("Spikes", 0f, 1f, typeof(Damage));
        var pin = Thing("Pin", 0f, 1f, typeof(Pin));
        var weed = Thing("TumbleWeed", 0f, 1f, typeof(TumbleWeed));
        var bomb = Thing("Bomb", 0f, 1f, typeof(Bomb));
        Seconds(1.1f);
        zone.SendMessage("OnTriggerStay2D", Player.GetComponent<Collider2D>());
        Assert.Equal(90f, Health.health);
        // Once health is 0, the spikes, pin, tumbleweed and bomb must leave it at 0, and the pin
        // and tumbleweed must not be used up.
        Health.health = 0f;
        Seconds(1.1f);
        zone.SendMessage("OnTriggerStay2D", Player.GetComponent<Collider2D>());
        foreach (var hazard in new[] { pin, weed, bomb })
            Touch(hazard, Player);
        Host.Frame();
        Assert.Equal(0f, Health.health);
        Assert.NotNull(GameObject.Find("Pin"));
        Assert.NotNull(GameObject.Find("TumbleWeed"));
    }

    [Fact]
    public void PickUpsGiveInkHealthAndErasers()
    {
        var drawing = Player.GetComponent<DrawingScript>();
        drawing.ink = 20f;
        Health.health = 30f;
        var heart = Thing("Heart", 0f, 1f, typeof(Heart));
        // The clip is named "heart" so the later check can tell the heart's sound apart from the
        // damage sound.
        heart.GetComponent<Heart>().collectedClip = Game.Clip("heart");
        Touch(Thing("Eraser", 0f, 1f, typeof(CollectibleEraser)), Player);
        Touch(GameObject.Find("InkDrop"), Player);
        Touch(heart, Player);
        Host.Frame();
        // From ink 20 and health 30, the pickups must bring ink to 70, health to 80 and erasers to
        // 10, and each pickup is destroyed.
        Assert.Equal(70f, drawing.ink);
        Assert.Equal(80f, Health.health);
        Assert.Equal(10, drawing.erasers);
        Assert.Equal("heart", Health.audioSource.clip.name);
        Assert.Null(GameObject.Find("InkDrop"));
        Assert.Null(GameObject.Find("Heart"));
        Assert.Null(GameObject.Find("Eraser"));
    }

    static GameObject Checkpoint(string name, float x)
    {
        // The flag children are made before the Checkpoint component is added, so they already
        // exist when it is attached.
        var checkpoint = Thing(name, x, 1f);
        checkpoint.tag = "CheckPoint";
        Game.Make("FlagGreen", checkpoint.transform, 0f, 1f);
        Game.Make("FlagRed", checkpoint.transform, 0f, 1f);
        checkpoint.AddComponent<Checkpoint>();
        return checkpoint;
    }

    [Fact]
    public void CheckpointsKeepThePlayersStateAndLoadCheckPointRestoresIt()
    {
        var first = Checkpoint("First", 5f);
        var second = Checkpoint("Second", 10f);
        Touch(first, Player);
        var drawing = Player.GetComponent<DrawingScript>();
        drawing.ink = 40f;
        drawing.erasers = 2;
        Health.health = 60f;
        Player.transform.position = new Vector3(10f, 1f);
        // Touching the second checkpoint stores the state at that moment: ink 40, 2 erasers,
        // health 60, position (10, 1). The first checkpoint's flag turns back to red.
        Touch(second, Player);
        Assert.True(second.transform.Find("FlagGreen").gameObject.activeSelf && !second.transform.Find("FlagRed").gameObject.activeSelf);
        Assert.True(first.transform.Find("FlagRed").gameObject.activeSelf && !first.transform.Find("FlagGreen").gameObject.activeSelf);
        drawing.ink = 5f;
        drawing.erasers = 0;
        Health.health = 10f;
        Player.transform.position = new Vector3(20f, 1f);
        // LoadCheckPoint must restore the stored state over the changes made afterwards.
        GameUI.GetComponent<UI>().LoadCheckPoint();
        Assert.Equal(new Vector3(10f, 1f), Player.transform.position);
        Assert.Equal((40f, 2, 60f), (drawing.ink, drawing.erasers, Health.health));
    }

    [Fact]
    public void LoadCheckPointWithoutACheckpointRestartsTheLevel()
    {
        // The old reference is kept so that Unity's overloaded == can report it destroyed;
        // Assert.Null compares the reference itself and would not see that.
        var player = Player;
        GameUI.GetComponent<UI>().LoadCheckPoint();
        // With no checkpoint touched, the scene "1" must be reloaded within 0.6 s with a new
        // player.
        Seconds(0.6f);
        Assert.Equal("1", Scene);
        Assert.True(player == null);
        Assert.NotNull(Player);
    }

    [Fact]
    public void EscapePausesAndUnpausesButNotInDrawMode()
    {
        Host.Frame();
        Assert.False(GameUI.transform.Find("Left").gameObject.activeSelf);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameUI.GetComponent<Canvas>().enabled);
        Assert.NotNull(GameObject.FindWithTag("PauseUI"));
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameUI.GetComponent<Canvas>().enabled);
        // The pause menu must be gone 0.5 s after unpausing.
        Seconds(0.5f);
        Assert.Null(GameObject.FindWithTag("PauseUI"));
        // LeftShift enters draw mode. There, Escape still stops time but shows no pause menu and
        // keeps the game canvas enabled.
        Press(KeyCode.LeftShift);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameUI.GetComponent<Canvas>().enabled);
        Assert.Null(GameObject.FindWithTag("PauseUI"));
    }

    [Fact]
    public void TutorialCallerShowsItsPanelAndTakesControlUntilGotIt()
    {
        var caller = Thing("Caller", 3f, 1f, typeof(TutorialCaller));
        caller.GetComponent<TutorialCaller>().type = "Jump";
        // The Jump caller must be consumed on touch and open the Jump(Clone) panel, which disables
        // the controls and the game canvas until GotIt is called.
        Touch(caller, Player);
        Host.Frame();
        Assert.Null(GameObject.Find("Caller"));
        Assert.False(GameUI.GetComponent<Canvas>().enabled);
        Assert.False(Player.GetComponent<PlayerControl>().enabled || Player.GetComponent<DrawingScript>().enabled);
        Get<TutorialUI>("Jump(Clone)").GotIt();
        Assert.True(GameUI.GetComponent<Canvas>().enabled);
        Seconds(0.5f);
        Assert.Null(GameObject.Find("Jump(Clone)"));
        Assert.True(Player.GetComponent<PlayerControl>().enabled && Player.GetComponent<DrawingScript>().enabled);
    }
}
