/*
 * Forwards pause-menu button presses and slider changes to public Actions set by a controller,
 * each raised only when set. SetCurrentMasterVolume writes the slider, and
 * OnMasterVolumeSliderChange reports the slider's current value. PopulateMissionChallengeData
 * writes three star descriptions and reached flags into fixed three-element arrays.
 * UpdateTaskProgress formats a task's description for one difficulty and adds a capped progress
 * count.
 */
using System;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Pause window: main menu, restart, resume and help buttons, master volume slider, the level's
	/// star challenges and the current task's progress.
	/// </summary>
	public class UIPauseWindow : UIBaseWindow
	{
		[SerializeField]
		private UISlider masterVolumeSlider;

		[SerializeField]
		private GameObject missionChallengesContainer;

		[SerializeField]
		private UILabel missionTitleLabel;

		/// <summary>
		/// Indexes 0 to 2 stand for the first, second and third stars; this array and reachedStars
		/// need at least three elements each.
		/// </summary>
		[SerializeField]
		private UILabel[] starsLabel;

		[SerializeField]
		private GameObject[] reachedStars;

		[SerializeField]
		private UILabel taskDescriptionLabel;

		[SerializeField]
		private UILabel taskProgressLabel;

		public Action OnOutsideButtonMainMenuClick;
		public Action OnOutsideButtonRestartClick;
		public Action OnOutsideButtonResumeClick;
		public Action OnOutsideButtonHelpClick;
		public Action<float> OnOutsideMasterVolumeChange;

		public void SetCurrentMasterVolume(float volume)
		{
			masterVolumeSlider.value = volume;
		}

		public void PopulateMissionChallengeData(BasisStatistic basisStatistic, MapPointDomain mapPoint, bool firstStarReached, bool secondStarReached, bool thirdStarReached)
		{
			missionChallengesContainer.SetActive(true);
			missionTitleLabel.text = mapPoint.Title;

			starsLabel[0].text = basisStatistic.FirstStarDescription;
			starsLabel[1].text = basisStatistic.SecondStarDescription;
			starsLabel[2].text = basisStatistic.ThirdStarDescription;

			reachedStars[0].SetActive(firstStarReached);
			reachedStars[1].SetActive(secondStarReached);
			reachedStars[2].SetActive(thirdStarReached);
		}

		public void DeactivateMissionChallengesInfo()
		{
			missionChallengesContainer.SetActive(false);
		}

		/// <summary>
		/// Same text as the timed reward window: the target map point's title is the second format argument when it has one.
		/// </summary>
		public void UpdateTaskProgress(TaskData task, int difficulty, int completedSteps)
		{
			// difficulty indexes DifficultyDatas directly, so it must be a valid index.
			int totalSteps = task.DifficultyDatas[difficulty].TotalSteps;
			GameState.STATE target = task.DifficultyDatas[difficulty].TargetGameState;

			// When the target has no map point, only one format argument is passed, so the
			// description may then use {0} only.
			if (WorldMapManager.Instance.MapPoints.ContainsKey(target))
			{
				taskDescriptionLabel.text = string.Format(task.Description, totalSteps, WorldMapManager.Instance.MapPoints[target].Title);
			}
			else
			{
				taskDescriptionLabel.text = string.Format(task.Description, totalSteps);
			}
			// Progress is capped at the total: 3 completed of 2 shows "2/2".
			taskProgressLabel.text = Mathf.Min(completedSteps, totalSteps) + "/" + totalSteps;
		}

		public void OnMasterVolumeSliderChange()
		{
			if (OnOutsideMasterVolumeChange != null)
			{
				OnOutsideMasterVolumeChange(masterVolumeSlider.value);
			}
		}

		public void ButtonMainMenuOnClick()
		{
			if (OnOutsideButtonMainMenuClick != null)
			{
				OnOutsideButtonMainMenuClick();
			}
		}

		public void ButtonRestartOnClick()
		{
			if (OnOutsideButtonRestartClick != null)
			{
				OnOutsideButtonRestartClick();
			}
		}

		public void ButtonResumeOnClick()
		{
			if (OnOutsideButtonResumeClick != null)
			{
				OnOutsideButtonResumeClick();
			}
		}

		public void ButtonHelpOnClick()
		{
			if (OnOutsideButtonHelpClick != null)
			{
				OnOutsideButtonHelpClick();
			}
		}
	}
}
