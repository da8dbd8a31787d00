using UnityEngine;

/// <summary>
/// Floating text that drifts upward and fades, destroying itself once faded; only clones animate,
/// so the template instance stays put.
/// </summary>
public class FloatingPointsComponent : MonoBehaviour {

    public bool IsClone = false;
    public Color color = Color.white;
    public Font font;
    public string text;
    private GUIText ownGuiText;
    public float scroll = 0.05f; // the movement speed
    public float duration = 1.5f; // the duration of this action
    public float alpha = 4; // the particular variable for the fade-out amount.

    // Use this for initialization
    void Start() {
        ownGuiText = GetComponent<GUIText>();
        ownGuiText.material.color = color;
        // The serialized alpha is overridden here, so fading always starts from 1 regardless of
        // the inspector value.
        alpha = 1;
    }

    // Update is called once per frame
    void Update() {
        if (this.IsClone)
        {
           
            // float up this text
            if (alpha > 0.1f)
            {
                transform.position = transform.position + Vector3.up * scroll * Time.deltaTime;
                // With duration 1.5, alpha drops from 1 below 0.1 after about 1.35 seconds, when
                // the object is destroyed.
                alpha -= Time.deltaTime / duration;
                ownGuiText.material.color = Color.Lerp(ownGuiText.material.color, Color.clear, Time.deltaTime / duration);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }
}
