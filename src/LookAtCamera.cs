using UnityEngine;


// Make particle emitter rotation follow rotation of camera
public class LookAtCamera : MonoBehaviour 
{	

	void Update () 
	{
		transform.rotation = Camera.main.transform.rotation;
	}

}
