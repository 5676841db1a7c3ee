/*
 * Every 4 seconds, swings the barrel to a random angle and triggers Fire. While fire is true,
 * shoots a pin with a sound at most every 0.5 s, using timers that grow in FixedUpdate and are
 * read in Update.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

    public GameObject pin;
    public Transform spawnPoint;
    public Transform cannonTr;
    public bool fire;
    public float maxAngle = 50;
    float fireTimer;
    float timer;
    Animator anim;
	void Start () {
        timer = 0;
        anim = GetComponent<Animator>();
	}
	
	void Update () {
        if(timer >= 4)
        {

            Quaternion ang = Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, maxAngle)));
            cannonTr.rotation = ang;
            anim.SetTrigger("Fire");
            timer = 0;
        }
        if(fire && fireTimer >= 0.5f)
        {
            // Multiplying by localScale.x mirrors the shot for a flipped cannon: a barrel at 30°
            // gives 120°, or -120° with scale x of -1.
            Quaternion ang = Quaternion.Euler(new Vector3(0, 0, transform.localScale.x * (90+cannonTr.rotation.eulerAngles.z)));

            GameObject clone = Instantiate(pin, spawnPoint.position, ang);
            GetComponent<AudioSource>().Play();
            clone.GetComponent<Rigidbody2D>().AddForce(-clone.transform.up*100);
            fireTimer = 0;
        }
	}
    void FixedUpdate()
    {
        timer += Time.deltaTime;
        fireTimer += Time.deltaTime;
    }
}
