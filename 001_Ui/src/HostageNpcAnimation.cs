using UnityEngine;

public class HostageNpcAnimation : MonoBehaviour {

	[SerializeField]
	private GameObject animationTarget; //CHARACTER(NPC3D) dito mo e drop ang object ni NPC (JUST A REFERENCE)

	private Animator animController;
	// Use this for initialization
	void Start () {

	// Takes the Animator from animationTarget, not from this object, so animationTarget must be
	// assigned.
	animController = animationTarget.GetComponent<Animator> ();

	}

	void OnTriggerEnter(Collider col)
	{	
		if (col.tag == "Player") {
			// isSaved is only ever set to true here, never cleared.
			animController.SetBool ("isSaved", true);
		}
	}
}
