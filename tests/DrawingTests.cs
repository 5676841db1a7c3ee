/*
 * Drives level 1's drawing script through simulated mouse, keyboard and touch input and checks the
 * lines it builds. Lines are the distinct roots of all Dot objects, so a line absorbed into
 * another counts once. Eraser, destroyer, player and ground contacts arrive as messages sent
 * through the Play helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : Play
{
    readonly DrawingScript drawing;

    public DrawingTests()
    {
        Load("1");
        Seconds(0.5f);
        drawing = Player.GetComponent<DrawingScript>();
    }

    /// <summary>
    /// Inverts the stub's orthographic ScreenPointToRay and ignores camera rotation: on an 800 by
    /// 600 screen with orthographicSize 5 and the camera at the origin, unit is 1/60, so world (2,
    /// 4) maps to (520, 540).
    /// </summary>
    static Vector3 ScreenPoint(Vector2 world)
    {
        var camera = Camera.main.transform.position;
        float unit = 2f * Camera.main.orthographicSize / Screen.height;
        return new Vector3(Screen.width / 2f + (world.x - camera.x) / unit, Screen.height / 2f + (world.y - camera.y) / unit);
    }

    /// <summary>
    /// The button stays down across the points, one frame each, so they form one stroke, and the
    /// release gets its own frame.
    /// </summary>
    static void Drag(params Vector2[] points)
    {
        Host.MouseButton(0, true);
        foreach (var point in points)
        {
            Host.Mouse(ScreenPoint(point));
            Host.Frame();
        }
        Host.MouseButton(0, false);
        Host.Frame();
    }

    /// <summary>
    /// No frame follows the release, so the caller's next frame sees the button up.
    /// </summary>
    static void Click(int button, Vector2 point)
    {
        Host.Mouse(ScreenPoint(point));
        Host.MouseButton(button, true);
        Host.Frame();
        Host.MouseButton(button, false);
    }

    static Transform[] Lines => Object.FindObjectsOfType<Dot>().Select(d => d.transform.root).Distinct().ToArray();

    /// <summary>
    /// Shift is pressed only while time runs, because draw mode stops time, so draw mode stays on
    /// if it is already on. The nine points split the segment into eighths.
    /// </summary>
    static Transform Line(float x1, float y1, float x2, float y2)
    {
        if (Time.timeScale > 0f)
            Press(KeyCode.LeftShift);
        Drag(Enumerable.Range(0, 9).Select(i => new Vector2(x1 + (x2 - x1) * i / 8f, y1 + (y2 - y1) * i / 8f)).ToArray());
        return Lines.Last();
    }

    static int Dots(Transform line) => line.GetComponentsInChildren<Dot>().Length;

    [Fact]
    public void DraggingInDrawModeLaysDotsInOneLineAndLeavingItCalculates()
    {
        Press(KeyCode.LeftShift);
        Assert.True(drawing.drawmodeProp);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(50f / 255f, Get<Image>("DrawModeImage").color.a, 3);
        var line = Line(2f, 4f, 5f, 4f);
        var dots = line.GetComponentsInChildren<Dot>().Select(d => d.transform.position).ToArray();
        Assert.Equal(20, dots.Length);
        Assert.All(dots.Skip(1).Zip(dots), pair => Assert.Equal(0.15f, (pair.First - pair.Second).magnitude, 3));
        Assert.Equal(100f - 20 * 0.035f, drawing.ink, 3);
        Assert.Equal(drawing.ink / 100f, GameUI.transform.Find("Ink").GetComponent<Image>().fillAmount, 3);
        Press(KeyCode.LeftShift);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Color.clear, Get<Image>("DrawModeImage1").color);
        Assert.Equal(1f, line.GetComponent<Rigidbody2D>().mass, 3);
    }

    [Fact]
    public void NoDrawingWithoutInkOutsideDrawModeOrWhileAButtonIsHeld()
    {
        // The button pressed before draw mode stays held, so the first drag draws nothing. Later
        // drags are blocked by being outside draw mode, by a held UI button and by zero ink, while
        // 0.05 ink allows one line.
        Host.MouseButton(0, true);
        Host.Frame();
        Press(KeyCode.LeftShift);
        Drag(new Vector2(2f, 4f), new Vector2(4f, 4f));
        Assert.Empty(Lines);
        Press(KeyCode.LeftShift);
        Drag(new Vector2(2f, 4f), new Vector2(4f, 4f));
        Press(KeyCode.LeftShift);
        drawing.UIButtonPressed();
        Drag(new Vector2(2f, 4f), new Vector2(4f, 4f));
        drawing.UIButtonReleased();
        drawing.ink = 0f;
        Drag(new Vector2(2f, 4f), new Vector2(4f, 4f));
        Assert.Empty(Lines);
        drawing.ink = 0.05f;
        Drag(new Vector2(2f, 4f), new Vector2(4f, 4f));
        Assert.Single(Lines);
    }

    [Fact]
    public void PressingOnALineContinuesItAndDraggingThroughAnotherTakesItIn()
    {
        // Dragging from the first line's end extends it. The third line crosses the second at (5,
        // 4), and one frame later it holds the second as a child, which has lost its body and
        // script.
        var first = Line(2f, 4f, 3f, 4f);
        int dots = Dots(first);
        Drag(new Vector2(3f, 4f), new Vector2(3f, 5f));
        Assert.Same(first, Lines.Single());
        Assert.True(Dots(first) > dots + 5);
        var second = Line(5f, 3f, 5f, 5f);
        Assert.Equal(2, Lines.Length);
        var third = Line(4f, 4f, 6f, 4f);
        Host.Frame();
        Assert.Same(third, second.root);
        Assert.Null(second.GetComponent<Rigidbody2D>());
        Assert.Null(second.GetComponent<LineScript>());
        Assert.Equal(2, Lines.Length);
    }

    [Fact]
    public void InkIsHeldBetween0And100AndTheEraserCountFollows()
    {
        // Ink is clamped to 0 to 100 within one frame.
        drawing.ink = 150f;
        drawing.erasers = 3;
        Host.Frame();
        Assert.Equal(100f, drawing.ink);
        Assert.Equal("3x", GameUI.transform.Find("ErasersCount").GetComponent<Text>().text);
        drawing.ink = -5f;
        Host.Frame();
        Assert.Equal(0f, drawing.ink);
    }

    [Fact]
    public void OneFingerStartsALineExtendsItAndLiftingEndsIt()
    {
        // A Began at x 3 without an Ended continues the stroke, and the Began at x 5 starts a
        // one-dot line.
        Press(KeyCode.LeftShift);
        foreach (var (x, phase) in new[] { (2f, TouchPhase.Began), (3f, TouchPhase.Began), (3f, TouchPhase.Ended), (5f, TouchPhase.Began) })
        {
            Host.Touches(new Touch { position = ScreenPoint(new Vector2(x, 4f)), phase = phase });
            Host.Frame();
        }
        Assert.Equal(new[] { 6, 1 }, Lines.Select(Dots));
    }

    [Fact]
    public void RightClickErasesALineWithSparksForOneEraser()
    {
        // Line leaves draw mode on, so this Press turns it off. The second click finds no line and
        // spends no eraser.
        var line = Line(2f, 4f, 5f, 4f);
        Press(KeyCode.LeftShift);
        Click(1, new Vector2(3f, 4f));
        Assert.True(line == null);
        Assert.Equal(4, drawing.erasers);
        Assert.NotEmpty(GameObject.FindObjectsOfType<Sparks>());
        Seconds(0.3f);
        Assert.Empty(GameObject.FindObjectsOfType<Sparks>());
        Click(1, new Vector2(3f, 4f));
        Host.Frame();
        Assert.Equal(4, drawing.erasers);
    }

    [Fact]
    public void WithNoErasersNothingIsErasedAndADoubleTapErases()
    {
        // With no erasers a right click does nothing, but a stationary two-tap touch erases and
        // uses the last eraser.
        Line(2f, 4f, 5f, 4f);
        drawing.erasers = 0;
        Click(1, new Vector2(3f, 4f));
        Host.Frame();
        Assert.Single(Lines);
        drawing.erasers = 1;
        Host.Touches(new Touch { position = ScreenPoint(new Vector2(3f, 4f)), phase = TouchPhase.Stationary, tapCount = 2 });
        Host.Frame();
        Assert.Empty(Lines);
        Assert.Equal(0, drawing.erasers);
    }

    [Fact]
    public void TheEraserEnemyAndALineDestroyerDestroyALineThatTouchesThem()
    {
        var first = Line(2f, 4f, 5f, 4f);
        var second = Line(2f, 6f, 5f, 6f);
        Touch(Thing("Eraser", 3f, 4f, typeof(Eraser)), first.GetChild());
        Touch(Thing("LineDestroyer", 3f, 6f, typeof(LineDestroyer)), second.GetChild());
        Host.Frame();
        Assert.Empty(Lines);
        Assert.NotEmpty(GameObject.FindObjectsOfType<Sparks>());
    }

    [Fact]
    public void ALineTouchingGroundLosesItsBodyAndOneOverAnInkSpotHangsThere()
    {
        // Leaving draw mode settles the lines: the line over the spot hinges there, with its
        // anchor being the spot in local space, and the line at y 0.45 loses its body.
        Game.Make("InkSpot", null, 3f, 4f, typeof(InkSpot));
        var hanging = Line(2f, 4f, 4f, 4f);
        var grounded = Line(2f, 0.45f, 4f, 0.45f);
        Press(KeyCode.LeftShift);
        var joint = hanging.GetComponent<HingeJoint2D>();
        Assert.Equal(new Vector2(3f, 4f), joint.connectedAnchor);
        Assert.Equal(hanging.InverseTransformPoint(new Vector3(3f, 4f)).x, joint.anchor.x, 3);
        Assert.Null(grounded.GetComponent<Rigidbody2D>());
        Assert.NotNull(hanging.GetComponent<Rigidbody2D>());
    }

    [Fact]
    public void InkSpotsAndDropsTurnLinesBlueGreenOrRed()
    {
        // Toggling draw mode twice must not add a second Damage.
        Game.Make("Blue", null, 3f, 2f, typeof(BlueInkSpot));
        Game.Make("Green", null, 3f, 4f, typeof(GreenInkDrop));
        Game.Make("Red", null, 3f, 6f, typeof(RedInkDrop));
        var blue = Line(2f, 2f, 4f, 2f);
        var green = Line(2f, 4f, 4f, 4f);
        var red = Line(2f, 6f, 4f, 6f);
        Press(KeyCode.LeftShift);
        Assert.Null(blue.GetComponent<Rigidbody2D>());
        Assert.Equal((Color)new Color32(32, 36, 132, 255), blue.GetComponentInChildren<SpriteRenderer>().color);
        Assert.Equal((Color)new Color32(3, 113, 10, 255), green.GetComponentInChildren<SpriteRenderer>().color);
        Seconds(0.2f);
        Assert.Equal(2f, green.GetComponent<Rigidbody2D>().velocity.y);
        Assert.True(green.position.y > 4f);
        var dot = red.GetChild();
        Assert.Equal((Color)new Color32(137, 17, 5, 255), dot.GetComponent<SpriteRenderer>().color);
        Seconds(1f);
        dot.SendMessage("OnTriggerStay2D", Player.GetComponent<Collider2D>());
        Assert.Equal(90f, Player.GetComponent<PlayerHealth>().health);
        Press(KeyCode.LeftShift);
        Press(KeyCode.LeftShift);
        Assert.Single(dot.GetComponentsInChildren<Damage>());
    }

    [Fact]
    public void AHardHitOnALinePlaysItsSoundAtMostEvery03Seconds()
    {
        // The clip lasts 441 / 44100 = 0.01 s, so isPlaying shows only whether a hit started it.
        // Speed 5 is too soft, and a hit 0.1 s after a sound is suppressed.
        var line = Line(2f, 4f, 4f, 4f);
        Press(KeyCode.LeftShift);
        var source = line.GetComponent<AudioSource>();
        source.clip = AudioClip.Create("short", 441, 1, 44100, false);
        var dot = line.GetChild();
        var ground = GameObject.Find("Ground");
        Hit(dot, ground, 5f);
        Assert.False(source.isPlaying);
        Hit(dot, ground, 12f);
        Assert.True(source.isPlaying);
        Seconds(0.1f);
        Hit(dot, ground, 12f);
        Assert.False(source.isPlaying);
        Seconds(0.3f);
        Hit(dot, ground, 12f);
        Assert.True(source.isPlaying);
    }
}

static class LineExtensions
{
    /// <summary>
    /// Takes the first Dot under the line as the contact object.
    /// </summary>
    public static GameObject GetChild(this Transform line) => line.GetComponentInChildren<Dot>().gameObject;
}
