/*
 * Shows one of several object hierarchies at a time by turning their renderers on or off. The
 * choice depends on camera distance, or on orthographic size, measured against ascending
 * thresholds. Start hides all of them, and Update swaps only when the level changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LOD:MonoBehaviour {
	public enum LODType {
		Distance
		,OrthographicSize
	};
	
	public List<GameObject> objects;
	public List<float> distances;
	public LODType lodType = LODType.Distance;
	
	/// <summary>
	/// Minus two matches no level, so the first Update always calls SetLOD, and SetLOD skips hiding
	/// anything on that first call.
	/// </summary>
	int current = -2;
	
	void Start() {
		
		foreach(GameObject curObj in objects) {
			setVisibleRecursively(curObj, false);
		}
	}
	
	void Update() {
		int newLevel = -1;
		float curVal;
		
		if(lodType == LODType.Distance) {
			curVal = Vector3.Distance(Camera.main.transform.position, transform.position);
		} else {
			curVal = Camera.main.orthographicSize;
		}
		
		for(int i=0;i<distances.Count;i++) {
			if(curVal < distances[i]) {
				newLevel = i;
				i = distances.Count;
			}
		}
		
		// A value at or past every threshold picks the index after the last threshold, so objects
		// needs distances.Count + 1 entries. For example, with distances {10, 50}, a value of 30
		// gives 1 and a value of 80 gives 2.
		if(newLevel == -1) {
			newLevel = distances.Count;
		}
		
		if(current != newLevel) {
			SetLOD(newLevel);
		}
	}
	
	void SetLOD(int stage) {
		if(current >=0) {
			setVisibleRecursively(objects[current], false);
		}
		
		setVisibleRecursively(objects[stage], true);
		
		current = stage;
	}
	
	void setVisibleRecursively(GameObject obj, bool visible) {
		for(int i=0;i<obj.transform.childCount;i++) {
			setVisibleRecursively(obj.transform.GetChild(i).gameObject, visible);
		}
		
		if(obj.renderer != null) {
			obj.renderer.enabled = visible;
		}
	}
}
