/*
 * Checks the rules the job tests rest on, one at a time. These are the best-result and unlocking
 * logic of the save classes, the clamping and reloading of options, the Utilities helpers, face
 * detection on blocks, the bounds for Master, the star thresholds, the pitch clamp, a win that is
 * final, and the wins of levels 2 and 3. Some tests build the objects directly. Others start the
 * player on a level and drive it with Drag and Click.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

// The rules, branches and error paths the jobs rest on.
public class RuleTests
{
    [Fact]
    public void LevelInfoKeepsTheBestResult()
    {
        LevelInfo info = new LevelInfo(false);
        // An unplayed level has -1 stars and 0 moves.
        Assert.Equal(-1, info.Stars);
        Assert.Equal(0, info.Moves);
        info.UpdateLevelInfo(5, 0);
        Assert.Equal(0, info.Stars);
        Assert.Equal(5, info.Moves);
        info.UpdateLevelInfo(7, 2);
        // Best stars and fewest moves are kept apart. After 5/0, 7/2 and 6/1 the result is 2 stars
        // and 5 moves, though no single run had both.
        info.UpdateLevelInfo(6, 1);
        Assert.Equal(2, info.Stars);
        Assert.Equal(5, info.Moves);
    }

    [Fact]
    public void ProgressSaveBoundsAndUnlocking()
    {
        Start();
        ProgressSave progress = new ProgressSave();
        Assert.True(progress.IsLevelUnlocked(0));
        Assert.False(progress.IsLevelUnlocked(1));
        // Index 30 is out of range: it reads as locked with -1 stars and 0 moves, and saving there
        // throws nothing.
        Assert.False(progress.IsLevelUnlocked(30));
        Assert.Equal(-1, progress.GetBestStars(30));
        Assert.Equal(0, progress.GetBestMoves(30));
        progress.SaveLevel(30, 1, 3);
        progress.SaveLevel(0, 4, 2);
        Assert.Equal(4, progress.GetBestMoves(0));
        // Saving level n unlocks level n+1.
        Assert.True(progress.IsLevelUnlocked(1));
        progress.SaveLevel(1, 4, 2);
        Assert.True(progress.IsLevelUnlocked(2));
        // level 3 is the last scene of the build: nothing past it unlocks
        progress.SaveLevel(2, 4, 2);
        Assert.False(progress.IsLevelUnlocked(3));
        progress.UnlockAll();
        // UnlockAll reaches index 29, so there are at least 30 entries.
        Assert.True(progress.IsLevelUnlocked(29));
    }

    [Fact]
    public void SaveManagerWritesAndReadsBackClampedOptionsAndProgress()
    {
        Start();
        // Volumes of 1.5 and -0.2 are kept as 1 and 0.
        SaveManager.SaveOptions(false, true, 1.5f, -0.2f);
        // The call with no arguments writes the options already in memory to disk.
        SaveManager.SaveOptions();
        SaveManager.SaveProgress(1, 3, 2);
        Start(0, Data);
        Assert.Single(Directory.GetFiles(Data, "*.opsav"));
        Assert.False(SaveManager.IsMusicOn());
        Assert.True(SaveManager.IsSfxOn());
        Assert.Equal(1f, SaveManager.GetMusicVolume());
        Assert.Equal(0f, SaveManager.GetSfxVolume());
        Assert.Equal(3, SaveManager.GetLevelMoves(1));
        Assert.Equal(2, SaveManager.GetLevelStars(1));
        Assert.True(SaveManager.IsLevelUnlocked(2));
    }

    [Fact]
    public void UtilitiesAnglesListsAndColours()
    {
        Assert.Equal(330f, Utilities.ConstrainAngle(-30f));
        // Angles are wrapped into 0 to 360: -30 becomes 330 and 400 becomes 40, and the int
        // overload does the same.
        Assert.Equal(40f, Utilities.ConstrainAngle(400f));
        Assert.Equal(200, Utilities.ConstrainAngle(200));
        Assert.Equal(330, Utilities.ConstrainAngle(-30));
        GameObject a = new GameObject("a"), b = new GameObject("b");
        List<GameObject> list = new List<GameObject> { a, null, b, a };
        Utilities.CleanList(list);
        // Nulls are dropped and only the last copy of a duplicate is kept, so {a, null, b, a}
        // becomes {b, a}.
        Assert.Equal(new[] { b, a }, list);
        // The colour is moved half way to white, so (1, 0, 0) becomes (1, 0.5, 0.5) and white
        // stays white.
        Assert.Equal(new Color(1f, 0.5f, 0.5f), Utilities.FadeColor(new Color(1f, 0f, 0f)));
        Assert.Equal(Color.white, Utilities.FadeColor(Color.white));
        // The angle is measured clockwise from +y: (1, 1) gives 45, (1, -1) gives 135, (0, -1)
        // gives 180 and (-1, 0) gives 270.
        Near(45f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(1, 1)));
        Near(315f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(-1, 1)));
        Near(135f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(1, -1)));
        Near(225f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(-1, -1)));
        Assert.Equal(180f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(0, -1)));
        Assert.Equal(270f, Utilities.FindAngle(new Vector2(0, 0), new Vector2(-1, 0)));
    }

    [Fact]
    public void DetermineSideOnEachFace()
    {
        Start(2);
        BlockBehavior block = Find("Constrained").GetComponent<BlockBehavior>();
        Vector3 at = block.transform.position;
        var faces = new Dictionary<BlockBehavior.Sides, Vector3> {
            { BlockBehavior.Sides.RIGHT, Vector3.right }, { BlockBehavior.Sides.LEFT, Vector3.left },
            { BlockBehavior.Sides.TOP, Vector3.up }, { BlockBehavior.Sides.BOTTOM, Vector3.down },
            { BlockBehavior.Sides.FRONT, Vector3.forward }, { BlockBehavior.Sides.BACK, Vector3.back } };
        foreach (var face in faces)
        {
            Vector3 off = new Vector3(0.1f, 0.2f, 0.15f);
            // Scaling by the face's squared normal zeroes the offset along that axis. For RIGHT,
            // the offset (0.1, 0.2, 0.15) becomes (0, 0.2, 0.15), so the point lies on the face's
            // plane inside the face.
            off = off - Vector3.Scale(off, Vector3.Scale(face.Value, face.Value));
            block.DetermineSide(at + face.Value * 0.5f + off);
            Assert.Equal(face.Key, block.Side);
        }
        // a point on no face leaves the side as it was
        block.DetermineSide(at + new Vector3(0.2f, 0.2f, 0.2f));
        // The loop ends on BACK, which is why BACK is the side left standing.
        Assert.Equal(BlockBehavior.Sides.BACK, block.Side);
        // a hit a hair off the face, as a physics hit lies, is still on it
        block.DetermineSide(at + new Vector3(0.1f, 0.49999f, 0.2f));
        Assert.Equal(BlockBehavior.Sides.TOP, block.Side);
        // the long block: its far end at 1.5 is its right face, its near end its left
        LongBlock long1 = Find("LongBlock").GetComponent<LongBlock>();
        long1.DetermineSide(long1.transform.position + new Vector3(1.5f, 0.1f, 0.1f));
        Assert.Equal(BlockBehavior.Sides.RIGHT, long1.Side);
        long1.DetermineSide(long1.transform.position + new Vector3(-0.5f, 0.1f, 0.1f));
        Assert.Equal(BlockBehavior.Sides.LEFT, long1.Side);
        // The long block's right face is 1.5 from its origin, and its left face is -0.5 from it.
        long1.DetermineSide(long1.transform.position + new Vector3(1.49999f, 0.1f, 0.1f));
        Assert.Equal(BlockBehavior.Sides.RIGHT, long1.Side);
    }

    [Fact]
    public void MasterIsBlockedAheadAndPushesCarriedBlocksPastTheBound()
    {
        Start(3);
        Find("Carried").transform.position = new Vector3(-4f, 0f, 1f);
        Drag("Master", "-9 0 -0.5");
        At("Master", -5, 0, 0);
        // Carried, placed on the line ahead at z 1, is pushed to x -6, one past the bound at which
        // Master stops at -5.
        At("Carried", -6, 0, 1);
        // a block just ahead stops it, though it is on the master's line
        Find("Free").transform.position = new Vector3(-4f, 0f, 0f);
        Drag("Master", "0 0 -0.5");
        At("Master", -5, 0, 0);
        // Free, directly to the right at z 0, blocks Master, so nothing moves.
        At("Free", -4, 0, 0);
    }

    [Fact]
    public void StarThresholds()
    {
        Start(1);
        LevelManager manager = Find("GameManager").GetComponent<LevelManager>();
        int[] stars = { 3, 3, 3, 2, 1, 0 };
        for (int moves = 0; moves < stars.Length; moves++)
        {
            manager.CalculateStars();
            // CalculateStars runs before each IncrementMoves, so the index equals the move count:
            // 0 to 2 moves give 3 stars, 3 gives 2, 4 gives 1 and 5 gives 0.
            Assert.Equal(stars[moves], manager.Stars);
            manager.IncrementMoves();
        }
    }

    [Fact]
    public void OrbitPitchIsClampedDownwardsToo()
    {
        Start(1);
        Drag("0 -8.6 0", "0 8.6 0");
        // The clamp at -80 degrees of pitch reads as 280 in eulerAngles.
        Near(280f, Find("CameraHolder").transform.rotation.eulerAngles.x, 0.5f);
    }

    [Fact]
    public void WinIsCountedOnceAndLaterDragsDoNothing()
    {
        Start(1);
        Drag("Red1", "0 1 -0.5");
        Drag("Blue", "0 0 -0.5");
        int sounds = Sfx.oneShots;
        Drag("Green", "1 1.5 -0.5");
        Do("wait 1");
        At("Green", 1, -1, 0);
        Assert.Equal(2, Find("GameManager").GetComponent<LevelManager>().Moves);
        // After the win, the drag leaves Green where it was, adds no move and plays no sound,
        // because selection has been turned off.
        Assert.Equal(sounds, Sfx.oneShots);
        Assert.False(Find("GameManager").GetComponent<SelectionManager>().enabled);
    }

    [Fact]
    public void LevelsTwoAndThreeAreWonAndNextAfterTheLastLeadsToTheMenu()
    {
        Start(2);
        Drag("Constrained", "-1 -1 -0.5");
        Drag("LongBlock", "-1 0 -0.5");
        Do("wait 2");
        Assert.Equal("Moves: 2", Text("ScoreDisplay"));
        Click("NextBtn", "MenuCam");
        Do("wait 0.3");
        Assert.Equal(3, Scene);
        Drag("Master", "-1 0 -0.5");
        Drag("Free", "1 0 -0.5");
        Do("wait 2");
        Assert.Equal(3, SaveManager.GetLevelStars(3));
        Click("NextBtn", "MenuCam");
        // There is no level after 3, so Next returns to the main menu in scene 0.
        Assert.Equal(0, Scene);
    }
}
