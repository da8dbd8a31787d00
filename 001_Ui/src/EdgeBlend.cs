/*
 * Turns water edge blending on or off through a pair of global shader keywords, and makes a camera
 * render a depth texture while edge blending is enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EdgeBlend : MonoBehaviour
{
    public bool edgeBlend = true;

    public void UpdateShader()
    {
        // Edge blending needs a depth texture, so the flag is cleared when that format is
        // unsupported.
        if (!SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth))
        {
            edgeBlend = false;
        }
        if (edgeBlend)
        {
            Shader.EnableKeyword("WATER_EDGEBLEND_ON");
            Shader.DisableKeyword("WATER_EDGEBLEND_OFF");
        }
        else
        {
            Shader.EnableKeyword("WATER_EDGEBLEND_OFF");
            Shader.DisableKeyword("WATER_EDGEBLEND_ON");
        }
    }

    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        if (currentCam && edgeBlend)
        {
            currentCam.depthTextureMode |= DepthTextureMode.Depth;
        }
    }
}
