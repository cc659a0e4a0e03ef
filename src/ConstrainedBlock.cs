/*
 * Overrides DetermineDir so this block only ever steps along its movementAxis, by one unit at a
 * time, using the same check-then-move sequence as the base class.
 */
using UnityEngine;

public class ConstrainedBlock : BlockBehavior
{
    public Axis movementAxis;

    protected override bool DetermineDir(Vector3 pos)
    {
        Axis axis = Axis.X;
        int dir = 0;
        bool moved = false;

        // The int cast truncates, so a step needs the mouse at least one whole unit off the pivot:
        // an offset of 0.7 gives 0 and no move, while 1.3 gives dir +1.
        if ((int)Mathf.Abs(pos.x - transform.position.x) > 0 && movementAxis == Axis.X)
        { dir = (int)Mathf.Sign(pos.x - transform.position.x); }

        else if ((int)Mathf.Abs(pos.y - transform.position.y) > 0 && movementAxis == Axis.Y)
        { dir = (int)Mathf.Sign(pos.y - transform.position.y); axis = Axis.Y; }

        else if ((int)Mathf.Abs(pos.z - transform.position.z) > 0 && movementAxis == Axis.Z)
        { dir = (int)Mathf.Sign(pos.z - transform.position.z); axis = Axis.Z; }

        if (Mathf.Abs(dir) > 0)
        { moved = AttemptMove(axis, dir, null); }

        if (moved)
            _moved = MoveBlock(axis, dir);

        return _moved;
    }

}
