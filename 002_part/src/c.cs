/*
 * Finds the MainCamera-tagged object on Awake, replacing any assigned value, then faces it every
 * frame.
 */
using System;
using UnityEngine;
    [Serializable]
    public class c : MonoBehaviour
    {
        public GameObject MainCamera;

    public virtual void Awake()
    {
        this.MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public virtual void Update() => this.transform.LookAt(MainCamera.transform);
}
