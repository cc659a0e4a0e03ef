using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base draggable block: moves one unit per step, stays within RANGE of the origin and pulls linked
/// blocks with it.
/// </summary>
public class BlockBehavior : MonoBehaviour
{
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public enum Sides
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
        FRONT,
        BACK
    }

    /// <summary>
    /// Blocks may occupy coordinates from -5 to 5 on each axis.
    /// </summary>
    private const int RANGE = 5;

    /// <summary>
    /// How far a hit point may lie off a face, as a physics hit does, and still be on it.
    /// </summary>
    protected const float FACE_TOLERANCE = 0.001f;

    public List<GameObject> linked;

    // links for the linked objects
    private GameObject[] _links;
    // connector objects for easy line movement
    private ConnectorBehavior[] _connectors;

    private Color _origColor;
    private Color _fadedColor;

    // side raycast is from
    protected Sides _side;
    // to check if block moved
    protected bool _moved;
    // to tell if mouse is currently on this block
    protected bool _selected;
    // plane on the chosen axis for movement
    protected Plane _movementPlane;
    // position of the mouse for tracking
    protected Vector3 _trackPos;

    private BlockBehavior[] _blockScripts;

    // length of moving box
    private float moveBufferDist = 1.2f;

    public GameObject[] Links { get { return _links; } }
    public Color OrigColor { get { return _origColor; } }
    public Color FadedColor { get { return _fadedColor; } }

    public Sides Side { get { return _side; } }

    public bool Moved { get { return _moved; } set { _moved = value; } }
    public bool IsSelected { get { return _selected; } set { _selected = value; } }


    // Use this for initialization
    protected virtual void Start()
    {
        _side = Sides.LEFT;
        _moved = false;

        // Runs before CheckColorMatches and the coroutine so later index-based lookups into linked
        // line up.
        Utilities.CleanList(linked);

        _origColor = GetComponent<Renderer>().material.color;

        _fadedColor = Utilities.FadeColor(_origColor, 0.5f);

        // Matching colours make links two-way by adding this block to the other's linked list.
        CheckColorMatches();

        //create links
        StartCoroutine(HandleLinks());
    }

    protected virtual void Update()
    {
    }

    // keep block with mouse on a straight line based on chosen axis
    public void RequestMove()
    {
        Vector3 pos = GetMovePos();

        // adjust for offset, can see in editor
        pos = CorrectPos(pos);

        // Order matters: the plane-hit point is shifted back from the clicked face before the
        // offset is measured.
        DetermineDir(pos);
    }

    // for smooth movement on a straight line
    private Vector3 GetMovePos()
    {
        float enter;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // If the ray is parallel to the plane, enter is 0 and the point is the ray origin.
        _movementPlane.Raycast(ray, out enter);

        return ray.GetPoint(enter);
    }

    // directional movement
    protected virtual bool DetermineDir(Vector3 pos)
    {
        Axis axis = Axis.X;
        int dir = 0;
        bool moved = false;
        // Measured from the block's centre, which for a long block is not its pivot.
        Vector3 centre = GetComponent<Renderer>().bounds.center;

        // X is tested first, so a diagonal drag beyond 1.2 on several axes moves along X.
        if (Mathf.Abs(pos.x - centre.x) > moveBufferDist)
        { dir = (int)Mathf.Sign(pos.x - centre.x); }

        else if (Mathf.Abs(pos.y - centre.y) > moveBufferDist)
        { dir = (int)Mathf.Sign(pos.y - centre.y); axis = Axis.Y; }

        else if (Mathf.Abs(pos.z - centre.z) > moveBufferDist)
        { dir = (int)Mathf.Sign(pos.z - centre.z); axis = Axis.Z; }

        if (Mathf.Abs(dir) > 0)
        { moved = AttemptMove(axis, dir, null); }

        // AttemptMove only checks; MoveBlock changes the position. A step that is refused later
        // in the drag leaves _moved as it was.
        if (moved)
            _moved = MoveBlock(axis, dir);


        return _moved;
    }

    // see if block can move in desired area
    public virtual bool AttemptMove(Axis axis, int dir, BlockBehavior parent)
    {
        bool moved = false;
        int blockIndex = -1;

        // Out-of-arena is treated as blocked, so nothing further is checked.
        if (CheckBlockPos(axis, dir))
        {
            GameObject hitBlock = CheckForBlock(axis, dir);

            // if hit a block
            if (hitBlock != null)
            {
                // A linked block in the way only moves aside when this block is being dragged
                // directly.
                blockIndex = linked.FindIndex(b => b == hitBlock);
                // block we hit is a child
                if (blockIndex > -1 && _selected)
                {
                    if (_selected && _blockScripts[blockIndex].AttemptMove(axis, dir, this))
                    {
                        moved = true;
                    }
                }
                else if (parent != null)
                {
                    blockIndex = parent.linked.FindIndex(b => b == hitBlock);

                    if (blockIndex > -1 && parent.CheckConnectedBlockMovement(blockIndex, axis, dir))
                    {
                        moved = true;
                    }

                }
            }
            else
            {
                // An empty path is always passable.
                moved = true;
            }
        }

        return moved;
    }

    // request block to move, moves linked/child blocks too
    protected internal virtual bool MoveBlock(Axis axis, int dir)
    {
        switch (axis)
        {
            case Axis.X:
                Vector3 pos = transform.position;
                pos.x += dir;
                transform.position = pos;
                break;

            case Axis.Y:
                pos = transform.position;
                pos.y += dir;
                transform.position = pos;
                break;

            case Axis.Z:
                pos = transform.position;
                pos.z += dir;
                transform.position = pos;
                break;
        }

        // check if connected to other blocks
        if (_selected)
        {
            // play sound if it moved
            if (dir != 0)
            {
                InGameAudioManager.PlayMoveSound();
            }

            // move other blocks if there moving this block, avoid circular calls
            for (int i = 0; i < _blockScripts.Length; i++)
            {
                // Each linked block is checked before moving so a blocked link stays put while
                // this one still moves.
                if (_blockScripts[i].AttemptMove(axis, dir, this))
                {
                    _blockScripts[i].MoveBlock(axis, dir);
                }
            }
        }

        // Always true; blockage is decided before this is called.
        return true;
    }

    // check if block is still in the arena
    public bool CheckBlockPos(Axis axis, int dir)
    {
        bool inPos = true;
        // The centre keeps both units of a long block within RANGE.
        Vector3 centre = GetComponent<Renderer>().bounds.center;
        switch (axis)
        {
            case Axis.X:
                // Stepping past RANGE is only refused if it increases distance beyond the bound;
                // e.g. at x = 6, dir = -1 gives 5 and is allowed.
                if (Mathf.Abs(centre.x + dir) > RANGE)
                {
                    // Only the selected block is bounded here; carried blocks can be pushed
                    // outside.
                    if (Mathf.Abs(centre.x + dir) - RANGE > Mathf.Abs(centre.x) - RANGE && _selected)
                    {
                        inPos = false;
                    }
                }
                break;

            case Axis.Y:
                if (Mathf.Abs(centre.y + dir) > RANGE)
                {
                    if (Mathf.Abs(centre.y + dir) - RANGE > Mathf.Abs(centre.y) - RANGE && _selected)
                    {
                        inPos = false;
                    }
                }
                break;

            case Axis.Z:
                if (Mathf.Abs(centre.z + dir) > RANGE)
                {
                    if (Mathf.Abs(centre.z + dir) - RANGE > Mathf.Abs(centre.z) - RANGE && _selected)
                    {
                        inPos = false;
                    }
                }
                break;
        }
        return inPos;
    }

    // check if block is in front of them
    protected virtual GameObject CheckForBlock(Axis axis, int dir)
    {
        RaycastHit hit;
        hit = new RaycastHit();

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

        // Null when nothing is within one unit in the move direction.
        if (hit.collider != null)
            return hit.collider.gameObject;
        else
            return null;
    }

    // adust pos for movement, based on  current material, because the movement box dimentsions are larger than the block
    // so this ensures that the block movement is flush
    private Vector3 CorrectPos(Vector3 pos)
    {
        // Shifts the pointer inward by half the block size so the step is measured from the
        // centre, not the clicked face.
        switch (_side)
        {
            case Sides.RIGHT:
                pos.x -= GetComponent<Renderer>().bounds.extents.x;
                break;

            case Sides.LEFT:
                pos.x += GetComponent<Renderer>().bounds.extents.x;
                break;

            case Sides.TOP:
                pos.y -= GetComponent<Renderer>().bounds.extents.y;
                break;

            case Sides.BOTTOM:
                pos.y += GetComponent<Renderer>().bounds.extents.y;
                break;

            case Sides.FRONT:
                pos.z -= GetComponent<Renderer>().bounds.extents.z;
                break;

            case Sides.BACK:
                pos.z += GetComponent<Renderer>().bounds.extents.z;
                break;
        }

        return pos;
    }

    // show block at faded rate
    public void FadeOutBlock()
    {
        GetComponent<Renderer>().material.color = _fadedColor;
    }
    // show blocks at full capacity
    public void FadeInBlock(BlockBehavior connected = null)
    {
        GetComponent<Renderer>().material.color = _origColor;
    }

    // check how to interact with other blocks depending on if this block is selected
    public void Selected()
    {
        this.FadeInBlock();

        foreach (BlockBehavior block in _blockScripts)
        {
            block.FadeInBlock(this);
        }
    }

    // check if new connections have been made after movement
    public void CheckConnections()
    {
        // Only grows the array, copying existing scripts and fetching new ones from linked;
        // removed links are not handled.
        if (linked.Count > _blockScripts.Length)
        {
            BlockBehavior[] temp = _blockScripts;
            _blockScripts = new BlockBehavior[linked.Count];

            for (int i = 0; i < _blockScripts.Length; i++)
            {
                if (i < temp.Length)
                {
                    _blockScripts[i] = temp[i];
                }
                else
                    _blockScripts[i] = linked[i].GetComponent<BlockBehavior>();
            }
        }
    }

    // check if connected block can also move
    public bool CheckConnectedBlockMovement(int blockIndex, Axis axis, int dir)
    {
        // see if connection can move
        if (_blockScripts[blockIndex].AttemptMove(axis, dir, this))
        {
            return true;
        }

        return false;
    }

    // get block side based on impact so movement plane is the same level as the mouse
    public virtual void DetermineSide(Vector3 impact)
    {
        // Works in local space so a face is found by a coordinate of ±0.5, within FACE_TOLERANCE,
        // which assumes a unit cube.
        Vector3 localPoint = transform.InverseTransformPoint(impact);
        Vector3 pos = new Vector3(Mathf.Abs(localPoint.x), Mathf.Abs(localPoint.y), Mathf.Abs(localPoint.z));

        // offset for movement
        _trackPos = transform.position;

        // A hit that is on no face leaves _side unchanged from the last click.
        if (Mathf.Abs(pos.x - 0.5f) < FACE_TOLERANCE)
        {
            if (localPoint.x > 0)
            {
                _side = Sides.RIGHT;
                _trackPos.x += GetComponent<Renderer>().bounds.extents.x;
            }
            else if (localPoint.x < 0)
            {
                _side = Sides.LEFT;
                _trackPos.x -= GetComponent<Renderer>().bounds.extents.x;
            }
        }
        else if (Mathf.Abs(pos.y - 0.5f) < FACE_TOLERANCE)
        {
            if (localPoint.y > 0)
            {
                _side = Sides.TOP;
                _trackPos.y += GetComponent<Renderer>().bounds.extents.y;
            }
            else if (localPoint.y < 0)
            {
                _side = Sides.BOTTOM;
                _trackPos.y -= GetComponent<Renderer>().bounds.extents.y;
            }
        }
        else if (Mathf.Abs(pos.z - 0.5f) < FACE_TOLERANCE)
        {
            if (localPoint.z > 0)
            {
                _side = Sides.FRONT;
                _trackPos.z += GetComponent<Renderer>().bounds.extents.z;
            }
            else if (localPoint.z < 0)
            {
                _side = Sides.BACK;
                _trackPos.z -= GetComponent<Renderer>().bounds.extents.z;
            }
        }

        // The drag plane sits on the clicked face so the pointer stays level with it.
        _movementPlane = GetPlane();
    }

    // get plane based on block side
    protected Plane GetPlane()
    {
        Vector3 normal = new Vector3();
        float dist = 0f;
        // The faces lie the extents away from the centre, which for a long block is not its pivot.
        Vector3 centre = GetComponent<Renderer>().bounds.center;

        switch (_side)
        {
            case Sides.RIGHT:
                normal = Vector3.right;
                // Plane(normal, d) holds points with dot(normal, p) + d = 0; e.g. x = 2, extent
                // 0.5 gives d = -2.5, so the plane is x = 2.5.
                dist = -centre.x - GetComponent<Renderer>().bounds.extents.x;
                break;

            case Sides.LEFT:
                normal = Vector3.left;
                // With normal left the sign flips: x = 2, extent 0.5 gives d = 1.5, the plane x =
                // 1.5.
                dist = centre.x - GetComponent<Renderer>().bounds.extents.x;
                break;

            case Sides.TOP:
                normal = Vector3.up;
                dist = -centre.y - GetComponent<Renderer>().bounds.extents.y;
                break;

            case Sides.BOTTOM:
                normal = Vector3.down;
                dist = centre.y - GetComponent<Renderer>().bounds.extents.y;
                break;

            case Sides.FRONT:
                normal = Vector3.forward;
                dist = -centre.z - GetComponent<Renderer>().bounds.extents.z;
                break;

            case Sides.BACK:
                normal = Vector3.back;
                dist = centre.z - GetComponent<Renderer>().bounds.extents.z;
                break;
        }

        return new Plane(normal, dist);
    }


    #region Connection Methods

    // make links for other blocks
    private void CreateLinks()
    {
        _blockScripts = new BlockBehavior[linked.Count];
        Object prefab = Prefabs.GetPrefab("Connector");

        GetConnectionScripts();

        // A two-way pair gets one connector: the first block to run builds it and the other stores
        // null.
        for (int i = 0; i < _links.Length; i++)
        {
            // if block isn't in the linked list of the other block, just make a normal link since its unidirectional
            if (_blockScripts[i].linked.Find(o => o == gameObject) == null)
            {
                MakeLink(i, prefab, false);
            }

            else
            {
                // if its bidirectional
                if (_blockScripts[i].Links[_blockScripts[i].linked.FindIndex(o => o == gameObject)] == null)
                {
                    MakeLink(i, prefab, true);
                }
                else
                    _links[i] = null;
            }
        }
    }

    // if color on are blocks, that is lined up with this one, matches with this one,
    // link them up for movement
    private void CheckColorMatches()
    {
        for (int i = 0; i < linked.Count; i++)
        {
            // Same-coloured linked blocks are made mutual so either one drags the other.
            if (linked[i].GetComponent<Renderer>().material.color == GetComponent<Renderer>().material.color)
            {
                BlockBehavior block = linked[i].GetComponent<BlockBehavior>();

                // if the block is already linked to this block, dont add again
                if (block.linked.Find(o => o == gameObject) == null)
                {
                    block.linked.Add(gameObject);
                }
            }

        }
    }

    // get each block script for easier access
    private void GetConnectionScripts()
    {
        for (int i = 0; i < linked.Count; i++)
        {
            _blockScripts[i] = linked[i].GetComponent<BlockBehavior>();
        }
    }

     /// <summary>
     /// Delays setup so every block's Start has run and their linked lists are complete before
     /// links are built.
     /// </summary>
     private IEnumerator HandleLinks()
    {
        yield return null;


        _links = new GameObject[linked.Count];
        _connectors = new ConnectorBehavior[_links.Length];
        _blockScripts = new BlockBehavior[linked.Count];

        // A further wait so the other blocks' arrays exist before CreateLinks reads their Links.
        yield return new WaitForSeconds(.1f);

        CreateLinks();
    }

    // create the connections between blocks
    private void MakeLink(int index, Object original, bool bidirectional = false)
    {
        // The connector is parented to this block so it moves with it.
        _links[index] = (GameObject)Instantiate(original, transform.position, Quaternion.identity);
        _links[index].name = "Connector" + index;
        _links[index].transform.parent = transform;

        _connectors[index] = _links[index].GetComponent<ConnectorBehavior>();

        _connectors[index].Initialize(this, _blockScripts[index], bidirectional);
    }
    #endregion
}
