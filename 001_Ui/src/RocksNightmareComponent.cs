/*
 * Slides the object along its local axes by nextPoint per second while canMove is set. Once within
 * one frame's travel of nextTarget, it snaps there and stops.
 */
using UnityEngine;

public class RocksNightmareComponent : MonoBehaviour
{
	public float moveAmountY = 3;
	public float moveAmountZ = 3;
	public float moveSpeed = 1;

	public PuzzleNightmareController.MovementAxis move;

	private Vector3 nextPoint;

	private Vector3 nextTarget;

	private Vector3 mainPosition;

	private bool canMove;

	// Use this for initialization
	void Start()
	{
		nextPoint = Vector3.zero;
		nextTarget = this.transform.localPosition;
	}

	// Update is called once per frame
	void Update()
	{
		if (canMove)
		{
			this.transform.Translate(nextPoint * Time.deltaTime, Space.Self);

			// Snapping when closer than one frame's step avoids overshooting; a speed of 3 at 0.02
			// s per frame snaps within 0.06.
			if (Vector3.Distance(this.transform.localPosition, nextTarget) < nextPoint.magnitude * Time.deltaTime)
			{
				this.transform.localPosition = nextTarget;
				canMove = false;
				nextPoint = Vector3.zero;
			}
		}
	}
}
