/*
 * Sets a level-select button's look from saved progress. Completed levels show the done sprite,
 * the next playable level gets a clear image, and a level whose predecessor is unfinished is
 * disabled and shows the closed sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

    public Sprite done, closed;
    public int number;

    void Awake()
    {
        if (GameManager.control.level[number])
        {
            transform.FindChild("Image").GetComponent<Image>().color = Color.white;
            transform.FindChild("Image").GetComponent<Image>().sprite = done;
        }

        // number must be at least 1 because level[number - 1] is read.
        if (GameManager.control.level[number -1] && !GameManager.control.level[number]) 
        {
            transform.FindChild("Image").GetComponent<Image>().color = Color.clear;
        }
        
        if (!GameManager.control.level[number -1])
        {
            GetComponent<Button>().interactable = false;
            transform.FindChild("Image").GetComponent<Image>().sprite = closed;
        }
    }

}
