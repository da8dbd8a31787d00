using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Base of every window UIManager holds: its panel, its object on and off, and an interaction flag.
	/// </summary>
	public abstract class UIBaseWindow : MonoBehaviour
	{
		[SerializeField]
		private UIPanel panel;

		private bool interactionEnabled;

		public UIPanel Panel
		{
			get
			{
				if (panel == null)
				{
					panel = GetComponent<UIPanel>();
				}
				return panel;
			}
		}

		public bool InteractionEnabled
		{
			get { return interactionEnabled; }
		}

		/// <summary>
		/// A window starts hidden: no interaction, transparent, its object off.
		/// </summary>
		public virtual void Initialize()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public virtual void Show()
		{
			Activate();
			Panel.alpha = 1f;

			EnableInteraction();
		}

		public virtual void Close()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}

		public void EnableInteraction()
		{
			interactionEnabled = true;
		}

		public void DisableInteraction()
		{
			interactionEnabled = false;
		}
	}
}
