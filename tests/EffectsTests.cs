using UnityEngine;
using Xunit;

public class EffectsTests : TestBase
{
    [Fact]
    public void AnimatedTexturePlaysTheSheetFrameByFrame()
    {
        var anim = Make<AnimatedTexture>();
        anim.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
        anim.uvAnimationTileX = 4;
        anim.uvAnimationTileY = 2;
        anim.framesPerSecond = 10;
        Host.Wait(0.55f, 0.05f);
        Material m = anim.GetComponent<Renderer>().material;
        Assert.Equal(new Vector2(0.25f, 0.5f), m.GetTextureScale("_MainTex"));
        Assert.Equal(new Vector2(0.25f, 0f), m.GetTextureOffset("_MainTex"));
    }
}
