using UnityEngine;

/// <summary>
/// Adds nothing to CoreBehaviour, and its Start and Update are empty.
/// </summary>
public class SpawnableGameObject : CoreBehaviour
{
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
