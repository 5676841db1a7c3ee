// The host's part: builds in code the plain objects that the game's scenes and prefabs hold,
// with blank placeholders for art and sound, and runs frames with the contacts Unity's physics would report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Trigger colliders that have already been sent OnTriggerEnter2D. Entries are only cleared in
    /// Prefabs, so each trigger gets at most one enter message until the next Prefabs call, even if
    /// the player leaves and comes back.
    /// </summary>
    static readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();

    /// <summary>
    /// Prefabs fills these, and Player hands them to DrawingScript, so Prefabs has to run before
    /// any level is built or the drawing script gets null prefabs.
    /// </summary>
    public static GameObject Container, Dot;

    /// <summary>
    /// One second of silent mono sound: 44100 samples at 44100 Hz gives a clip length of 1.
    /// </summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    /// <summary>
    /// Creates the object in the running scene, parents it (null keeps it at the root) and sets its
    /// local position. It then adds the components in the order given and names the first
    /// AudioSource's clip after the object, so sources report playing for one second.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        foreach (var type in components)
            go.AddComponent(type);
        if (go.GetComponent<AudioSource>() is AudioSource source)
            source.clip = Clip(name);
        return go;
    }

    public static void Prefabs()
    {
        touching.Clear();
        Host.Resource("Sparks", Host.Prefab("Sparks", typeof(Sparks)));
        foreach (var panel in new[] { "WinUI", "FailedUI", "PauseUI" })
            Host.Resource("UI/" + panel, Host.Prefab(panel, typeof(Canvas), typeof(UI), typeof(AudioSource)));
        ((GameObject)Resources.Load("UI/PauseUI")).tag = "PauseUI";
        foreach (var tutorial in new[] { "Jump", "Draw" })
            Host.Resource("UI/" + tutorial, Host.Prefab(tutorial, typeof(Canvas), typeof(TutorialUI), typeof(AudioSource)));
        for (int i = 1; i <= 5; i++)
            Host.Resource("OST/" + i, Clip("OST/" + i));
        Container = Host.Prefab("Line", typeof(Rigidbody2D), typeof(AudioSource), typeof(LineScript));
        Container.GetComponent<AudioSource>().clip = Clip("Line");
        // The dot's collider radius is set on the prefab, so every drawn dot copied from it gets
        // 0.075.
        Dot = Host.Prefab("Dot", typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Dot));
        Dot.tag = "Dot";
        // NameToLayer gives -1 when the name is not among the project's layers.
        Dot.layer = LayerMask.NameToLayer("Dot");
        Dot.GetComponent<CircleCollider2D>().radius = 0.075f;
    }

    /// <summary>
    /// Handles every scene load by its name: the start scene gets the managers and menu, any
    /// tutorial gets its GotIt button, and a name that parses as a whole number ("1", "2") gets the
    /// same test level. Any other scene gets nothing.
    /// </summary>
    public static void Fill(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "StartScene")
        {
            Make("GameManager", null, 0f, 0f, typeof(GameManager));
            Make("MusicPlayer", null, 0f, 0f, typeof(AudioSource), typeof(MusicPlayer));
            Make("Menu", null, 0f, 0f, typeof(AudioSource), typeof(UI));
        }
        else if (scene.name.StartsWith("Tutorial"))
            Make("GotIt", null, 0f, 0f, typeof(AudioSource), typeof(UI));
        else if (int.TryParse(scene.name, out _))
            Level();
    }

    /// <summary>
    /// Builds the test level. The ground is centred at x 30 and 70 wide, so it spans x -5 to 65
    /// with its top at y 0.5. The player starts at (0, 1) above it, the ink drop lies at x 40 and
    /// the flag at x 50, both over the ground.
    /// </summary>
    public static GameObject Level()
    {
        GameUI();
        Make("DrawModeImage", null, 0f, 0f, typeof(Image)).GetComponent<Image>().color = Color.clear;
        Make("DrawModeImage1", null, 0f, 0f, typeof(Image)).GetComponent<Image>().color = Color.clear;
        var ground = Make("Ground", null, 30f, 0f, typeof(BoxCollider2D));
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider2D>().size = new Vector2(70f, 1f);
        Make("DrawingSurface", null, 30f, 0f, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(200f, 100f, 0.1f);
        var player = Player(0f, 1f);
        var camera = Make("Main Camera", null, 0f, 1f, typeof(Camera), typeof(CameraFollow));
        camera.tag = "MainCamera";
        // The camera sits at z -10, in front of the z 0 plane the level lies on.
        camera.transform.position = new Vector3(0f, 1f, -10f);
        camera.GetComponent<Camera>().orthographicSize = 7f;
        camera.GetComponent<CameraFollow>().target = player;
        var drop = Make("InkDrop", null, 40f, 1f, typeof(CircleCollider2D), typeof(InkDrop));
        drop.GetComponent<CircleCollider2D>().isTrigger = true;
        drop.GetComponent<InkDrop>().collectedClip = Clip("ink");
        var flag = Make("Flag", null, 50f, 1.5f, typeof(BoxCollider2D), typeof(Flag));
        flag.GetComponent<BoxCollider2D>().isTrigger = true;
        flag.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        return player;
    }

    public static GameObject GameUI()
    {
        var ui = Make("GameUI", null, 0f, 0f, typeof(Canvas), typeof(Animator), typeof(AudioSource));
        ui.tag = "GameUI";
        Make("Health", ui.transform, 0f, 0f, typeof(Image));
        Make("Ink", ui.transform, 0f, 0f, typeof(Image));
        Make("ErasersCount", ui.transform, 0f, 0f, typeof(Text));
        foreach (var button in new[] { "Left", "Right", "Jump", "Draw", "Pause" })
            Make(button, ui.transform, 0f, 0f, typeof(Image), typeof(Button));
        // UI is added after its children, so they already exist when its Awake runs on being
        // added.
        ui.AddComponent<UI>();
        return ui;
    }

    /// <summary>
    /// The three ground checks sit 0.6 below the centre at x -0.3, 0 and 0.3, and the two front
    /// checks 0.6 ahead at heights 0.3 and -0.1. The scripts are added after these children exist.
    /// </summary>
    public static GameObject Player(float x, float y)
    {
        var player = Make("Player", null, x, y, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(AudioSource));
        player.tag = "Player";
        Make("groundCheck", player.transform, 0f, -0.6f);
        Make("groundCheck2", player.transform, -0.3f, -0.6f);
        Make("groundCheck3", player.transform, 0.3f, -0.6f);
        Make("FrontCheck1", player.transform, 0.6f, 0.3f);
        Make("FrontCheck2", player.transform, 0.6f, -0.1f);
        player.AddComponent<PlayerControl>().jumpClip = Clip("jump");
        var health = player.AddComponent<PlayerHealth>();
        health.damageClip = Clip("damage");
        health.deathClip = Clip("death");
        var drawing = player.AddComponent<DrawingScript>();
        drawing.container = Container;
        drawing.dot = Dot;
        return player;
    }

    /// <summary>
    /// Each frame runs the scripts, then does the little physics the player needs: gravity, landing
    /// on ground and trigger entry. Other bodies only move by their own velocity.
    /// </summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            var player = GameObject.FindGameObjectWithTag("Player");
            // Paused frames have a delta time of 0, so the player gets no gravity or trigger
            // messages then.
            if (player == null || Time.deltaTime == 0f)
                continue;
            var body = player.GetComponent<Rigidbody2D>();
            var collider = player.GetComponent<CircleCollider2D>();
            var contacts = Physics2D.OverlapCircleAll(player.transform.position, collider.radius);
            // Gravity of 40 units per second squared: at a delta time of 0.02 the vertical speed
            // drops by 0.8 each frame.
            body.velocity += new Vector2(0f, -40f * Time.deltaTime);
            // Only downward speed is cancelled, so a jump starting while touching the ground still
            // rises.
            if (body.velocity.y < 0f && contacts.Any(c => c.tag == "Ground"))
                body.velocity = new Vector2(body.velocity.x, 0f);
            // The Add inside the filter both records and admits a trigger only the first time it
            // is seen, so a trigger overlapped over many frames is messaged once.
            foreach (var other in contacts.Where(c => c.isTrigger && touching.Add(c)))
                other.SendMessage("OnTriggerEnter2D", collider);
        }
    }
}
