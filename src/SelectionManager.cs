/*
 * Turns a left click on a block into a selection, then passes the held mouse button on to that
 * block's move requests each frame. On release, a move that took place is counted on LevelManager
 * and snapshotted in UndoTracker; the plane indicator is then hidden and all blocks fade back in.
 * The selection flag and the block layer mask are static so other scripts can read them. Once
 * LevelManager reports a win, the result is saved and this component disables itself, which ends
 * all further selection.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class SelectionManager : MonoBehaviour {

    private static bool _blockSelected;

    /// <summary>
    /// Holds the bit for layer 0 until Start replaces it with the bit for the "Blocks" layer.
    /// </summary>
    public static LayerMask BlockLayer = 1;
    /// <summary>
    /// Screen position where the click was pressed; CameraOrbit reads it as the origin of its drag.
    /// </summary>
    private Vector2 _mouseOrigin;
    private RaycastHit _hit;

    private BlockBehavior _target;

    /// <summary>
    /// Filled once in Start from objects tagged "Block", so fading only ever reaches those objects.
    /// </summary>
    private BlockBehavior[] _blockScripts;

    private GameObject _planeIndicator;

    private LevelManager _manager;
    private UndoTracker _undoTracker;

    public static bool BlockSelected {
        get { return _blockSelected; }
    }
    public Vector2 MouseOrigin {
        get { return _mouseOrigin; }
    }
    public BlockBehavior[] BlockScripts {
        get { return _blockScripts; }
    }

    private void Start() {

        Prefabs.LoadAll("Prefabs");

        _blockScripts = GetBlockScripts();

        _blockSelected = false;
        _target = null;

        BlockLayer = 1 << LayerMask.NameToLayer("Blocks");

        _planeIndicator = GameObject.FindGameObjectWithTag("PlaneIndicator");
        _planeIndicator.SetActive(false);

        _manager = GetComponent<LevelManager>();
        _undoTracker = GetComponent<UndoTracker>();

    }

    private void Update() {

        if(!_blockSelected) {

            // A click on a block fades every block out inside CheckClick and leaves the hit in
            // _hit for SetBlock to read.
            if(CheckClick())
                SetBlock();

        }
        else {

            if(Input.GetMouseButton(0))
                _target.RequestMove();
            else {

                // SetBlock cleared Moved, so a click that never moves the block is neither counted
                // nor recorded for undo.
                if(_target.Moved) {

                    _manager.IncrementMoves();
                    _undoTracker.RecordState();

                }

                _planeIndicator.SetActive(false);
                _blockSelected = false;
                _target.IsSelected = false;

                FadeBlocksIn();

            }

        }

        // A win adds one more move before the stars are calculated. Disabling the component stops
        // this block from running again on later frames.
        if(_manager.Win) {

            _manager.IncrementMoves();
            _manager.CalculateStars();
            // The active scene's build index is passed to SaveProgress as the level number.
            SaveManager.SaveProgress((uint)SceneManager.GetActiveScene().buildIndex, _manager.Moves, _manager.Stars);
            enabled = false;

        }

    }

    //cast a ray from the clicked point and if it hits a block, set it as selected
    private bool CheckClick() {

        if(Input.GetMouseButtonDown(0)) {

            _mouseOrigin = Input.mousePosition;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // The return value is not used; a miss clears _hit, so the collider check below tells
            // whether a block was hit.
            Physics.Raycast(ray, out _hit, Mathf.Infinity, BlockLayer);

            if(_hit.collider != null) {

                if(_hit.collider.CompareTag("Block")) {

                    FadeBlocksOut();

                    return true;

                }
                else {

                    return false;

                }

            }
            else {

                return false;

            }

        }
        else
            return false;

    }

    //perform the steps needed for initial selection
    private void SetBlock() {

        _blockSelected = true;
        _target = _hit.collider.gameObject.GetComponent<BlockBehavior>();
        _target.IsSelected = true;
        // DetermineSide has to run before SetIndicator, because SetIndicator reads the side it
        // chose.
        _target.DetermineSide(_hit.point);
        SetIndicator();
        _target.Selected();
        _target.Moved = false;

    }

    //set the indicator based on block orientation
    private void SetIndicator() {

        // Each pair of opposite faces gets one rotation, and the indicator is placed on that
        // face's axis at the block's coordinate. For example, a TOP hit on a block at y 2 puts the
        // indicator at (0, 2, 0) with a 90 degree x rotation.
        if(_target.Side == BlockBehavior.Sides.TOP || _target.Side == BlockBehavior.Sides.BOTTOM) {

            _planeIndicator.transform.localRotation = Quaternion.Euler(90, 0, 0);

            _planeIndicator.transform.position = new Vector3(0, _target.gameObject.transform.position.y, 0);

        }
        else if(_target.Side == BlockBehavior.Sides.LEFT || _target.Side == BlockBehavior.Sides.RIGHT) {

            _planeIndicator.transform.localRotation = Quaternion.Euler(0, 90, 0);

            _planeIndicator.transform.position = new Vector3(_target.gameObject.transform.position.x, 0, 0);

        }
        else if(_target.Side == BlockBehavior.Sides.FRONT || _target.Side == BlockBehavior.Sides.BACK) {

            _planeIndicator.transform.localRotation = Quaternion.Euler(0, 0, 90);

            _planeIndicator.transform.position = new Vector3(0, 0, _target.gameObject.transform.position.z);

        }

        _planeIndicator.SetActive(true);

    }

    //fade the color of all blocks
    private void FadeBlocksOut() {

        foreach(BlockBehavior script in _blockScripts)
            script.FadeOutBlock();

    }

    //return all blocks to regular colors
    private void FadeBlocksIn() {

        foreach(BlockBehavior script in _blockScripts)
            script.FadeInBlock();

    }

    //return all the blocks in the scene
    private BlockBehavior[] GetBlockScripts() {

        // The order follows what FindGameObjectsWithTag returns, and each object found is expected
        // to carry a BlockBehavior.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
        BlockBehavior[] blockScripts = new BlockBehavior[blocks.Length];

        for(int i = 0; i < blockScripts.Length; i++)
            blockScripts[i] = blocks[i].GetComponent<BlockBehavior>();

        return blockScripts;

    }

}
