using System.Collections.Generic;
using UnityEngine;

public static class CUtils
{
	// Finds the child name + index of parent, or makes it from the prefab at that place in the order.
	public static T InstantiateIndexedChild<T>(Transform parent, GameObject prefab, int index, string name) where T : Component
	{
		// Reuses Friend3 for name Friend and index 3, so refilling makes no duplicates.
		Transform child = parent.Find(name + index);
		if (child == null)
		{
			child = Object.Instantiate(prefab, parent).transform;
			child.gameObject.name = name + index;
			child.SetSiblingIndex(index);
		}
		return child.GetComponent<T>();
	}

	public static Vector3 WithY(this Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}

	/// <summary>
	/// Callable on a null list, as extension calls are static.
	/// </summary>
	public static bool IsNullOrEmpty<T>(this List<T> list)
	{
		return list == null || list.Count == 0;
	}
}
