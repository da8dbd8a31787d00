using UnityEngine;

public class TransformRotate : MonoBehaviour 
{
	public float Rotate;

	// Update is called once per frame
	void Update () 
	{
		// Rotate is degrees per frame about Y. At 60 fps, Rotate 2 turns 120 degrees per second.
		transform.Rotate (Vector3.up * Rotate);
	}
}
