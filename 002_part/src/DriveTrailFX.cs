/*
 * Each frame passes this object's local Z scale to the Line renderer's material as _ScalePoint.
 */
using System;
using UnityEngine;

    [Serializable]
    public class DriveTrailFX : MonoBehaviour
    {
        public GameObject Line;

    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        Line.GetComponent<Renderer>().material.SetFloat("_ScalePoint", transform.localScale.z);
    }

    }
