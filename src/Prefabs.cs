using UnityEngine;
using System.Collections.Generic;

public class Prefabs : ScriptableObject {

	/// <summary>
	/// Keyed by the hash of the asset name, so names with equal hashes share one slot.
	/// </summary>
	public static Dictionary<int, Object> prefabList = new Dictionary<int, Object>();

	public static void LoadAll(string path) {
		Object existObj;
		Object[] objects = Resources.LoadAll (path);
		//increment though array of game objects and add them to a dictionary matched by hashes
		foreach (Object g in objects) {
			//check if they already exist
			if(!prefabList.TryGetValue(g.name.GetHashCode(), out existObj)) {
				prefabList.Add(g.name.GetHashCode(), g);
			}
		}
	}

	//i didn't want to do this but unity tags are gross
	public static Object GetPrefab(string name) {
		Object ret = null;
		//try to find it
		if(prefabList.TryGetValue(name.GetHashCode(), out ret)) {
			return ret;
		}
		//didn't find it
		else {
			Debug.Log("object not found");
			// Null when not found, so callers must check.
			return ret;
		}
	}
}
