using UnityEngine;

/// <summary>
/// Shows a serialized field read-only in the inspector.
/// </summary>
public class DisableAttribute : PropertyAttribute
{
}
