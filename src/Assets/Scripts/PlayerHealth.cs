/*
 * Tracks player health up to 100, drives the HUD bar, and handles damage and death. TakeDamage is
 * used by Pin and by hard collisions here. It ignores hits that come within 1 second of the last
 * accepted one. At zero health it stops control and drawing, plays the death animation and sound,
 * and after 2 seconds shows the failure screen and destroys the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    [HideInInspector] public float health;
    private float maxhealth = 100f;
    private Image healthBar;
    private Animator anim;
    private Rigidbody2D rb;
    private float timer;
    [HideInInspector] public AudioSource audioSource;
    public AudioClip damageClip;
    public AudioClip deathClip;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        health = maxhealth;
        timer = 0f;
        // Requires a GameUI-tagged object with a child named Health that carries an Image.
        healthBar = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Health").GetComponent<Image>();
    }

    void Update()
    {
        // Pickups such as Heart can push health above 100 until this clamp runs.
        if (health >= maxhealth)
            health = maxhealth;

        // e.g. 60 health fills the bar to 0.6.
        healthBar.fillAmount = health / maxhealth;
    }

    public void TakeDamage(float damage)
    {
        // Hits closer than 1 second to the previous accepted hit are dropped entirely, including
        // their sound.
        if(Mathf.Abs(Time.time - timer) > 1f)
        {
            timer = Time.time;
            health -= damage;
            audioSource.clip = damageClip;
            audioSource.Play();
            if (health <= 0f)
            {
                rb.velocity = new Vector2(0f, 0f);
                GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled = false;
                GetComponent<PlayerControl>().anim.SetFloat("Speed", 0);
                GetComponent<PlayerControl>().enabled = false;
                GetComponent<DrawingScript>().enabled = false;
                anim.SetTrigger("Death");
                audioSource.clip = deathClip;
                audioSource.Play();
                StartCoroutine(Death());
            }
            else
            {
                anim.SetTrigger("Damage");
                // This looks up the UI by the object name GameUI, while other calls find it by
                // tag.
                GameObject.Find("GameUI").GetComponent<Animator>().SetTrigger("Damage");
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // e.g. a hit at relative speed 20 deals 40 damage; 15 or less deals none.
        if (collision.relativeVelocity.magnitude > 15f)
        {
            TakeDamage(collision.relativeVelocity.magnitude * 2f);
        }
    }

    IEnumerator Death()
    {
        // The 2-second wait lets the death animation and sound play before the failure UI appears
        // and the player is removed.
        yield return new WaitForSeconds(2f);
        Instantiate(Resources.Load("UI/FailedUI"));
        Destroy(gameObject);
    }
}
