/*
 * One-shot switch: the first time the player touches it, each TrapDoor with a matching trapDoorID
 * gets Action() and each Wheel2 with a matching wheelID is activated. Then the handle turns to 60
 * degrees and a sound plays.
 */
using UnityEngine;

public class Lever : MonoBehaviour {

    public int lever_id;

    private bool leverOn = false;

    void OnTriggerEnter2D (Collider2D col)
    {
        if (col.tag == "Player" && leverOn == false)
        {
            // Scans the scene's active objects on each activation, so one id can pair a lever with
            // any number of doors and wheels.
            TrapDoor[] traps = FindObjectsOfType<TrapDoor>();
            foreach (TrapDoor trap in traps)
            {
                if(lever_id == trap.trapDoorID)
                {
                    trap.Action();
                }
            }

            Wheel2[] wheels = FindObjectsOfType<Wheel2>();
            foreach (Wheel2 wheel in wheels)
            {
                if (lever_id == wheel.wheelID)
                {
                    wheel.activated = true;
                }
            }

            Quaternion rot = Quaternion.Euler(0f, 0f, 60f);
            transform.FindChild("LeverHandle").localRotation = rot;
            GetComponent<AudioSource>().Play();
            // leverOn is never reset, so later touches do nothing.
            leverOn = true;
        }
    }
}
