/*
 * Unlock dialog, shown and hidden the same way as the other world-map windows. Each of its three
 * button handlers calls its own callback only when one is assigned;
 * OnConfirmInsufficientKeysWindow fires onConfirmButtonClick.
 */
using System;
using UnityEngine;

namespace Ui
{
	public class UIWorldMapUnlockLevel : UIBaseWindow
	{
		public Action onUnlockButtonClick;

		public Action onCancelButtonClick;

		public Action onConfirmButtonClick;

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

		public void OnUnlockButtonClick()
		{
			if (onUnlockButtonClick != null)
			{
				onUnlockButtonClick();
			}
		}

		public void OnCancelButtonClick()
		{
			if (onCancelButtonClick != null)
			{
				onCancelButtonClick();
			}
		}

		public void OnConfirmInsufficientKeysWindow()
		{
			if (onConfirmButtonClick != null)
			{
				onConfirmButtonClick();
			}
		}
	}
}
