/*
 * Tracks per-level progress in a table of 30 LevelInfo entries, built by Reset from the
 * constructor with only level 0 unlocked. Queries return fallback values for level numbers past
 * the table, and SaveLevel records a result and then unlocks the following level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ProgressSave
{
    private LevelInfo[] levelInfo;

    public ProgressSave()
    {
        Reset();
    }

    //-------------------------------------------------------
    // Logic Methods
    //-------------------------------------------------------

    public int GetBestMoves(uint levelNum)
    {
        // Because the index is unsigned, only the upper bound needs checking.
        if (levelNum < levelInfo.Length)
            return levelInfo[levelNum].Moves;

        return 0;
    }

    public int GetBestStars(uint levelNum)
    {
        if (levelNum < levelInfo.Length)
            return levelInfo[levelNum].Stars;

        return -1;
    }

    public bool IsLevelUnlocked(uint levelNum)
    {
        if (levelNum < levelInfo.Length)
            return levelInfo[levelNum].IsUnlocked;

        return false;
    }

    public void SaveLevel(uint levelNum, int moves, int stars)
    {
        if (levelNum < levelInfo.Length)
        {
            levelInfo[levelNum].UpdateLevelInfo(moves, stars);

            // The next level unlocks only if its index is below the build scene count minus one.
            // With 12 scenes, finishing level 9 unlocks level 10, but finishing level 10 unlocks
            // nothing.
            if (levelNum + 1 < SceneManager.sceneCountInBuildSettings - 1 && !levelInfo[levelNum + 1].IsUnlocked)
                levelInfo[levelNum + 1].UnlockLevel();
        }
    }

    public void Reset()
    {
        // Allocates a fresh array, which discards every earlier result.
        levelInfo = new LevelInfo[30];

        for (int i = 0; i < levelInfo.Length; i++)
        {
            if (i == 0)
                levelInfo[i] = new LevelInfo(unlocked: true);
            else
                levelInfo[i] = new LevelInfo(unlocked: false);
        }
    }

    public void UnlockAll()
    {
        for (int i = 0; i < levelInfo.Length; i++)
        {
            // Only entries that are still locked are unlocked.
            if (!levelInfo[i].IsUnlocked)
                levelInfo[i].UnlockLevel();            
        }
    }
}
