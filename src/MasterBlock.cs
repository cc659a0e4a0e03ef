/*
 * Drives a constrained block that steps on the two axes other than movementAxis and carries other
 * blocks with it. Each frame Update drops blocks whose movementAxis coordinate no longer equals
 * this block's, then adds those from the manager's block list whose coordinate does, marking each
 * with a copy of the Indicator child. When this block moves while selected, MoveBlock moves it and
 * its links through the base class, then tries to step each affected block the same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class MasterBlock : ConstrainedBlock
{

    // blocks affected by the master
    private List<BlockBehavior> _affected;
    // scene script that holds all blocks
    private SelectionManager _manager;
    // indicator for the master
    private GameObject _indicator;

    // Use this for initialization
    protected override void Start()
    {

        // Runs first so the base block's colours and link coroutine are set up before the master's
        // own state.
        base.Start();

        // Needs a child named Indicator, which is rotated below and cloned by AddIndicator.
        _indicator = transform.FindChild("Indicator").gameObject;

        // Needs a GameObject named GameManager carrying the SelectionManager whose BlockScripts
        // are scanned every frame.
        _manager = GameObject.Find("GameManager").GetComponent<SelectionManager>();

        _affected = new List<BlockBehavior>();

        // For Y the indicator keeps its authored rotation.
        switch (movementAxis)
        {
            case Axis.X:
                _indicator.transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            case Axis.Z:
                _indicator.transform.localRotation = Quaternion.Euler(90, 0, 0);
                break;
        }
    }

    protected override void Update()
    {

        CheckAffected();

        CheckAreaOfInfluence();

        base.Update();

    }

    // check which direction to go in clicked block
    protected override bool DetermineDir(Vector3 pos)
    {
        Axis axis = Axis.X;
        int dir = 0;
        bool moved = false;

        // The reverse of ConstrainedBlock: movementAxis is skipped and the first other axis whose
        // offset truncates to at least one unit sets the step. With movementAxis Y and an offset
        // of (0.4, 3, 1.6), X truncates to 0, Y is skipped, and Z gives dir +1.
        if ((int)Mathf.Abs(pos.x - transform.position.x) > 0 && movementAxis != Axis.X)
        { dir = (int)Mathf.Sign(pos.x - transform.position.x); }

        else if ((int)Mathf.Abs(pos.y - transform.position.y) > 0 && movementAxis != Axis.Y)
        { dir = (int)Mathf.Sign(pos.y - transform.position.y); axis = Axis.Y; }

        else if ((int)Mathf.Abs(pos.z - transform.position.z) > 0 && movementAxis != Axis.Z)
        { dir = (int)Mathf.Sign(pos.z - transform.position.z); axis = Axis.Z; }

        if (Mathf.Abs(dir) > 0)
        { moved = AttemptMove(axis, dir, null); }

        if (moved)
            _moved = MoveBlock(axis, dir);

        return _moved;
    }

    // master error checking movedblocks
    protected internal override bool MoveBlock(Axis axis, int dir)
    {
        // When not selected this returns false without moving, so a master shifts only while it is
        // the selected block.
        if (_selected && base.MoveBlock(axis, dir))
        {
            for (int i = 0; i < _affected.Count; i++)
            {
                // With a null parent an unselected block moves only if nothing lies within one
                // unit ahead. The list is walked in order, so of two aligned blocks adjacent along
                // the step, one checked before its neighbour ahead has moved stays put.
                if (_affected[i].AttemptMove(axis, dir, null))
                    _affected[i].MoveBlock(axis, dir);
            }

            return true;
        }

        return false;
    }

    // check if block is in front of master block
    protected override GameObject CheckForBlock(Axis axis, int dir)
    {
        RaycastHit hit;
        hit = new RaycastHit();

        // Casts one unit from the pivot along the step and returns the first block collider hit,
        // or null.
        switch (axis)
        {
            case Axis.X:
                Physics.Raycast(transform.position, Vector3.right * dir, out hit, 1f, SelectionManager.BlockLayer);
                break;

            case Axis.Y:
                Physics.Raycast(transform.position, Vector3.up * dir, out hit, 1f, SelectionManager.BlockLayer);
                break;

            case Axis.Z:
                Physics.Raycast(transform.position, Vector3.forward * dir, out hit, 1f, SelectionManager.BlockLayer);
                break;
        }
        if (hit.collider != null)
            return hit.collider.gameObject;
        else
            return null;
    }

    // blocks affected by master and lining up with it
    private void CheckAreaOfInfluence()
    {
        switch (movementAxis)
        {
            case Axis.X:

                for (int i = 0; i < _manager.BlockScripts.Length; i++)
                {

                    // Exact float equality: with the master at x = 2, any block at (2, y, z)
                    // counts. AddBlock filters out this block and any already held.
                    if (_manager.BlockScripts[i].gameObject.transform.position.x == transform.position.x)
                    {
                        AddBlock(_manager.BlockScripts[i]);
                    }
                }

                break;

            case Axis.Y:

                for (int i = 0; i < _manager.BlockScripts.Length; i++)
                {

                    if (_manager.BlockScripts[i].gameObject.transform.position.y == transform.position.y)
                    {
                        AddBlock(_manager.BlockScripts[i]);
                    }
                }

                break;

            case Axis.Z:

                for (int i = 0; i < _manager.BlockScripts.Length; i++)
                {
                    if (_manager.BlockScripts[i].gameObject.transform.position.z == transform.position.z)
                    {
                        AddBlock(_manager.BlockScripts[i]);
                    }
                }

                break;

            default:
                break;
        }
    }

    // add indicator of movement to block
    private void AddIndicator(GameObject block)
    {
        // The copy is named Indicator so RemoveBlock can find it by name later.
        GameObject indicator = (GameObject)Instantiate(_indicator, block.transform.position, _indicator.transform.rotation);
        indicator.transform.parent = block.transform;
        indicator.name = "Indicator";

    }

    // add block to be moved by master
    private void AddBlock(BlockBehavior blockScript)
    {
        if (!CheckForBlock(blockScript))
        {
            _affected.Add(blockScript);
            AddIndicator(blockScript.gameObject);
        }
    }

    // remove affected block
    private void RemoveBlock(int index)
    {
        Destroy(_affected[index].transform.Find("Indicator").gameObject);
        _affected.RemoveAt(index);
    }

    // determine if affected block has already been added
    private bool CheckForBlock(BlockBehavior blockScript)
    {
        // The master itself counts as already added, so it never enters its own list.
        if (blockScript.gameObject != gameObject)
        {
            if (_affected.Find(b => b == blockScript) != null)
                return true;
            else
                return false;
        }
        else
            return true;
    }

    // loop to check if blocks we're still in its area of influence
    private void CheckAffected()
    {
        // Runs backwards so that removing an entry by index skips none of the others.
        for (int i = _affected.Count - 1; i >= 0; i--)
        {
            // A block leaves once its movementAxis coordinate differs from this block's, and its
            // indicator is destroyed with it.
            switch (movementAxis)
            {
                case Axis.X:

                    if (_affected[i].gameObject.transform.position.x != transform.position.x)
                    {
                        RemoveBlock(i);
                    }

                    break;

                case Axis.Y:

                    if (_affected[i].gameObject.transform.position.y != transform.position.y)
                    {
                        RemoveBlock(i);
                    }

                    break;

                case Axis.Z:

                    if (_affected[i].gameObject.transform.position.z != transform.position.z)
                    {
                        RemoveBlock(i);
                    }

                    break;
            }
        }
    }

}
