/*
 * Action swings the door to a fixed -90 degree Z rotation.
 */
using UnityEngine;

public class TrapDoor : MonoBehaviour {
    public int trapDoorID;

    public void Action () {
        Quaternion rot = Quaternion.Euler (new Vector3 (0, 0, -90));
        transform.localRotation = rot;
    }
}
