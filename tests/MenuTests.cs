/*
 * Exercises the main menu scene: the camera turning between the menu faces, hover feedback, the
 * level pages with their locks and stars, the options with their saving, and the audio. Clicks
 * that change face are followed by Turned, which waits 2 seconds and then compares the camera's
 * yaw with the expected one within a degree, across the 0/360 wrap. Tests that restart with
 * Start(0, Data) check that a new run reads back the files the previous run wrote. Slide is shared
 * with LevelTests for the volume bars.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

// The main menu's jobs (scene 0), J1 to J6.
public class MenuTests
{
    /// <summary>
    /// The yaw is taken from the world rotation's euler angles, which lie in 0 to 360, so a turn to
    /// -90 reads as 270.
    /// </summary>
    private static float Yaw { get { return Find("MenuCamera").transform.rotation.eulerAngles.y; } }

    private static void Turned(float yaw)
    {
        Do("wait 2");
        NearAngle(yaw, Yaw);
    }

    [Fact]
    public void J1_TitleMenuTurnsToEachFaceAndQuits()
    {
        Start();
        Click("OptionsBtn");
        Turned(270f);
        Click("BackBtn");
        Turned(0f);
        Click("AboutBtn");
        Turned(90f);
        Click("BackBtn");
        Turned(0f);
        Click("PlayBtn");
        Do("wait 2");
        // Play raises the camera to y 30, where the level pages are.
        Near(30f, Pos("MenuCamera").y, 0.1f);
        // A fresh run brings the camera back to the title face before Quit is tried.
        Start();
        Assert.False(Application.quitRequested);
        Click("QuitBtn");
        Assert.True(Application.quitRequested);
        // Once quit has been requested, Execute returns false and the player takes no more
        // commands.
        Assert.False(Program.Execute("wait 1", new StringWriter()));
    }

    [Fact]
    public void J2_HoverSquishesButtonsButNotLockedLevels()
    {
        Start();
        Transform interior = Find("PlayBtn").transform.Find("BtnInterior");
        Do("aim PlayBtn", "wait 0.3");
        // Hovering squishes the interior to half its depth and plays the squish sound.
        Near(0.5f, interior.localScale.z);
        Assert.Equal("squish", Sfx.lastOneShot.name);
        // Pointing at empty space lets the interior spring back to its full depth of 1.
        Do("aim 0 -3 -2.2", "wait 0.3");
        Near(1f, interior.localScale.z);
        Click("PlayBtn");
        Do("wait 2");
        Click("NextBtn");
        Do("wait 2");
        GameObject level2 = Find("LevelPage2").transform.Find("LevelBtn").gameObject;
        int sounds = Sfx.oneShots;
        Do("aim 2.2 30 0", "wait 0.3");
        Near(1f, level2.transform.Find("BtnInterior").localScale.z);
        // On fresh data, level 2 is locked, so hovering at that point neither squishes it nor
        // plays a sound.
        Assert.Equal(sounds, Sfx.oneShots);
    }

    [Fact]
    public void J3_LevelPagesLocksAndStars()
    {
        Start();
        // Level 1 is saved with 2 moves and 2 stars before the pages are opened.
        SaveManager.SaveProgress(1, 2, 2);
        Click("PlayBtn");
        Do("wait 2");
        Transform level1 = Find("LevelPage1").transform.Find("LevelBtn");
        Assert.True(level1.Find("Star2").gameObject.activeSelf);
        Assert.False(level1.Find("Star3").gameObject.activeSelf);
        Assert.False(level1.Find("Lock").gameObject.activeSelf);
        Click("NextBtn");
        Turned(270f);
        Transform level2 = Find("LevelPage2").transform.Find("LevelBtn");
        // Level 2 is unlocked by that save but has not been played, so it shows no stars.
        Assert.False(level2.Find("Star1").gameObject.activeSelf);
        Click("NextBtn");
        Turned(180f);
        // level 3 is locked: its Lock shows and a click loads nothing
        Assert.True(Find("LevelPage3").transform.Find("LevelBtn").Find("Lock").gameObject.activeSelf);
        Click("LevelBtn");
        Do("wait 0.2");
        // Level 3 is locked, so the click leaves the menu in scene 0.
        Assert.Equal(0, Scene);
        Click("NextBtn");
        Turned(90f);
        Click("NextBtn");
        Click("TitleBtn");
        Turned(90f);
        Near(30f, Pos("MenuCamera").y, 0.1f);
        Click("BackBtn");
        Turned(180f);
        Click("BackBtn");
        Click("BackBtn");
        Turned(0f);
        Click("TitleBtn");
        Do("wait 2");
        // Title from the front face brings the camera back down to y 0.
        Near(0f, Pos("MenuCamera").y, 0.1f);
        Click("PlayBtn");
        Do("wait 2");
        Click("LevelBtn");
        Do("wait 0.1");
        Assert.Equal(1, Scene);
    }

    // Drags a volume handle to a point on its bar's line, seen from the options face.
    internal static float Slide(string handle, string to, string camera = "")
    {
        Drag(handle, to, camera);
        // Reads the handle's own amount after the drag: 0 at one end of the bar and 1 at the
        // other.
        return Find(handle).GetComponent<MenuSlider>().SliderAmnt;
    }

    [Fact]
    public void J4_OptionsTogglesSlidersAndSaves()
    {
        Start();
        Click("OptionsBtn");
        Do("wait 2");
        Click("MusicBtn");
        Click("SfxBtn");
        Assert.False(SaveManager.IsMusicOn());
        Assert.False(SaveManager.IsSfxOn());
        // On the options face the bar runs along z. z -3 gives 0 with the handle at local x -1.5,
        // z 0 gives one half, and z 3 gives 1 at local x 1.5.
        Near(0f, Slide("MusicSliderHandle", "2.3 0.4 -3"));
        Near(-1.5f, Find("MusicSliderHandle").transform.localPosition.x);
        Near(0f, SaveManager.GetMusicVolume());
        Near(0.5f, Slide("MusicSliderHandle", "2.3 0.4 0"), 0.02f);
        Near(1f, Slide("SfxSliderHandle", "2.3 -0.3 3"));
        Near(1.5f, Find("SfxSliderHandle").transform.localPosition.x);
        Near(1f, SaveManager.GetSfxVolume());
        // Back writes the options, which the next run reads.
        Click("BackBtn");
        // the next run reads the options file back
        Start(0, Data);
        Assert.False(SaveManager.IsMusicOn());
        Near(0.5f, SaveManager.GetMusicVolume(), 0.02f);
        Click("OptionsBtn");
        Do("wait 2");
        Click("UnlockAllBtn");
        Assert.True(SaveManager.IsLevelUnlocked(3));
        GameObject before = Find("MainMenuManager");
        Click("ResetGameBtn");
        Do("wait 0.2");
        // == is used rather than Assert.Null because Unity treats a destroyed object as equal to
        // null while the reference itself remains.
        Assert.True(before == null);
        Assert.NotNull(Find("MainMenuManager"));
        Assert.False(SaveManager.IsLevelUnlocked(2));
        Assert.True(SaveManager.IsMusicOn());
        // Reset Game returns the options to their defaults, with music on at volume 1, and locks
        // the levels again.
        Near(1f, SaveManager.GetMusicVolume());
    }

    [Fact]
    public void J5_AudioFollowsTheOptions()
    {
        Start();
        AudioSource music = Find("MainMenuManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Click("OptionsBtn");
        Do("wait 2");
        Slide("MusicSliderHandle", "2.3 0.4 0");
        Slide("SfxSliderHandle", "2.3 -0.3 0");
        Do("wait 0.1");
        // The music source follows the slider at once, at one half.
        Near(0.5f, music.volume, 0.02f);
        Do("aim MusicBtn", "wait 0.3", "down", "up");
        Assert.Equal("click", Sfx.lastOneShot.name);
        // The click sound plays at the effects volume of one half, and that same click turns the
        // music off.
        Near(0.5f, Sfx.lastOneShotVolume, 0.02f);
        Assert.False(music.isPlaying);
        Click("SfxBtn");
        int sounds = Sfx.oneShots;
        Click("MusicBtn");
        Do("aim UnlockAllBtn", "wait 0.3");
        Assert.True(music.isPlaying);
        // With effects off, clicks and hovers play nothing, though music can still be turned back
        // on.
        Assert.Equal(sounds, Sfx.oneShots);
        Click("SfxBtn");
        Click("BackBtn");
        // in a level: the move sound, at the effects volume
        Load(1);
        Drag("Blue", "0 -1.5 -0.5");
        Assert.Equal("move", Sfx.lastOneShot.name);
        Near(0.5f, Sfx.lastOneShotVolume, 0.02f);
        Assert.True(Find("GameManager").GetComponent<AudioSource>().isPlaying);
    }

    private static void Load(int level)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(level);
        Do("wait 0.3");
    }

    [Fact]
    public void J6_SavesAreReadBackByTheNextRun()
    {
        Start(1);
        LevelTests.Win1();
        Start(0, Data);
        // The win leaves a single progress file in the data folder.
        Assert.Single(Directory.GetFiles(Data, "*.progsav"));
        Assert.Equal(2, SaveManager.GetLevelMoves(1));
        Assert.Equal(3, SaveManager.GetLevelStars(1));
        Click("PlayBtn");
        Do("wait 2");
        Assert.False(Find("LevelPage2").transform.Find("LevelBtn").Find("Lock").gameObject.activeSelf);
        // Winning level 1 unlocks level 2 only.
        Assert.True(Find("LevelPage3").transform.Find("LevelBtn").Find("Lock").gameObject.activeSelf);
        Assert.True(Find("LevelPage1").transform.Find("LevelBtn").Find("Star3").gameObject.activeSelf);
    }
}
