using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger-based marking of blocks, tagged "Block", that enter this area.
/// </summary>
public class MasterBlockArea : MonoBehaviour
{
    // blocks affected by master
    private List<GameObject> _blocks;

	// Use this for initialization
	void Start ()
    {
        _blocks = new List<GameObject>();
	}
	
   //add indicators to blocks
    void OnTriggerEnter(Collider col)
    {
        Debug.Log("enter");

        if (col.CompareTag("Block"))
        {
            _blocks.Add(col.gameObject);
            // Clones this whole object as the indicator and parents it to the entering block; the
            // clone's own copy of this script goes, so the clone spawns no indicators of its own.
            GameObject indicator = (GameObject)Instantiate(gameObject, col.transform.position, this.transform.rotation);
            Destroy(indicator.GetComponent<MasterBlockArea>());
            indicator.transform.parent = col.gameObject.transform;
            indicator.name = "Indicator";

        }

    }

    // remove indicators to blocks
    void OnTriggerExit(Collider col)
    {
        Debug.Log("exit");

        if (col.CompareTag("Block"))
        {
            // Only the indicator is destroyed; the block stays in _blocks.
            Destroy(col.transform.Find("Indicator").gameObject);
        }
    }

    void OnTriggerStay(Collider col)
    {
        Debug.Log("stay");
    }

    void OnCollisionEnter(Collision coll)
    {
        Debug.Log("coll");
    }
}
