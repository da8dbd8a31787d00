// Plain stand-in for the NGUI UI library: widgets keep their values to be read back, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public float alpha { get => this.color.a; set => this.color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Nothing reads this flag here; NGUI's grid repositions its children on its next update once
    /// it is set.
    /// </summary>
    public bool repositionNow;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class TweenWidth : MonoBehaviour
{
    public float duration = 1;
    public int from = 100;
    public int to = 100;
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            if (cam.enabled && (cam.cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }
}
