/*
 * Dialog hidden by Initialize and Close, which turn off interaction, set alpha to 0 and deactivate
 * it; Show does the reverse. The cancel button calls onCancelButtonClick when one is assigned.
 */
using System;
using UnityEngine;

namespace Ui
{
	public class UIWorldMapEnoughKeyWindow : UIBaseWindow
	{
		public Action onCancelButtonClick;

		public override void Initialize()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public override void Show()
		{
			Activate();
			Panel.alpha = 1f;

			EnableInteraction();
		}

		public override void Close()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public void OnCancelButtonClick()
		{
			if (onCancelButtonClick != null)
			{
				onCancelButtonClick();
			}
		}
	}
}
