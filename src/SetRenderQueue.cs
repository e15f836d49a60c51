using UnityEngine;
using System.Collections;

/// <summary>
/// Sets render queue of the object's shared material on <b>Awake()</b>.<br/>
/// This component must be added to any object that need custom render queue.
/// </summary>
[ExecuteInEditMode]
public class SetRenderQueue : MonoBehaviour 
{
	/// <summary>
	/// Renderqueue value for object.
	/// </summary>
	public int renderQueue = 0;


	void Awake () 
	{
		_SetRenderQueue();
	}

	/// <summary>
	/// Sets the render queue to value from <b>renderQueue</b> public field.
	/// </summary>
	[ContextMenu("Set Render Queue")]
	void _SetRenderQueue()
	{
		Renderer renderer = GetComponent<Renderer>();

		if (renderer != null)
		{
			renderer.sharedMaterial.renderQueue = renderQueue;
		}
	}
}
