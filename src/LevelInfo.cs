/*
 * Holds one level's unlock state and its best result, keeping the highest star count and fewest
 * moves seen.
 */
using System;

[Serializable]
public struct LevelInfo
{

    private int _stars;
    private int _moves;
    private bool _unlocked;

    public LevelInfo(bool unlocked = false)
    {
        // Starting at -1 lets any real score, even 0 stars, replace it.
        _stars = -1;
        _moves = 0;
        _unlocked = unlocked;
    }

    public int Stars
    {
        get { return _stars; }
    }

    public int Moves
    {
        get { return _moves; }
    }

    public bool IsUnlocked
    {
        get { return _unlocked; }
    }

    public void UpdateLevelInfo(int moves, int stars)
    {
        if (stars > _stars)
            _stars = stars;

        // Zero moves means no result yet, so the first result is always taken.
        if (_moves == 0 || moves < _moves)
            _moves = moves;
    }

    public void UnlockLevel()
    {
        _unlocked = true;
    }
}
