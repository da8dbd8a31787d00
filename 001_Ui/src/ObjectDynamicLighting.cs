/*
 * Fades a "_Umbra" float on all materials of the mesh's renderer, 0 for lit and 1 for shadowed.
 * Entering a trigger tagged "ShadowBox" starts a repeating step every 0.02 seconds toward 1, and
 * leaving starts one toward 0; each cancels the other so only one runs. A forced mode instead sets
 * the value once in Awake and disables the component so trigger events are ignored.
 */
using UnityEngine;

public class ObjectDynamicLighting : MonoBehaviour {

	enum ForceShadow{
		NONE = 0,
		ALWAYS_LIGHT = 1,
		ALWAYS_UMBRA = 2,
	}

	[SerializeField]
	private GameObject meshObject;

	[SerializeField]
	private ForceShadow forceAlways = ForceShadow.NONE;

	private Material[] allMeshMaterials;

	/// <summary>
	/// Current umbra level shared by both tweens, so a tween started midway continues from where
	/// the other stopped.
	/// </summary>
	private float tween;

	void Awake()
	{
		tween = 0f;

		if (meshObject != null) 
		{
			Renderer meshRenderer = meshObject.transform.GetComponent<Renderer>();
			if (meshRenderer != null) 
			{
				allMeshMaterials = meshRenderer.materials;
				if (allMeshMaterials == null || allMeshMaterials.Length == 0) 
				{
					Debug.LogWarning("[SolvatorDynamicShadow] No Materials found on " + meshRenderer.name, this);
				}
			}
			else
			{
				Debug.LogError("[SolvatorDynamicShadow] No Renderer component on " + meshObject.name, this);
			}
		}
		else
		{
			Debug.LogError("[SolvatorDynamicShadow] meshObject not assigned!", this);
		}

		if (forceAlways == ForceShadow.ALWAYS_LIGHT) 
		{
			SetLight ();
			this.enabled = false;
		}
		else if (forceAlways == ForceShadow.ALWAYS_UMBRA) 
		{
			SetUmbra ();
			this.enabled = false;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// Triggers still reach a disabled component, so a forced mode ignores them here.
		if (this.enabled && other.tag == "ShadowBox") 
		{
			// Cancelling the opposite tween first keeps two repeating calls from pulling tween in
			// both directions at once.
			CancelInvoke ("TweenToLight");
			InvokeRepeating ("TweenToUmbra", 0f, 0.02f);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (this.enabled && other.tag == "ShadowBox") 
		{
			CancelInvoke ("TweenToUmbra");
			InvokeRepeating ("TweenToLight", 0f, 0.02f);
		}
	}

	private void TweenToLight()
	{
		// Mirror of TweenToUmbra: from 0 the next tick goes to about -0.1 and is applied, then the
		// following tick clamps to 0 and stops.
		if(tween < 0f)
		{
			tween = 0f;
			SetByTween ();
			CancelInvoke ("TweenToLight");
		}
		else
		{
			tween = tween - 0.1f;
			SetByTween ();
		}
	}

	private void TweenToUmbra()
	{
		// The check runs before the step, so tween can pass 1 for one tick before it is clamped,
		// applied and the tween stops.
		if(tween > 1f)
		{
			tween = 1f;
			SetByTween ();
			CancelInvoke ("TweenToUmbra");
		}
		else
		{
			tween = tween + 0.1f;
			SetByTween ();
		}
	}

	private void SetByTween()
	{
		if(allMeshMaterials != null)
		{
			for (int i = 0; i < allMeshMaterials.Length; i++) 
			{
				allMeshMaterials [i].SetFloat ("_Umbra", tween);
			}
		}
	}
	
	private void SetLight()
	{
		if(allMeshMaterials != null)
		{
			for (int i = 0; i < allMeshMaterials.Length; i++) 
			{
				allMeshMaterials [i].SetFloat ("_Umbra", 0f);
			}
		}		
	}
	
	private void SetUmbra()
	{
		if(allMeshMaterials != null)
		{
			for (int i = 0; i < allMeshMaterials.Length; i++) 
			{
				allMeshMaterials [i].SetFloat ("_Umbra", 1f);
			}
		}
	}
}
