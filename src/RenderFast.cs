/*
 * On start, assigns one render queue to this object's material and each direct child's material.
 */
using UnityEngine;

public class RenderFast : MonoBehaviour
{
	[SerializeField]
	private int _RenderQueue = 4000;
	
	void Start()
	{
		this.GetComponent<Renderer>().material.renderQueue = _RenderQueue;
		Transform parent = this.transform;
		// Grandchildren are not visited.
		for (int i = 0; i < parent.childCount; i++)
		{
			var child = parent.GetChild (i);
			child.gameObject.GetComponent<Renderer>().material.renderQueue = _RenderQueue;
		}
	}
}
