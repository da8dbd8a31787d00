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
				if (this.panel == null)
				{
					this.panel = GetComponent<UIPanel>();
				}
				return this.panel;
			}
		}

		public bool InteractionEnabled
		{
			get { return this.interactionEnabled; }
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
			this.interactionEnabled = true;
		}

		public void DisableInteraction()
		{
			this.interactionEnabled = false;
		}
	}
}
