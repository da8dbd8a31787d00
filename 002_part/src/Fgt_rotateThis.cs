/*
 * Spins the object every frame at per-axis speeds in degrees per second, about its own or the
 * world axes.
 */
using System;
using UnityEngine;

     [Serializable]
    public class Fgt_rotateThis : MonoBehaviour
    {
        public float rotationSpeedX = 90;
        public float rotationSpeedY = 0;
        public float rotationSpeedZ = 0;
        public bool local = true;
        Vector3 rotationVector = new Vector3(90, 0, 0);
        /// <summary>
        /// Speeds are multiplied by deltaTime, so the rotation does not depend on frame rate; for
        /// example, 90 gives a quarter turn each second.
        /// </summary>
        public virtual void Update()
        {
            //rotate object around its local axis
            if (local == true)
                transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
            //rotate object around the world axis
            if (local != true)
                transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime, Space.World);
        }
    }
