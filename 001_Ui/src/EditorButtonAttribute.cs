using System;
using UnityEngine;

/// <summary>
/// Marks a method to be shown as a button in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
}
