/*
 * Points a connector mesh from its parent block toward another block every frame and stretches it
 * to reach that block. It also hides or shows the mesh to match whether the connected block is
 * active. Update does nothing until Initialize sets the parent; Initialize finds the child
 * objects, gives the mesh the parent's material and sizes the connector once. After that, the mesh
 * colour follows the selection state read from SelectionManager and BlockBehavior.
 */
using UnityEngine;

public class ConnectorBehavior : MonoBehaviour {

    private BlockBehavior _parent;
    private BlockBehavior _connectedTo;
    private GameObject _connectionHolder;
    private GameObject _visualConnection;
    private bool _bidirectional;

    private void Update() {

        if(_parent != null) {

            // LookAt aims the local z axis at the connected block, and z is the axis that
            // UpdateScale stretches.
            transform.LookAt(_connectedTo.transform.position);
            UpdateScale();

			UpdateColor();

            if(!_connectedTo.gameObject.activeInHierarchy && _visualConnection.activeInHierarchy)
                _visualConnection.SetActive(false);
            else if(!_visualConnection.activeInHierarchy && _connectedTo.gameObject.activeInHierarchy)
                _visualConnection.SetActive(true);

        }

    }

    public void Initialize(BlockBehavior parent, BlockBehavior connectedTo, bool bidirectional) {

        _parent = parent;
        _connectedTo = connectedTo;
        _bidirectional = bidirectional;
        _connectionHolder = transform.FindChild("Connection").gameObject;
        _visualConnection = _connectionHolder.transform.FindChild("Mesh_Connection").gameObject;
        _visualConnection.GetComponent<Renderer>().material = parent.GetComponent<Renderer>().material;

        // A bidirectional connector's holder is moved back along local z by the parent's full z
        // depth, which is twice its extent.
        if(_bidirectional) {

            Vector3 temp = _connectionHolder.transform.localPosition;
            temp.z -= _parent.GetComponent<Renderer>().bounds.extents.z * 2;
            _connectionHolder.transform.localPosition = temp;

        }

        UpdateScale();

    }

    //update the scale of the connector to always reach the initially attached block
    private void UpdateScale() {

        Vector3 newScale = _connectionHolder.transform.localScale;

        // Length is twice the centre-to-centre distance plus a multiple of the connected block's x
        // extent: four times for one-way and eight for bidirectional. For example, a distance of 3
        // and an extent of 0.5 give 8 one-way and 10 bidirectional.
        if(!_bidirectional)
            newScale.z = (_parent.transform.position - _connectedTo.transform.position).magnitude * 2 + _connectedTo.GetComponent<Renderer>().bounds.extents.x * 4;
        else
            newScale.z = (_parent.transform.position - _connectedTo.transform.position).magnitude * 2 + _connectedTo.GetComponent<Renderer>().bounds.extents.x * 8;

        _connectionHolder.transform.localScale = newScale;

    }

	private void UpdateColor() {

		// While any block is selected, the connector takes the colour of the selected end and
		// otherwise the parent's faded colour. The connected end only counts when the connector is
		// bidirectional. With nothing selected, the connector goes back to the parent's colour.
		if(SelectionManager.BlockSelected) {

			if(_parent.IsSelected) {

				// Each branch writes the colour only when it differs, so a frame with no change
				// does not touch the material.
				if(_visualConnection.GetComponent<Renderer>().material.color != _parent.GetComponent<Renderer>().material.color)
					_visualConnection.GetComponent<Renderer>().material.color = _parent.GetComponent<Renderer>().material.color;

			}
			else if(_bidirectional && _connectedTo.IsSelected) {

				if(_visualConnection.GetComponent<Renderer>().material.color != _connectedTo.GetComponent<Renderer>().material.color)
					_visualConnection.GetComponent<Renderer>().material.color = _connectedTo.GetComponent<Renderer>().material.color;

			}
			else {

				if(_visualConnection.GetComponent<Renderer>().material.color != _parent.FadedColor)
					_visualConnection.GetComponent<Renderer>().material.color = _parent.FadedColor;

			}

		}
		else {

			if(_visualConnection.GetComponent<Renderer>().material.color != _parent.GetComponent<Renderer>().material.color){
				_visualConnection.GetComponent<Renderer>().material.color = _parent.GetComponent<Renderer>().material.color;
			}

		}

	}

}
