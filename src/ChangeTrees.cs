/*
 * Editor context-menu tools for this object's children. Change places a random prefab copy on each
 * existing child, ScaleTree gives each child a random uniform scale, and DeleteOld removes the
 * children counted by the most recent of those two.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeTrees : MonoBehaviour
{
	public GameObject[] prefabs;

	private List<Transform> childTransforms;

	public float maxScale = 0.5f;
	public float minScale = 1f;

	private int count;

	[ContextMenu("Change")]
	public void Change()
	{
		
		// The count is taken before spawning, so only the original children are copied; new copies
		// are appended after them at higher indices.
		count = transform.childCount;
		for (int i = 0; i < count; i++)
		{
			
			int id = Random.Range(0, prefabs.Length);
			GameObject go = Instantiate(prefabs[id], transform.GetChild(i).position, transform.GetChild(i).rotation, transform);
			go.transform.localScale = transform.GetChild(i).localScale;
		}
	}

	[ContextMenu("DeleteOld")]
	public void DeleteOld()
	{
		// count stays 0 until Change or ScaleTree runs, and until then nothing is removed.
		// DestroyImmediate is used because Destroy does not work in edit mode.
		for (int i = count - 1; i >= 0; i--)
			DestroyImmediate(transform.GetChild(i).gameObject);
	}

	[ContextMenu("ScaleTree")]
	public void ScaleTree()
	{
		count = transform.childCount;
		for (int i = 0; i < count; i++)
		{
			transform.GetChild(i).localScale = Random.Range(minScale, maxScale) * Vector3.one;
		}
	}

}
