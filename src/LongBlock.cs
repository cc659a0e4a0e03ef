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

        return base.CheckForBlock(axis, dir);

    }

    public override void DetermineSide(Vector3 impact) {

        // Works in local space, where the faces on the long axis sit at 1.5 and all other faces at
        // 0.5.
        Vector3 newHit = transform.InverseTransformPoint(impact);
        Vector3 absHit = new Vector3(Mathf.Abs(newHit.x), Mathf.Abs(newHit.y), Mathf.Abs(newHit.z));

        _trackPos = transform.position;

        //determine which side was hit
        if(absHit.x == 1.5f) {

            _side = Sides.RIGHT;
            _trackPos.x += GetComponent<Renderer>().bounds.extents.x;

        }
        else if(absHit.y == 1.5f) {

            _side = Sides.TOP;
            _trackPos.y += GetComponent<Renderer>().bounds.extents.y;

        }
        else if(absHit.z == 1.5f) {

            _side = Sides.FRONT;
            _trackPos.z += GetComponent<Renderer>().bounds.extents.z;

        }
        else if(absHit.x == 0.5f) {

            if(newHit.x > 0) {

                _side = Sides.RIGHT;
                _trackPos.x += GetComponent<Renderer>().bounds.extents.x;

            }
            else if(newHit.x < 0) {

                _side = Sides.LEFT;
                _trackPos.x -= GetComponent<Renderer>().bounds.extents.x;

            }

        }
        else if(absHit.y == 0.5f) {

            if(newHit.y > 0) {

                _side = Sides.TOP;
                _trackPos.y += GetComponent<Renderer>().bounds.extents.y;

            }
            else if(newHit.y < 0) {

                _side = Sides.BOTTOM;
                _trackPos.y -= GetComponent<Renderer>().bounds.extents.y;

            }

        }
        else if(absHit.z == 0.5f) {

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
