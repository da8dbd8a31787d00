using System;
using UnityEngine;

    [Serializable]
    public class Billboard_Quad : MonoBehaviour
{
    public GameObject Cam;


    public virtual void Awake()
    {
        if (this.Cam == null)
            Cam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public virtual void Update()
    {
        // Cam must be set or tagged MainCamera by Awake, otherwise this throws every frame.
        var lookPos = transform.position - Cam.transform.position;
        // Kept level: the quad turns about Y only, its forward pointing away from the camera so
        // its face looks at it.
        lookPos.y = 0;
        transform.LookAt(transform.position + lookPos);

    }
}
