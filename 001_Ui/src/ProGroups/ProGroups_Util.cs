using UnityEngine;

// ReSharper disable CheckNamespace

namespace ProGroups
{
	/// <summary>
	/// Extension methods on GameObject, so each can be called as go.Freeze(), go.Thaw() and so on.
	/// </summary>
	public static class ProGroups_Util
	{
		/// <summary>
		/// Set a gameObject to Freeze. This setting will be visibile in the inspector.
		/// </summary>
		/// <param name="go"></param>
		public static void Freeze(this GameObject go)
		{
			var flags = go.hideFlags;
			// Adds only the NotEditable bit and keeps any other hide flags already set.
			go.hideFlags = flags | HideFlags.NotEditable;
		}

		/// <summary>
		/// Clear the Freeze setting on an object.
		/// </summary>
		/// <param name="go"></param>
		public static void Thaw(this GameObject go)
		{
			var flags = go.hideFlags;
			// Clears only the NotEditable bit; every other hide flag stays as it was.
			go.hideFlags = flags & ~HideFlags.NotEditable;
		}

		/// <summary>
		/// Set object to innactive
		/// </summary>
		/// <param name="go"></param>
		public static void Hide(this GameObject go)
		{
			// Deactivating the object also deactivates all of its children.
			go.SetActive(false);
		}
		/// <summary>
		/// Set object to active.
		/// </summary>
		/// <param name="go"></param>
		public static void Show(this GameObject go)
		{
			go.SetActive(true);
		}
	}
}
