// The start: the engine's host part. It loads the first scene, presses Play as the menu's button
// would, and plays level 1 with keyboard and mouse, frame by frame, printing what happened.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        // The first argument picks where progress is saved; without one, each run gets a fresh
        // temporary folder and starts with no saved progress.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ink-" + Guid.NewGuid().ToString("N"));
        Console.WriteLine("progress in " + Application.persistentDataPath);
        Game.Prefabs();
        // Both handlers are attached before the first load so the start scene gets built. The log
        // line is attached first, so it prints before Fill runs.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
        SceneManager.sceneLoaded += Game.Fill;
        SceneManager.LoadScene(0);
        // Two frames let the start scene's Start methods run before Play is pressed.
        Game.Run(2);
        GameObject.Find("Menu").GetComponent<UI>().Play();
        Game.Run(30);
        // Play can lead to the keyboard tutorial, which Fill gives a GotIt object, and that
        // object's Play is pressed the same way.
        if (SceneManager.GetActiveScene().name == "TutorialKeyBoard")
        {
            GameObject.Find("GotIt").GetComponent<UI>().Play();
            Game.Run(30);
        }

        // This throws if no level was loaded by now, since no object then has the Player tag.
        var player = GameObject.FindGameObjectWithTag("Player");
        var body = player.GetComponent<Rigidbody2D>();
        var drawing = player.GetComponent<DrawingScript>();
        void Report(string what) => Console.WriteLine($"{what}: position {player.transform.position}, velocity {body.velocity}, ink {drawing.ink:F2}");

        // An axis keeps its value until it is set again, so the player keeps walking right through
        // the jump and landing.
        Host.Axis("Horizontal", 1f);
        Game.Run(25);
        Report("walked right");
        Press(KeyCode.Space);
        Game.Run(5);
        Report("jumped");
        Game.Run(60);
        Report("landed");
        Host.Axis("Horizontal", 0f);
        Game.Run(2);
        Report("stopped");

        // Shift is pressed once before the stroke and once after it; the printed draw mode and
        // time scale show its effect.
        Press(KeyCode.LeftShift);
        Console.WriteLine($"draw mode: {drawing.drawmodeProp}, time scale {Time.timeScale}");
        // The mouse button goes down at screen point (450, 450), and the pointer then moves 20
        // pixels a frame to 650, 11 positions in all.
        Host.Mouse(new Vector3(450f, 450f));
        Host.MouseButton(0, true);
        for (int x = 450; x <= 650; x += 20)
        {
            Host.Mouse(new Vector3(x, 450f));
            Game.Run(1);
        }
        Host.MouseButton(0, false);
        Press(KeyCode.LeftShift);
        // Indexing the first element throws if the stroke made no line.
        var line = UnityEngine.Object.FindObjectsOfType<LineScript>()[0];
        Console.WriteLine($"drew a line: {line.GetComponentsInChildren<Dot>().Length} dots, mass {line.GetComponent<Rigidbody2D>().mass:F2}, ink {drawing.ink:F2}; draw mode {drawing.drawmodeProp}");

        Host.Axis("Horizontal", 1f);
        // Walks at most 500 frames, 10 seconds at the 0.02 step, and stops as soon as the win
        // panel's clone appears.
        for (int i = 0; i < 500 && GameObject.Find("WinUI(Clone)") == null; i++)
        {
            // A pickup is detected by the drop being there before a frame and gone after it.
            bool hadDrop = GameObject.Find("InkDrop") != null;
            Game.Run(1);
            if (hadDrop && GameObject.Find("InkDrop") == null)
                Report("picked up the ink drop");
        }
        Report(GameObject.Find("WinUI(Clone)") != null ? "reached the flag: won level " + SceneManager.GetActiveScene().name : "did not reach the flag");

        // Reading the save file throws if the game never wrote it.
        var saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
        Console.WriteLine($"saved progress: lastlevel {saved.lastlevel}, levels done: {string.Join(" ", Enumerable.Range(1, 10).Where(i => saved.level[i]))}");
    }

    /// <summary>
    /// The key is down for exactly one frame, so GetKeyDown is true during that frame only; the
    /// release shows as an up in the next frame.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.Key(key, true);
        Game.Run(1);
        Host.Key(key, false);
    }
}
