using System;
using UnityEngine;

    [Serializable]
    public class AnimatedTexture : MonoBehaviour
    {
        public int uvAnimationTileX = 24; //Here you can place the number of columns of your sheet
        public int uvAnimationTileY = 1; //Here you can place the number of rows of your sheet
        public float framesPerSecond = 10.0f; //Here you can place the speed of your animation

        public virtual void Update()
        {
            // Calculate index
            int index = (int)(Time.time * framesPerSecond);
            // repeat when exhausting all frames
            index = index % (uvAnimationTileX * uvAnimationTileY);
            // Size of every tile
            Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
            // split into horizontal and vertical index
            int uIndex = index % uvAnimationTileX;
            // With 4 columns and 2 rows, frame 5 gives uIndex 1 and vIndex 1.
            int vIndex = index / uvAnimationTileX;
            // build offset
            // v coordinate is the bottom of the image in opengl so we need to invert.
            Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
            // Renderer.material makes a per-object material copy, so each object animates on its
            // own material.
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
            GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
        }


    }
