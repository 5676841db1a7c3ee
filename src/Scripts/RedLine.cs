using UnityEngine;

public class RedLine : MonoBehaviour {
    private void OnEnable () {
        DrawingScript.Calculate += Recalculate;
        Recalculate ();
    }

    private void OnDisable () {
        DrawingScript.Calculate -= Recalculate;
    }

    private void Recalculate () {
        Transform[] pes = transform.root.GetComponentsInChildren<Transform> ();

        foreach (Transform pe in pes) {
            if (pe.GetComponent<CircleCollider2D> () != null && pe.GetComponent<Damage> () == null) {
                CircleCollider2D cc = pe.gameObject.AddComponent<CircleCollider2D> ();
                cc.isTrigger = true;

                pe.gameObject.AddComponent<Damage> ();

                pe.GetComponent<SpriteRenderer> ().color = new Color32 (137, 17, 5, 255);
            }
        }
    }
}
