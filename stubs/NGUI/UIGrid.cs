// Stands in for NGUI 2.x UIGrid: lays out the active children of its transform in one row, cellWidth apart.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.active) list.Add(t);
		}

		int x = 0;
		foreach (Transform t in list)
		{
			t.localPosition = new Vector3(cellWidth * x, 0, t.localPosition.z);
			++x;
		}
	}
}
