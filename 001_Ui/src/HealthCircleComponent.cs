/*
 * Drives a circular health and ki display for the player or an assigned object by writing fill
 * fractions into material cutoff properties. Awake caches the materials and Start picks the
 * character and sets the first values. Update writes the current fraction to _Cutoff and a
 * trailing value, which drains toward it, to _Cutoff2. LateUpdate pins the world rotation.
 */
using UnityEngine;

public class HealthCircleComponent : MonoBehaviour {
    [SerializeField]
    private GameObject observed;
    [SerializeField]
    private MeshRenderer meshRenderer;
    [SerializeField]
    private int healthMaterialIndex;
    [SerializeField]
    private int healthBgMaterialIndex;
    [SerializeField]
    private int kiMaterialIndex;
    [SerializeField]
    private int kiBgMaterialIndex;
    /// <summary>
    /// Constant part of the trailing bar's drain rate per second; larger values catch up faster.
    /// </summary>
    [Range(0.1f, 5)]
    [SerializeField]
    private float smoothFactor = 5;
    [SerializeField]
    private bool showKiUi = true;
    private Material healthMaterial;
    private Material healthBgMaterial;
    private Material kiMaterial;
    private Material kiBgMaterial;
    
    private float healthBgValue;
    private float kiBgValue;

    private CharacterComponent character;
    private Quaternion startRotation;

    void Awake () {
        // A fixed world rotation, 45 degrees about up, is reapplied in every LateUpdate so the
        // circle does not turn with its parent.
        startRotation = Quaternion.AngleAxis(45, Vector3.up);
        if (meshRenderer != null) {
            // Renderer.materials gives per-renderer material instances, so edits affect only this
            // renderer. Each index must be within the materials array.
            healthMaterial = meshRenderer.materials[healthMaterialIndex];
            healthBgMaterial = meshRenderer.materials[healthBgMaterialIndex];
            if (showKiUi) {
                kiMaterial = meshRenderer.materials[kiMaterialIndex];
                kiBgMaterial = meshRenderer.materials[kiBgMaterialIndex];
            }
        }
	}

	void Start () { 
		// With no observed object, the display falls back to the player's character.
		if (observed == null) {
            character = PlayerController.Instance.GetCharacterComponent();
            this.Initialize();
		} else {
            character = observed.GetComponent<CharacterComponent>();
            this.Initialize();
		}
	}

    void Initialize() {
        if (healthMaterial != null && healthBgMaterial != null) {
            // The trailing value starts equal to the current fraction, so no drain shows at
            // startup.
            var curentPercentage = character.GetHealth()/character.TotalHealth;
            healthMaterial.SetFloat("_Cutoff", curentPercentage);
            healthBgValue = curentPercentage;
        }

        if (showKiUi && kiMaterial != null && kiBgMaterial != null) {
            var curentPercentage = character.GetKi()/character.TotalKi;
            kiMaterial.SetFloat("_Cutoff", curentPercentage);
            kiBgValue = curentPercentage;
        }
    }

   void Update () {
        if (healthMaterial != null && healthBgMaterial != null) {
            var curentPercentage = character.GetHealth()/character.TotalHealth;
            healthMaterial.SetFloat("_Cutoff", curentPercentage);
            // Drain speed is the gap plus smoothFactor. The clamp keeps the trailing value between
            // the current fraction and 1. Example: gap 0.5, smoothFactor 5 and deltaTime 0.02 give
            // a decrease of 0.11. When health rises, the clamp snaps the trailing value straight
            // up.
            var decrease = (healthBgValue - curentPercentage + smoothFactor) * Time.deltaTime;
            healthBgValue = Mathf.Clamp(healthBgValue - decrease, curentPercentage, 1);
            healthMaterial.SetFloat("_Cutoff2", healthBgValue);
        }

        if (showKiUi && kiMaterial != null && kiBgMaterial != null) {
            var curentPercentage = character.GetKi()/character.TotalKi;
            kiMaterial.SetFloat("_Cutoff", curentPercentage);
            var decrease = (kiBgValue - curentPercentage + smoothFactor) * Time.deltaTime;
            kiBgValue = Mathf.Clamp(kiBgValue - decrease, curentPercentage, 1);
            kiMaterial.SetFloat("_Cutoff2", kiBgValue);
        }
	}

    void LateUpdate() {
        transform.rotation = startRotation;
    }
}
