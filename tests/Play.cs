/*
 * Base of both test classes: the constructor rebuilds the host, points saved data at a fresh
 * temporary folder, registers prefabs, fills each loaded scene through sceneLoaded, and then opens
 * StartScene. Helpers advance frames, press keys and send trigger and collision messages straight
 * to objects.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Prefabs();
        SceneManager.sceneLoaded += Game.Fill;
        Load("StartScene");
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static GameObject GameUI => GameObject.Find("GameUI");
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Rounds up and adds one frame: with a step of 0.125, 0.3 seconds runs 4 frames.
    /// </summary>
    protected static void Seconds(float seconds) => Host.Frame((int)System.Math.Ceiling(seconds / Host.Step) + 1);

    protected static void Press(KeyCode key)
    {
        // The key goes up without a frame, so the next frame sees the release.
        Host.Key(key, true);
        Host.Frame();
        Host.Key(key, false);
    }

    protected static void Touch(GameObject target, GameObject other) => target.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    protected static void Hit(GameObject target, GameObject other, float speed) =>
        target.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>(), new Vector2(0f, speed)));

    protected static GameObject Thing(string name, float x, float y, params System.Type[] components)
    {
        // Things are trigger circles, so scripts that take them as touched triggers find a
        // collider.
        var thing = Game.Make(name, null, x, y, typeof(CircleCollider2D), typeof(AudioSource), typeof(Animator), typeof(Rigidbody2D));
        thing.GetComponent<CircleCollider2D>().isTrigger = true;
        foreach (var type in components)
            thing.AddComponent(type);
        return thing;
    }
}
