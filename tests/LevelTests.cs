/*
 * Plays levels 1 to 3 through the player's own pointer commands and checks block moves, links,
 * undo, camera orbit, the win and pause menus and the HUD. Each test begins with Game.Start on a
 * level scene, then uses Drag and Click, which aim at a named object or at a world point. A drag
 * target with z -0.5 lies on the front-face plane of a block at z 0. Positions are checked exactly
 * with At, and angles and distances within a tolerance. The helpers below read the level's
 * managers and renderers straight off the scene objects rather than through the HUD.
 */
using UnityEngine;
using Xunit;
using static Game;

// A level's jobs (scenes 1 to 3), J7 to J17.
public class LevelTests
{
    // Level 1 in its two moves: the red pair right, then the blue block up (the win).
    internal static void Win1()
    {
        // MenuTests.J6 reuses these two drags and expects them to be saved as a 2-move, 3-star
        // result for level 1.
        Drag("Red1", "0 1 -0.5");
        Drag("Blue", "0 0 -0.5");
    }

    /// <summary>
    /// The count kept by LevelManager, so a move that is counted but not yet shown on the HUD still
    /// registers.
    /// </summary>
    private static int Moves { get { return Find("GameManager").GetComponent<LevelManager>().Moves; } }
    private static InGameMenuManager.MenuState State { get { return Find("GameManager").GetComponent<InGameMenuManager>().State; } }
    private static Color Colour(string name) { return Find(name).GetComponent<Renderer>().material.color; }
    private static Color ConnectorColour(string block)
    {
        // Each Find goes down one level, because Find matches a direct child by name only.
        return Find(block).transform.Find("Connector0").Find("Connection").Find("Mesh_Connection").GetComponent<Renderer>().material.color;
    }

    [Fact]
    public void J7_DragMovesBlockAUnitAtATimeAndCountsOneMove()
    {
        Start(1);
        Color red = Colour("Red1");
        // Pressing and holding without moving fades the other blocks and shows the plane indicator
        // before any move is made.
        Do("aim Blue", "down", "wait 0.1");
        // faded: half way to white
        Assert.Equal(new Color(1f, 0.5f, 0.5f), Colour("Red1"));
        Assert.NotNull(Find("PlaneIndicator"));
        // Blue starts at y -3 (see J13), and pointing at y -1.5 while it is held lands it on y -2,
        // one whole unit.
        Do("aim 0 -1.5 -0.5", "wait 0.1");
        At("Blue", 0, -2, 0);
        // Only the release counts the move, restores the colours and removes the indicator.
        Do("up", "wait 0.1");
        Assert.Equal("Moves: 1", Text("MoveCounter"));
        Assert.Equal(red, Colour("Red1"));
        Assert.Null(Find("PlaneIndicator"));
        // a click without a move counts nothing
        Click("Blue");
        Assert.Equal(1, Moves);
        // into another block: no
        Drag("Green", "-1 -2 -0.5");
        // Green stays at x 1 because Blue, at x 0, blocks its way left.
        At("Green", 1, -2, 0);
        // never past 5 while dragged
        Drag("Blue", "-9 -2 -0.5");
        At("Blue", -5, -2, 0);
        // Green is linked to Blue one way, so it follows Blue and keeps one unit to its right.
        At("Green", -4, -2, 0);
        // a drag that moved, then met the bound, counts
        Assert.Equal(2, Moves);
    }

    [Fact]
    public void J8_LinkedBlocksMoveTogetherWithAConnector()
    {
        Start(1);
        // same colour: the link works both ways
        Drag("Red2", "-1 0 -0.5");
        At("Red1", -2, 1, 0);
        At("Red2", -2, 0, 0);
        // one way: Green stays when dragged alone, follows Blue
        Drag("Green", "3 -3 -0.5");
        At("Green", 2, -3, 0);
        At("Blue", 0, -3, 0);
        Drag("Blue", "0 -1.5 -0.5");
        At("Green", 2, -2, 0);
        Transform connector = Find("Blue").transform.Find("Connector0");
        // The connector sits at the block's own origin.
        Assert.Equal(Pos("Blue"), connector.position);
        Do("aim Blue", "down", "wait 0.1");
        // While a block is held, each connector takes its block's faded colour, so Red1's
        // connector is no longer pure red until the release.
        Assert.Equal(Colour("Blue"), ConnectorColour("Blue"));
        Assert.Equal(Colour("Red1"), ConnectorColour("Red1"));
        Assert.NotEqual(new Color(1f, 0f, 0f), ConnectorColour("Red1"));
        Do("up", "wait 0.1");
        Assert.Equal(new Color(1f, 0f, 0f), ConnectorColour("Red1"));
    }

    [Fact]
    public void J9_ConstrainedBlockMovesOnlyAlongItsAxis()
    {
        Start(2);
        // A drag across its axis leaves it at x -1 and counts no move.
        Drag("Constrained", "1 -3 -0.5");
        At("Constrained", -1, -3, 0);
        Assert.Equal(0, Moves);
        Drag("Constrained", "-1 -1 -0.5");
        At("Constrained", -1, -1, 0);
        // TimerBlock is carried up to row -1 along with Constrained.
        At("TimerBlock", 1, -1, 0);
        Assert.Equal(1, Moves);
    }

    [Fact]
    public void J10_LongBlockStopsBeforeABlockAtItsFarEnd()
    {
        Start(2);
        // a press near its far end, with no drag, moves nothing
        Do("aim 0.4 3 -0.5", "down", "wait 0.3", "up", "wait 0.1");
        At("LongBlock", -1, 3, 0);
        Assert.Equal(0, Moves);
        Drag("LongBlock", "-1 3 -0.5");
        Drag("LongBlock", "3 3 -0.5");
        // With its origin at x 0, its far unit sits at x 1, right beside Locked at x 2.
        At("LongBlock", 0, 3, 0);
        At("Locked", 2, 3, 0);
        // nor into a block beside its far unit, nor its far unit past 5
        Drag("LongBlock", "0.5 4.5 -0.5");
        Drag("LongBlock", "2.5 4 -0.5");
        Drag("LongBlock", "1.5 2.5 -0.5");
        At("LongBlock", 1, 4, 0);
        Drag("LongBlock", "9 4 -0.5");
        // Its origin stops at x 4, which puts its far unit at x 5, the bound.
        At("LongBlock", 4, 4, 0);
        // seen from the right, its far end face is the drag plane
        Drag("2 6 0", "-1.85 6 0");
        // x 5.5 is the origin 4 plus 1.5, the far-end face that RuleTests.DetermineSideOnEachFace
        // finds. On that plane, y 2.75 moves the block down one unit to row 3.
        Drag("5.5 4 0", "5.5 2.75 0");
        At("LongBlock", 4, 3, 0);
    }

    [Fact]
    public void J11_MasterBlockCarriesItsLine()
    {
        Start(3);
        Drag("Master", "-3 2 -0.5");
        // The target's y of 2 is ignored, so Master moves along x only.
        At("Master", -3, 0, 0);
        // A block on Master's line gets an Indicator child. Free, which is off the line, gets
        // none.
        Assert.NotNull(Find("Carried").transform.Find("Indicator"));
        Assert.Null(Find("Free").transform.Find("Indicator"));
        Drag("Master", "-2 0 -0.5");
        At("Master", -2, 0, 0);
        // Carried sits behind the line at z 1 and moves with Master, while Free stays where it
        // was.
        At("Carried", -1, 0, 1);
        At("Free", 1, 3, 0);
        Drag("Carried", "-1 1.5 -0.5");
        At("Carried", -1, 1, 1);
        Do("wait 0.1");
        // Once Carried has moved off the line, its indicator goes after a short wait, and Master
        // no longer carries it.
        Assert.Null(Find("Carried").transform.Find("Indicator"));
        Drag("Master", "-1 0 -0.5");
        At("Carried", -1, 1, 1);
    }

    [Fact]
    public void J12_TimerBlockCountsDownDisappearsAndComesBackOnUndo()
    {
        Start(2);
        Assert.Equal("3", Text("Counter1"));
        // Each drag moves TimerBlock one unit right from x 2 to x 5. The counter then reads 2, 1
        // and 0, and the fourth move removes the block.
        for (int x = 2; x <= 5; x++)
        {
            Drag("TimerBlock", (x + 0.5f) + " -3 -0.5");
            if (x < 5)
                Assert.Equal((4 - x).ToString(), Text("Counter1"));
        }
        Assert.Null(Find("TimerBlock"));
        // With TimerBlock gone, Constrained's connector mesh is hidden.
        Assert.False(Find("Constrained").transform.Find("Connector0").Find("Connection").Find("Mesh_Connection").gameObject.activeSelf);
        Click("UndoBtn");
        Do("wait 0.1");
        At("TimerBlock", 4, -3, 0);
        Assert.Equal("0", Text("Counter2"));
        Assert.True(Find("Constrained").transform.Find("Connector0").Find("Connection").Find("Mesh_Connection").gameObject.activeSelf);
        // under another name undo still brings its count back
        Start();
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        // A wait of 0 lets the loaded scene start so that the block can be renamed before it is
        // used.
        Do("wait 0");
        Find("TimerBlock").name = "Countdown";
        Do("wait 0.3");
        Drag("Countdown", "2.5 -3 -0.5");
        At("Countdown", 2, -3, 0);
        Click("UndoBtn");
        // Undo brings the counter back from 2 to 3 even though the block now has another name.
        Assert.Equal("3", Text("Counter1"));
    }

    [Fact]
    public void J13_UndoPutsBackTheLastMove()
    {
        Start(1);
        Drag("Red1", "0 1 -0.5");
        Drag("Blue", "0 -1.5 -0.5");
        Click("UndoBtn");
        At("Blue", 0, -3, 0);
        // Green returns to row -3 with Blue because it followed Blue up.
        At("Green", 1, -3, 0);
        At("Red1", -1, 1, 0);
        Click("UndoBtn");
        At("Red1", -3, 1, 0);
        At("Red2", -3, 0, 0);
    }

    [Fact]
    public void J14_DraggingEmptySpaceOrbitsWithinMaxAngle()
    {
        Start(1);
        Transform holder = Find("CameraHolder").transform;
        Drag("4 6 0", "-4 6 0");
        float yaw = holder.rotation.eulerAngles.y;
        // The yaw has turned at least 30 degrees either way from 0, and the blocks have not moved.
        Assert.InRange(yaw, 30f, 330f);
        At("Red1", -3, 1, 0);
        // This drag of 17.2 units down asks for more pitch than the clamp allows. eulerAngles
        // reports a pitch of -80 as 280, so the value is folded back before it is compared with
        // 80.
        Drag("0 8.6 0", "0 -8.6 0");
        Vector3 angles = holder.rotation.eulerAngles;
        Assert.True(angles.x <= 80.01f || angles.x >= 279.99f, "pitch " + angles.x);
        Near(80f, angles.x > 180f ? 360f - angles.x : angles.x, 0.5f);
        Near(0f, (Pos("Main Camera") - holder.position).magnitude - 15f);
    }

    [Fact]
    public void J15_WinScoresSavesAndShowsTheWinMenu()
    {
        Start(1);
        Drag("Red1", "0 1 -0.5");
        Do("aim Blue", "down", "aim 0 0 -0.5", "wait 0.3");
        // The win sound plays while the button is still held, as soon as Blue reaches the goal.
        Assert.Equal("win", Sfx.lastOneShot.name);
        Do("up", "wait 8");
        Assert.Equal(2, Moves);
        Assert.Equal(3, SaveManager.GetLevelStars(1));
        Assert.True(SaveManager.IsLevelUnlocked(2));
        Assert.Equal(InGameMenuManager.MenuState.WIN, State);
        Near(0f, (Find("MenuCamHolder").transform.localPosition - new Vector3(0f, 12f, 0f)).magnitude);
        Assert.Equal("Moves: 2", Text("ScoreDisplay"));
        // The thresholds are 4, 3 and 2 moves, so 2 moves earns all 3 stars.
        Assert.Equal("4 3 2", Text("Req1Display") + " " + Text("Req2Display") + " " + Text("Req3Display"));
        Assert.Null(Find("Cube3_empty"));
        // The level's HUD is faded out behind the win menu.
        Assert.Equal(0f, Find("ResetBtn").GetComponent<UnityEngine.UI.Image>().color.a);
        Click("NextBtn", "MenuCam");
        Do("wait 0.1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void J16_PauseResumeResetMenuAndOptions()
    {
        Start(1);
        Drag("Blue", "0 -1.5 -0.5");
        Do("key Escape", "wait 2");
        Assert.Equal(InGameMenuManager.MenuState.PAUSE, State);
        // The pause view puts the menu camera at (10, 12, 0), beside the win view at (0, 12, 0).
        Near(0f, (Find("MenuCamHolder").transform.localPosition - new Vector3(10f, 12f, 0f)).magnitude);
        Assert.Equal("1", Text("PauseLevelDisplay"));
        Assert.Equal("Moves: 1", Text("PauseMovesDisplay"));
        // Blocks cannot be selected while the game is paused.
        Assert.False(Find("GameManager").GetComponent<SelectionManager>().enabled);
        Click("OptionsBtn", "MenuCam");
        Do("wait 2");
        NearAngle(270f, Find("MenuCamHolder").transform.localRotation.eulerAngles.y);
        Click("SfxBtn", "MenuCam");
        Assert.False(SaveManager.IsSfxOn());
        // On the level's options face the music bar lies along z at x 26.1. z -3 gives a volume of
        // 0 and z 0 gives one half.
        Near(0f, MenuTests.Slide("MusicSliderHandle", "26.1 0.4 -3", "MenuCam"));
        Near(0f, SaveManager.GetMusicVolume());
        Near(0.5f, MenuTests.Slide("MusicSliderHandle", "26.1 0.4 0", "MenuCam"), 0.02f);
        Click("BackBtn", "MenuCam");
        Do("wait 2");
        Assert.Equal(InGameMenuManager.MenuState.PAUSE, State);
        NearAngle(0f, Find("MenuCamHolder").transform.localRotation.eulerAngles.y);
        Click("ResumeBtn", "MenuCam");
        // The 6-second wait covers the camera's return, after which it is 15 units from
        // CameraHolder again.
        Do("wait 6");
        Assert.Equal(InGameMenuManager.MenuState.PLAY, State);
        Near(15f, (Pos("Main Camera") - Pos("CameraHolder")).magnitude);
        Drag("Blue", "0 -0.5 -0.5");
        Assert.Equal(2, Moves);
        Do("key Escape", "wait 2");
        // Reset reloads scene 1 with the move count back at 0.
        Click("ResetBtn", "MenuCam");
        Do("wait 0.1");
        Assert.Equal(1, Scene);
        Assert.Equal(0, Moves);
        Do("key Escape", "wait 2");
        Click("MenuBtn", "MenuCam");
        Do("wait 0.1");
        Assert.Equal(0, Scene);
        // the options saved by Back are read by the next run
        Start(0, Data);
        Assert.False(SaveManager.IsSfxOn());
        Near(0.5f, SaveManager.GetMusicVolume(), 0.02f);
    }

    [Fact]
    public void J17_HudShowsLevelAndMovesFadesAndLeaves()
    {
        Start(1);
        Assert.Equal("Level 1", Text("LevelNum"));
        Assert.Equal("Moves: 0", Text("MoveCounter"));
        Drag("Blue", "0 -1.5 -0.5");
        Assert.Equal("Moves: 1", Text("MoveCounter"));
        Do("key Escape", "wait 2");
        // The HUD's undo button is faded out while the game is paused, and after Resume the HUD
        // comes back to full alpha.
        Assert.Equal(0f, Find("UndoBtn").GetComponent<UnityEngine.UI.Image>().color.a);
        Click("ResumeBtn", "MenuCam");
        Do("wait 2");
        Assert.Equal(1f, Find("MoveCounter").GetComponent<UnityEngine.UI.Text>().color.a);
        // The HUD's own reset and main-menu buttons work without the menu camera.
        Click("ResetBtn");
        Assert.Equal(1, Scene);
        Assert.Equal("Moves: 0", Text("MoveCounter"));
        At("Blue", 0, -3, 0);
        Click("MainMenuBtn");
        Assert.Equal(0, Scene);
    }
}
