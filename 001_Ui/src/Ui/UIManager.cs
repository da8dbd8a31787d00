/*
 * Keeps one scene-wide instance that initializes each window listed in the inspector on Awake and
 * finds windows by identifier with a linear scan. Escape is routed to the back callback registered
 * most recently, so the callback list works as a stack, and Unregister removes the first matching
 * delegate. StartFade runs a coroutine that waits delay seconds of real time, ramps the overlay's
 * alpha over duration using unscaled time, then calls onEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Holds the scene's windows by identifier, routes the back button to the callback registered last
	/// and fades a full-screen overlay.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		[Serializable]
		public struct WindowEntry
		{
			public UIEnumIdentifier id;
			public UIBaseWindow window;
		}

		private static UIManager instance;

		[SerializeField]
		private WindowEntry[] windows;

		[SerializeField]
		private UITexture fadeOverlay;

		private List<Action> backButtonCallbacks = new List<Action>();

		public static UIManager Instance
		{
			get { return instance; }
		}

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("[UIManager] UIManager has multiple instances and it should have only one.", this);
			}
			// Every entry is initialized here, even on a duplicate manager, so each entry needs a
			// window reference before Awake runs.
			for (int i = 0; i < windows.Length; i++)
			{
				windows[i].window.Initialize();
			}
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && backButtonCallbacks.Count > 0)
			{
				// Only the last callback runs on each press; earlier ones wait until it is
				// unregistered.
				backButtonCallbacks[backButtonCallbacks.Count - 1]();
			}
		}

		private UIBaseWindow GetWindow(UIEnumIdentifier id)
		{
			for (int i = 0; i < windows.Length; i++)
			{
				if (windows[i].id == id)
				{
					return windows[i].window;
				}
			}
			// Unknown identifiers give null, and ShowWindow and CloseWindow call into the result
			// directly, so every id they receive must be listed.
			return null;
		}

		public UIBaseWindow ShowWindow(UIEnumIdentifier id)
		{
			UIBaseWindow window = GetWindow(id);
			window.Show();
			return window;
		}

		public void CloseWindow(UIEnumIdentifier id)
		{
			GetWindow(id).Close();
		}

		public void RegisterOnBackButtonCallback(Action callback)
		{
			backButtonCallbacks.Add(callback);
		}

		public void UnregisterOnBackButtonCallback(Action callback)
		{
			backButtonCallbacks.Remove(callback);
		}

		public void StartFade(bool fadeIn, float duration, float delay, Action onEnd, Color color)
		{
			StartCoroutine(FadeCoroutine(fadeIn, duration, delay, onEnd, color));
		}

		/// <summary>
		/// Fade in covers the screen (alpha 0 to 1), fade out uncovers it; real time, so a paused game still fades.
		/// </summary>
		private IEnumerator FadeCoroutine(bool fadeIn, float duration, float delay, Action onEnd, Color color)
		{
			yield return new BushidoWaitForRealTimeSeconds(delay);
			fadeOverlay.gameObject.SetActive(true);
			float elapsed = 0f;
			while (elapsed < duration)
			{
				// Example: elapsed 0.25 of duration 1 gives alpha 0.25 on fade in and 0.75 on fade
				// out; with duration 0 the loop is skipped entirely.
				color.a = fadeIn ? elapsed / duration : 1f - elapsed / duration;
				fadeOverlay.color = color;
				elapsed += Time.unscaledDeltaTime;
				yield return null;
			}
			// Sets the exact end alpha, because the last frame inside the loop always has
			// elapsed/duration below 1.
			color.a = fadeIn ? 1f : 0f;
			fadeOverlay.color = color;
			if (onEnd != null)
			{
				onEnd();
			}
		}
	}
}
