using UnityEngine;

/// <summary>
/// Carries no data or logic; both Unity callbacks are empty.
/// </summary>
public class OfferData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
