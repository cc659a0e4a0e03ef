using UnityEngine;

/// <summary>
/// A block two units long along longAxis, with its pivot on the lower unit.
/// </summary>
public class LongBlock : BlockBehavior {

    public Axis longAxis;

    protected override GameObject CheckForBlock(Axis axis, int dir) {

        // Looking in the positive direction along the long axis must skip past the block's own
        // second unit, so the offset is doubled.
        if(axis == longAxis && dir > 0)
            dir *= 2;

        GameObject hitBlock = base.CheckForBlock(axis, dir);

        // Across the long axis the second unit has a path of its own, looked along from its centre.
        if(hitBlock == null && axis != longAxis) {

            Vector3 way = new Vector3(axis == Axis.X ? dir : 0, axis == Axis.Y ? dir : 0, axis == Axis.Z ? dir : 0);
            RaycastHit hit;

            if(Physics.Raycast(GetComponent<Renderer>().bounds.max - Vector3.one * 0.5f, way, out hit, 1f, SelectionManager.BlockLayer))
                hitBlock = hit.collider.gameObject;

        }

        return hitBlock;

    }

    public override void DetermineSide(Vector3 impact) {

        // Works in local space, where the faces on the long axis sit at 1.5 and all other faces at
        // 0.5, each within FACE_TOLERANCE.
        Vector3 newHit = transform.InverseTransformPoint(impact);
        Vector3 absHit = new Vector3(Mathf.Abs(newHit.x), Mathf.Abs(newHit.y), Mathf.Abs(newHit.z));

        // The faces lie the extents away from the centre, not from the pivot on the lower unit.
        _trackPos = GetComponent<Renderer>().bounds.center;

        //determine which side was hit
        if(Mathf.Abs(absHit.x - 1.5f) < FACE_TOLERANCE) {

            _side = Sides.RIGHT;
            _trackPos.x += GetComponent<Renderer>().bounds.extents.x;

        }
        else if(Mathf.Abs(absHit.y - 1.5f) < FACE_TOLERANCE) {

            _side = Sides.TOP;
            _trackPos.y += GetComponent<Renderer>().bounds.extents.y;

        }
        else if(Mathf.Abs(absHit.z - 1.5f) < FACE_TOLERANCE) {

            _side = Sides.FRONT;
            _trackPos.z += GetComponent<Renderer>().bounds.extents.z;

        }
        else if(Mathf.Abs(absHit.x - 0.5f) < FACE_TOLERANCE) {

            if(newHit.x > 0) {

                _side = Sides.RIGHT;
                _trackPos.x += GetComponent<Renderer>().bounds.extents.x;

            }
            else if(newHit.x < 0) {

                _side = Sides.LEFT;
                _trackPos.x -= GetComponent<Renderer>().bounds.extents.x;

            }

        }
        else if(Mathf.Abs(absHit.y - 0.5f) < FACE_TOLERANCE) {

            if(newHit.y > 0) {

                _side = Sides.TOP;
                _trackPos.y += GetComponent<Renderer>().bounds.extents.y;

            }
            else if(newHit.y < 0) {

                _side = Sides.BOTTOM;
                _trackPos.y -= GetComponent<Renderer>().bounds.extents.y;

            }

        }
        else if(Mathf.Abs(absHit.z - 0.5f) < FACE_TOLERANCE) {

            if(newHit.z > 0) {

                _side = Sides.FRONT;
                _trackPos.z += GetComponent<Renderer>().bounds.extents.z;
            }
            else if(newHit.z < 0) {

                _side = Sides.BACK;
                _trackPos.z -= GetComponent<Renderer>().bounds.extents.z;

            }

        }

        // The movement plane is derived from the side just chosen, so this must come last.
        _movementPlane = GetPlane();

    }

}
