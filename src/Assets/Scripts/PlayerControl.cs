/*
 * Drives the player. Update samples ground and wall sensors by linecasts and reads Escape and
 * Space. FixedUpdate feeds the animator, applies horizontal force capped at maxSpeed, stops the
 * body when it is idle on the ground, and flips the sprite toward the input. On-screen buttons
 * call Move, ButtonUp and Jump, and a nonzero button value takes priority over the keyboard axis.
 * Awake caches the child sensors groundCheck, groundCheck2, groundCheck3, FrontCheck1 and
 * FrontCheck2, which must exist.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{

    [HideInInspector] public bool facingRight = true;
    public float maxSpeed = 10f;
    public float jumpForce = 1000f;

    /// <summary>
    /// Recomputed each Update; Jump clears it at once, so a repeated Jump before the next Update
    /// does nothing.
    /// </summary>
    [HideInInspector] public bool grounded = false;
    [HideInInspector] public Animator anim;

    private Transform groundCheck;
    private Transform groundCheck2;
    private Transform groundCheck3;
    private Transform frontCheck1;
    private Transform frontCheck2;
    /// <summary>
    /// bumped is true when something solid lies between the two front sensors.
    /// </summary>
    private bool bumped;
    private bool frontFoot;
    private bool backFoot;
    private bool center;
    private float h;
    private float buttonH;
    private float idleTimer;
    private AudioSource audioSource;
    public AudioClip jumpClip;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        groundCheck = transform.Find("groundCheck");
        groundCheck2 = transform.Find("groundCheck2");
        groundCheck3 = transform.Find("groundCheck3");
        frontCheck1 = transform.Find("FrontCheck1");
        frontCheck2 = transform.Find("FrontCheck2");
        anim = GetComponent<Animator>();
        // These calls switch off collisions between layers 9 and 11, 10 and 12, and 11 and 12 for
        // every object on those layers, not just the player.
        Physics2D.IgnoreLayerCollision(9, 11);
        Physics2D.IgnoreLayerCollision(10, 12);
        Physics2D.IgnoreLayerCollision(11, 12);
    }

    void Update()
    {
        // Each linecast runs from the player's pivot to a child sensor and hits the Ground, Block
        // and Dot layers, so standing on a drawn line counts as ground.
        center = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground")
            | 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
        frontFoot = Physics2D.Linecast(transform.position, groundCheck3.position, 1 << LayerMask.NameToLayer("Ground")
            | 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));
        backFoot = Physics2D.Linecast(transform.position, groundCheck2.position, 1 << LayerMask.NameToLayer("Ground")
            | 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));

        bumped = Physics2D.Linecast(frontCheck1.position, frontCheck2.position, 1 << LayerMask.NameToLayer("Ground")
            | 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Dot"));

        // Any one of the three feet touching is enough to count as grounded.
        grounded = center || backFoot || frontFoot;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<UI>().PauseUnpause();
        }


        // The Time.timeScale check blocks jumping while the game is paused.
        if (Input.GetKeyDown(KeyCode.Space) && grounded && Time.timeScale > 0f)
        {
            Jump();
        }
    }

    void FixedUpdate()
    {
        // These parameters use the h from the previous step, because h is updated only after them.
        anim.SetBool("Grounded", grounded);
        anim.SetBool("Center", center);
        anim.SetBool("BackFoot", backFoot);
        anim.SetBool("FrontFoot", frontFoot);
        anim.SetFloat("Speed", Mathf.Abs(h));

        // ButtonUp resets buttonH to 0, which hands control back to the keyboard axis.
        h = buttonH != 0f ? buttonH : Input.GetAxisRaw("Horizontal");

        // On the ground with no input, both velocity components are zeroed every step so the body
        // does not drift; idleTimer counts this time.
        if (h == 0 && grounded)
        {
            idleTimer += Time.deltaTime;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        }

        // After 5 idle seconds it fires Idle1, Idle2 or Idle3 (the integer Random.Range excludes
        // 4). The timer is reset only here, so idle time adds up across separate pauses.
        if(idleTimer >= 5f)
        {
            anim.SetTrigger("Idle" + Random.Range(1, 4));
            idleTimer = 0f;
        }

        // Against a wall while in the air, horizontal velocity is zeroed and no force is applied;
        // vertical motion is kept.
        if(bumped && !grounded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
        }
        else
        {
            // A force of h × 150 is applied only while speed is within maxSpeed, and any excess is
            // clamped back with its sign kept; e.g. with maxSpeed 10 a speed of -12 becomes -10.
            if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= maxSpeed)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(h * 150f, 0f));
            }

            if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
        }

        if (h > 0 && !facingRight)
        {
            Flip();
        }
        else if (h < 0 && facingRight)
        {
            Flip();
        }
    }


    public void Move(float s)
    {
        // Stores the button value, which FixedUpdate uses in place of the keyboard axis.
        h = buttonH = s;
    }

    public void ButtonUp()
    {
        h = buttonH = 0f;
        // Releasing a button on the ground stops the body at once, as standing idle does.
        if(grounded)
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
    }

    public void Jump()
    {
        if (grounded)
        {
            grounded = false;
            anim.SetFloat("Speed", 0f);
            // The force is applied once, in a single call.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce));
            audioSource.clip = jumpClip;
            audioSource.Play();
        }
    }

    void Flip()
    {
        // Negating the x scale mirrors the sprite and all child sensors, so the front checks turn
        // with the player.
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
