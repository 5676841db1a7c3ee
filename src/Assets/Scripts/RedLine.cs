/*
 * Once on a line's root, gives every child that has a CircleCollider2D an extra trigger
 * CircleCollider2D and a Damage component, and tints its sprite dark red, redoing this on every
 * DrawingScript.Calculate event.
 */
using UnityEngine;

public class RedLine : MonoBehaviour {
    private void OnEnable () {
        DrawingScript.Calculate += Recalculate;
        // Runs at once so the line changes as soon as the component is added, not only at the next
        // event.
        Recalculate ();
    }

    private void OnDisable () {
        DrawingScript.Calculate -= Recalculate;
    }

    private void Recalculate () {
        Transform[] children = transform.root.GetComponentsInChildren<Transform> ();

        foreach (Transform child in children) {
            // Skipping children that already have Damage keeps repeated recalculations from
            // stacking extra colliders.
            if (child.GetComponent<CircleCollider2D> () != null && child.GetComponent<Damage> () == null) {
                CircleCollider2D cc = child.gameObject.AddComponent<CircleCollider2D> ();
                cc.isTrigger = true;

                child.gameObject.AddComponent<Damage> ();

                child.GetComponent<SpriteRenderer> ().color = new Color32 (137, 17, 5, 255);
            }
        }
    }
}
