/*
 * Checks menu navigation, level buttons and the music player. After clicks a button and requires
 * the scene to be unchanged at 0.4 seconds and changed by 0.6, so loads are delayed. Menu uses the
 * UI on GameUI when no Menu object exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static UI Menu => Get<UI>(GameObject.Find("Menu") ? "Menu" : "GameUI");

    static void After(System.Action click, string scene)
    {
        click();
        Seconds(0.4f);
        Assert.NotEqual(scene, Scene);
        Seconds(0.2f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void PlayGoesThroughTheTutorialThenToTheLevelAfterTheLastOne()
    {
        Load("TutorialTouch");
        // GotIt in the touch tutorial leads to level 1, while Play from the start menu plays the
        // menu sound and opens the keyboard tutorial before level 1 is done.
        After(Get<UI>("GotIt").Play, "1");
        Load("StartScene");
        Menu.Play();
        Assert.True(Get<AudioSource>("Menu").isPlaying);
        Seconds(0.6f);
        Assert.Equal("TutorialKeyBoard", Scene);
        After(Get<UI>("GotIt").Play, "1");
        // With level 1 done, Play opens lastlevel + 1, so 4 gives 5. Next from 5 gives 6, and with
        // lastlevel 10 Play opens Levels.
        GameManager.control.level[1] = true;
        GameManager.control.lastlevel = 4;
        After(Menu.MainMenu, "StartScene");
        After(Menu.Play, "5");
        GameManager.control.lastlevel = 10;
        After(Menu.Next, "6");
        After(Menu.Play, "Levels");
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        // Next from level 10 returns to StartScene. Restart reloads scene 3 with a new handle,
        // which Scene equality compares.
        After(() => Menu.LoadLevel(10), "10");
        After(Menu.Next, "StartScene");
        After(() => Menu.LoadLevel("3"), "3");
        var level = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        Menu.Restart();
        Seconds(0.6f);
        Assert.NotEqual(level, UnityEngine.SceneManagement.SceneManager.GetActiveScene());
        Assert.Equal("3", Scene);
        After(Menu.HowTo, "TutorialKeyBoard");
        bool quit = false;
        Application.quitting += () => quit = true;
        Get<UI>("GotIt").Quit();
        Assert.True(quit);
    }

    [Fact]
    public void LevelButtonsShowDoneOpenAndShutLevels()
    {
        GameManager.control.level[1] = true;
        Sprite done = new Sprite(), closed = new Sprite();
        var prefab = Host.Prefab("LevelButton", typeof(Button), typeof(LevelButton));
        Game.Make("Image", null, 0f, 0f, typeof(Image)).transform.SetParent(prefab.transform);
        var script = prefab.GetComponent<LevelButton>();
        (script.done, script.closed) = (done, closed);
        Image[] images = new Image[4];
        // The loop counter is the prefab's own number, so each copy carries that pass's value: 1
        // is done, 2 is open and 3 is shut.
        for (script.number = 1; script.number <= 3; script.number++)
            images[script.number] = Object.Instantiate(prefab).GetComponentInChildren<Image>();
        Assert.Equal((Color.white, done), (images[1].color, images[1].sprite));
        Assert.Equal(Color.clear, images[2].color);
        Assert.Same(closed, images[3].sprite);
        Assert.False(images[3].GetComponentInParent<Button>().interactable);
        Assert.True(images[2].GetComponentInParent<Button>().interactable);
    }

    [Fact]
    public void OneMusicPlayerSurvivesLoadsAndPlaysTheTracksInTurn()
    {
        var player = MusicPlayer.mplayer;
        Load("StartScene");
        Host.Frame();
        Assert.Same(player, MusicPlayer.mplayer);
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
        var source = player.GetComponent<AudioSource>();
        string tracks = source.clip.name;
        // A name is appended only when it differs from the last one recorded, so 800 frames show
        // the order wrapping to OST/1.
        for (int i = 0; i < 800; i++, Host.Frame())
            if (!tracks.EndsWith(source.clip.name))
                tracks += " " + source.clip.name;
        Assert.Equal("OST/1 OST/2 OST/3 OST/4 OST/5 OST/1", tracks);
    }
}
