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

		public abstract void Initialize();

		public abstract void Show();

		public abstract void Close();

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
