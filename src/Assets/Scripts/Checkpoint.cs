/*
 * Marks the checkpoint the player last entered. Every CheckPoint-tagged object turns its flag red,
 * and this one turns its FlagGreen child on and stores the player's ink, erasers and health in its
 * public fields.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
    public bool isLastCheckpoint;
    public float ink;
    public float health;
    public int erasers;

	void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            GameObject[] checkpoints = GameObject.FindGameObjectsWithTag("CheckPoint");
            foreach (GameObject c in checkpoints)
            {
                c.GetComponent<Checkpoint>().MakeFlagsRed();
            }

            // If this object carries the CheckPoint tag, the loop above has just cleared its flag,
            // so the snapshot is retaken on each entry.
            if (isLastCheckpoint == false)
            {
                isLastCheckpoint = true;
                transform.FindChild("FlagGreen").gameObject.SetActive(true);
                transform.FindChild("FlagRed").gameObject.SetActive(false);

                ink = other.GetComponent<DrawingScript>().ink;
                erasers = other.GetComponent<DrawingScript>().erasers;
                health = other.GetComponent<PlayerHealth>().health;
            }

        }
    }

    public void MakeFlagsRed()
    {
        isLastCheckpoint = false;
        transform.FindChild("FlagGreen").gameObject.SetActive(false);
        transform.FindChild("FlagRed").gameObject.SetActive(true);
    }
}
