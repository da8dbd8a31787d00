/*
 * Fades the alpha of a sprite or a material after an optional delay, following a curve forward or
 * in reverse. Awake caches the renderers and the original shader, supplies a default linear curve
 * and shader name, and may start playing. PlayForward and PlayReverse reset the clock. Update then
 * swaps in the transparent shader once and sets alpha every frame. At the end it calls
 * onFinishedTween, restores the cached shader and can destroy the object.
 */
using UnityEngine;
using System;

public class TweenAlphaComponent : MonoBehaviour
{
    [HideInInspector]
    public float to;
    [HideInInspector]
    public float from;
    [HideInInspector]
    public float duration;
    [HideInInspector]
    public float startDelay;
    [HideInInspector]
    public AnimationCurve curve;
    [HideInInspector]
    public bool autoDestroy;
    [HideInInspector]
    public bool playOnAwake;
    [HideInInspector]
    public string transparentShaderName;


    [HideInInspector]
    public InitialTweenState initialState;

    public enum InitialTweenState
    {
        PlayForward,
        PlayReverse
    }

    /// <summary>
    /// Seconds since the last PlayForward or PlayReverse, including the start delay.
    /// </summary>
    private float currentTime;
        
    private SpriteRenderer sprite;
        
    private Renderer currentRenderer;

    private bool runForward;

    private bool runBackward;

    private string currentShaderName;

    /// <summary>
    /// Makes the transparent shader lookup happen once per play rather than every frame; each Play
    /// call clears it.
    /// </summary>
    private bool setShader = false;

    public Action onFinishedTween;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        currentRenderer = GetComponent<Renderer>();
        // Awake reads the material's shader, so the object needs a Renderer. This shader name is
        // restored when a tween ends.
        currentShaderName = currentRenderer.material.shader.name;

        if (string.IsNullOrEmpty(transparentShaderName))
        {
            transparentShaderName = currentShaderName;
        }
        
        if (curve == null)
        {
            // The default curve is linear from 0 to 1, so alpha follows normalized time directly.
            curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }

        if (playOnAwake)
        {
            switch(initialState)
            {
                
                case TweenAlphaComponent.InitialTweenState.PlayForward:
                    PlayForward();
                    break;
                case TweenAlphaComponent.InitialTweenState.PlayReverse:
                    PlayReverse();
                    break;
            }
        }
    }
        
    public void PlayForward()
    {
        runForward = true;
        runBackward = false;
        currentTime = 0f;
        setShader = false;
    }
        
    public void PlayReverse()
    {
        runBackward = true;
        runForward = false;
        currentTime = 0f;        
        setShader = false;
    }

    void Update()
    {
        if (runForward || runBackward)
        {
            // During the delay only the clock advances, and alpha is left unchanged.
            if (currentTime < startDelay)
            {
                currentTime += Time.deltaTime;
            }
            else if (currentTime < duration + startDelay)
            {               
                if (!setShader)
                {
                    currentRenderer.material.shader = Shader.Find(transparentShaderName);
                    setShader = true;
                }
                currentTime += Time.deltaTime;

                // With startDelay 0.5 and duration 2, currentTime 1.0 gives 0.25, so a linear
                // curve yields 0.25 forward and 0.75 in reverse.
                float time = (currentTime - startDelay) / duration;
                float linearAlpha = runForward ? curve.Evaluate(time): curve.Evaluate(1 - time);
                // The curve value is scaled by the larger of to and from; with to 1 and from 0.4,
                // full alpha is 1.
                float alpha = linearAlpha * Mathf.Max(to, from);
                
                if (sprite != null)
                {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
                }
                else if (currentRenderer != null)
                {
                    // Uses _Color when the material has it, otherwise the first listed property it
                    // does have, and writes alpha to that one.
                    string colorval = "_Color";
                    Color final = Color.clear;
                    if (currentRenderer.material.HasProperty("_Color"))
                    { /* ignore */ }
                    else if (currentRenderer.material.HasProperty("_SpecColor"))
                    {
                        colorval = "_SpecColor";
                        final = currentRenderer.material.GetColor(colorval);
                    }
                    else if (currentRenderer.material.HasProperty("_Emission"))
                    {
                        colorval = "_Emission";
                    }
                    else if (currentRenderer.material.HasProperty("_ReflectColor"))
                    {
                        colorval = "_ReflectColor";
                    }
                    else if (currentRenderer.material.HasProperty("_TintColor"))
                    {
                        colorval = "_TintColor";
                    }
                    final = currentRenderer.material.GetColor(colorval);
                    final.a = alpha;
                    
                    currentRenderer.material.SetColor(colorval, final);                            
                }
            }
            else
            {                
                runForward = false;
                runBackward = false;

                // The callback runs before the original shader is restored.
                if (onFinishedTween != null)
                {
                    onFinishedTween ();
                }
                currentRenderer.material.shader = Shader.Find(currentShaderName);

                if (autoDestroy)
                {
                    Destroy(gameObject);
                }
            }
        }
    }        
}
