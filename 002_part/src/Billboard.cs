/*
 * Turns the object each frame to face the assigned camera, if one is set.
 */
using System;
using UnityEngine;


    [Serializable]
    public class Billboard : MonoBehaviour
    {

        public GameObject MainCamera;

    public virtual void Update()
    {
        if (MainCamera != null)
            transform.LookAt(MainCamera.transform);
    }
}
