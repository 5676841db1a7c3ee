/*
 * Recolors every Dot-tagged object under this object's root to a fixed dark blue. It does this on
 * enable and again on each Calculate, so dots added to the line later are recolored too.
 */
using UnityEngine;

public class BlueLine : MonoBehaviour
{

    void OnEnable()
    {
        DrawingScript.Calculate += Recalculate;
        Recalculate();

    }
    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;

    }

    void Recalculate()
    {
        Transform[] children = transform.root.GetComponentsInChildren<Transform>();

        foreach (Transform child in children)
        {
            if (child.tag == "Dot")
            {
                child.GetComponent<SpriteRenderer>().color = new Color32(32, 36, 132, 255);
            }
        }
    }
}
