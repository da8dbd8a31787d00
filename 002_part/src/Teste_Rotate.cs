/*
 * Spins the object about its Y axis at ten degrees per second.
 */
using System;
using UnityEngine;

    [Serializable]
    public class Teste_Rotate : MonoBehaviour
    {
        public virtual void Start()
        {

        }

        public virtual void Update() => transform.Rotate(0, 10 * Time.deltaTime, 0);
    }
