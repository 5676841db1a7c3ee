/*
 * Persistent background music. One instance survives scene loads and starts Resources OST/1. After
 * a track has been silent for 2 seconds it moves on to the next of tracks 1 to 5, wrapping from 5
 * back to 1.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private AudioSource player;
    public static MusicPlayer mplayer;
    private int current = 1;
    private float timer;


    void Awake()
    {
        if (mplayer == null)
        {
            DontDestroyOnLoad(gameObject);
            mplayer = this;
        }
        else if (mplayer != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        player = GetComponent<AudioSource>();
        player.clip = Resources.Load("OST/1") as AudioClip;
        player.Play();
    }
    
    void FixedUpdate()
    {
        if (!player.isPlaying)
        {
            timer += Time.deltaTime;
            // timer only grows while nothing plays, and GetNewTrack resets it.
            if (timer >= 2)
                GetNewTrack();
        }
    }

    void GetNewTrack()
    {
        // e.g. 3 becomes 4 and 5 becomes 1; current starts at 1 and changes only here, so it stays
        // within 1 to 5.
        if (current >= 1 && current < 5)
        {
            current += 1;
        }
        else if (current == 5)
        {
            current = 1;
        }

        player.clip = Resources.Load("OST/" + current) as AudioClip;
        player.Play();
        timer = 0f;
    }
}
