/*
 * Scrolls the renderer's main texture, and optionally its normal map, by an offset growing
 * linearly with game time, so xSpeed 0.5 gives offset 5 after ten seconds.
 */
using UnityEngine;

public class TextureScrollerComponent : MonoBehaviour 
{

	public float xSpeed;
	public float ySpeed;

	public bool useNormalMap;

	private const string MAIN_TEXTURE_STRING = "_MainTex";
	private const string NORMAL_MAP_STRING = "_BumpMap";
	void Update() 
	{
		float newX = Time.time * xSpeed; 
		float newY = Time.time * ySpeed;
		Vector2 newOffset = new Vector2 (newX, newY);

		Renderer rend = GetComponent<Renderer>();

		rend.material.SetTextureOffset(MAIN_TEXTURE_STRING, newOffset);
		if (useNormalMap)
			rend.material.SetTextureOffset(NORMAL_MAP_STRING, newOffset);

	}
}
