/*
 * Post-processes the camera image by blitting it through MatFX into the destination.
 */
using System;
using UnityEngine;

    [Serializable]
    public class FXPost : MonoBehaviour
    {
        public Material MatFX;

    public virtual void OnRenderImage(RenderTexture source , RenderTexture destination) => Graphics.Blit(source, destination, MatFX);

}
