/*
 * Fills one row of a results list in one of three layouts: a checkbox, a fraction with a progress
 * bar, or a plain value, each with a name and an XP amount. Each method turns on only the widgets
 * its layout uses and leaves the other widgets as they were.
 */
using UnityEngine;

namespace Ui
{
	public class UIVictoryLine : MonoBehaviour
	{
		[SerializeField]
		private UILabel nameLabel;

		[SerializeField]
		private UILabel partialXp;

		[SerializeField]
		private GameObject checkbox;

		[SerializeField]
		private GameObject checkMark;

		[SerializeField]
		private UISlider checkboxProgressBar;

		[SerializeField]
		private UILabel fraction;

		[SerializeField]
		private UISlider progressBar;

		public void AddStatisticLineCheckBoxOnLine(string name, bool isChecked, int xp)
		{
			nameLabel.gameObject.SetActive(true);
			nameLabel.text = name;

			checkbox.SetActive(true);
			if (isChecked)
			{
				checkMark.SetActive(true);
				checkboxProgressBar.value = 1;
			}
			else
			{
				checkMark.SetActive(false);
				checkboxProgressBar.value = 0;
			}
			checkboxProgressBar.gameObject.SetActive(true);

			partialXp.gameObject.SetActive(true);
			// The "#,#0" format groups thousands and keeps at least one digit, so 12345 becomes
			// "12,345" and 0 becomes "0"; the separator comes from the current culture.
			partialXp.text = xp.ToString("#,#0");
		}

		public void AddStatisticLineProgressBarOnLine(string name, float current, float max, int xp)
		{
			nameLabel.gameObject.SetActive(true);
			nameLabel.text = name;

			fraction.gameObject.SetActive(true);
			// With current 3 and max 5 this shows "3/5" and sets the bar to 0.6.
			fraction.text = current + "/" + max;

			progressBar.gameObject.SetActive(true);
			progressBar.value = current / max;

			partialXp.gameObject.SetActive(true);
			partialXp.text = xp.ToString("#,#0");
		}

		public void AddStatisticLineSimpleOnLine(string name, int value, int xp)
		{
			nameLabel.gameObject.SetActive(true);
			nameLabel.text = name;

			fraction.gameObject.SetActive(true);
			fraction.text = value.ToString();

			partialXp.gameObject.SetActive(true);
			partialXp.text = xp.ToString("#,#0");
		}
	}
}
