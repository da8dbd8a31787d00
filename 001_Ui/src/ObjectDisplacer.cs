/*
 * Moves each configured transform toward its own target at its own speed every frame while
 * playing. It raises OnCompletedMovement once all of them have arrived. Play, or a trigger entry
 * from a collider on a masked layer, starts it. Unless oneShot is set, ForceStop or a matching
 * trigger exit halts it.
 */
using UnityEngine;
using System;

public class ObjectDisplacer : MonoBehaviour
{
	#region Const

	#endregion

	#region Type Definitions
	[Serializable]
	struct MovementsInspectorStruct
	{
		public Transform transformToMove;
		public Transform target;
		public float speed;
	}
	#endregion

	#region Serialized
	[SerializeField]
	MovementsInspectorStruct[] movements;
	[SerializeField]
	bool oneShot;
	[SerializeField]
	bool playByCollision;
	[SerializeField]
	LayerMask collisionLayerMask;
	#endregion

	#region Private Members
	bool isPlaying;
	#endregion

	#region Public Members
	public Action OnCompletedMovement;
	#endregion

	#region MonoBehavior Methods
	void Update()
	{
		if (isPlaying)
		{
			bool completedMoving = true;
			for (int i = 0; i < movements.Length; i++)
			{
				movements[i].transformToMove.position = Vector3.MoveTowards(movements[i].transformToMove.position, movements[i].target.position, Time.deltaTime * movements[i].speed);
				// MoveTowards lands on the target once the remaining distance fits in one frame's
				// step, so this check is eventually reached; any transform still short keeps
				// playing on.
				if (movements[i].transformToMove.position != movements[i].target.position)
					completedMoving = false;
			}
			if (completedMoving)
			{
				isPlaying = false;
				if (OnCompletedMovement != null) OnCompletedMovement();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Shifting 1 by the collider's layer gives that layer's bit (layer 8 gives 256), and
		// ANDing it with the mask tests membership.
		if (playByCollision && ((1 << other.gameObject.layer & collisionLayerMask) != 0))
		{
			Play();
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (playByCollision && isPlaying && !oneShot && ((1 << other.gameObject.layer & collisionLayerMask) != 0))
		{
			ForceStop();
		}
	}

	#endregion

	#region Public Method
	public void Play()
	{
		if (!isPlaying)
		{
			isPlaying = true;
		}
	}

	public void ForceStop()
	{
		if (!oneShot && isPlaying)
		{
			isPlaying = false;
		}
	}
	#endregion
	#region Private Method

	#endregion
}
