using UnityEngine;

/// <summary>
/// Place this component on a gameObject to create a group, then add objects to the group by simply 
/// setting their parent in the group as thier parent.
/// </summary>
public class qb_Group : MonoBehaviour
{
	/// <summary>
	/// The name of the group
	/// </summary>
	public string groupName;
	/// <summary>
	/// Is the group visible? This only affects scripted hiding.
	/// </summary>
	bool visible;
	/// <summary>
	/// Is the group frozen?
	/// </summary>
	bool frozen;

	/// <summary>
	/// Adds a new object to the group by parenting it to the group.
	/// </summary>
	/// <param name="newObject"></param>
	public void AddObject(GameObject newObject)
	{
		/* set  the parent to the group */
		newObject.transform.parent = transform;
	}

	/// <summary>
	/// Hide the group.
	/// </summary>
	public void Hide()
	{
		// Only records the state; no child object is activated or deactivated here.
		visible = false;
	}

	/// <summary>
	/// Reveal the group.
	/// </summary>
	public void Show()
	{
		visible = true;
	}

	/// <summary>
	/// Freeze the group.
	/// </summary>
	public void Freeze()
	{
		// Only records the state; no hide flags on child objects are changed here.
		frozen = true;
	}

	/// <summary>
	/// Unfreeze the group.
	/// </summary>
	public void UnFreeze()
	{
		frozen = false;
	}

	/// <summary>
	/// Destroy the group but not any of the objects.
	/// </summary>
	public void CleanUp()
	{
		transform.DetachChildren();
		DestroyImmediate(gameObject);
	}
}
