/*
 * Keeps one persistent GameManager that holds level-completion flags and the last finished level,
 * stored as JSON in playerInfo.dat under persistentDataPath. Awake keeps a single instance across
 * scene loads, Start loads saved progress, and Flag calls Save after each win.
 */
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager control;
    public bool[] level = new bool[100];
    public int lastlevel;
    
    void Awake()
    {
        Screen.fullScreen = true;
        Application.targetFrameRate = 300;

        // The first instance survives scene changes and seeds defaults; later duplicates destroy
        // themselves, so static control keeps pointing at the first.
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
            // level[0] stays true so LevelButton's level[number - 1] check always opens button 1.
            control.level[0] = true;
            for (int i = 1; i < 100; i++)
            {
                control.level[i] = false;
                control.lastlevel = 0;
            }
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        control.Load();
    }
    public void Save()
    {
        PlayerData data = new PlayerData();
        for (int i = 0; i < 100; i++)
        {
            data.level[i] = level[i];
            data.lastlevel = lastlevel;
        }
        // Overwrites the whole file on each save.
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        PlayerData data = null;
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            try
            {
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
            }
            catch (System.ArgumentException)
            {
                // Malformed JSON is handled like a missing file.
                data = null;
            }
        }

        // Falls back to defaults when data is missing, unreadable or has fewer than 100 entries.
        if (data != null && data.level != null && data.level.Length >= 100)
        {
            for (int i = 0; i < 100; i++)
            {
                level[i] = data.level[i];
                lastlevel = data.lastlevel;
            }
        }
        else
        {
            level[0] = true;
            for (int i = 1; i < 100; i++)
            {
                level[i] = false;
                lastlevel = 0;
            }
        }
    }
}

[System.Serializable]
public class PlayerData
{
    public bool[] level = new bool[100];
    public int lastlevel;
}
