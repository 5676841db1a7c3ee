/*
 * Every timePeriod seconds, spawns prefab at this point unless a Bomb-tagged collider already lies
 * within radius 2.
 */
using UnityEngine;


public class BombSpawn : MonoBehaviour
{
    public GameObject prefab;
    public float timePeriod;
    float timer;
    void FixedUpdate()
    {
        timer += Time.deltaTime;
        if (timer > timePeriod)
        {
            bool bombFound = false;
            Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 2);
            if (cols != null)
            {
                foreach (Collider2D col in cols)
                {
                    if (col.tag == "Bomb")
                    {
                        bombFound = true;
                    }
                }
            }

            if (!bombFound)
            {

                Instantiate(prefab, transform.position, Quaternion.identity);
            }
            // The timer resets whether or not a bomb spawned, so with timePeriod 5 a blocked spawn
            // is next tried 5 s later.
            timer = 0;
        }

    }

}
