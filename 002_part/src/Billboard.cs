using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Audio;
using System.Xml.Serialization;
using UnityEngine.UI;


    [Serializable]
    public class Billboard : MonoBehaviour
    {

        public GameObject MainCamera;

    public virtual void Update()
    {
        // With no camera assigned the object simply keeps its current rotation.
        if (MainCamera != null)
            transform.LookAt(MainCamera.transform);
    }
}
