/*
 * Runs the victory screen at the end of a level. It shows a character preview, one row per
 * statistic, the total XP, an optional XP adjustment and three stars, and it reports Replay or
 * Continue through two callbacks. Show resets the row cursor, so rows added after it fill the
 * UIVictoryLine slots from the first one, in call order. SetStars stores the three star states and
 * starts a coroutine that reveals the big stars: stars that need no animation are placed at once,
 * then newly reached stars animate in order. Close releases the character texture and hides
 * everything that Show turned on.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Ui
{
	public class UIVictoryWindow : UIBaseWindow
	{
		[SerializeField]
		private Animator fakeCharacterAnimator;

		[SerializeField]
		private GameObject fakeCharacterCamera;

		[SerializeField]
		private UIButton buttonReplay;

		[SerializeField]
		private UIButton buttonContinue;

		[SerializeField]
		private UILabel totalXpLabel;

		[SerializeField]
		private UISprite[] bigStars;

		[SerializeField]
		private GameObject[] bigStarsFx;

		[SerializeField]
		private GameObject[] smallStars;

		[SerializeField]
		private Color reachedStarLabelColor;

		[SerializeField]
		private UILabel[] starsLabel;

		[SerializeField]
		private UIVictoryLine[] line;

		[SerializeField]
		private String textureCharacterFilename;

		[SerializeField]
		private UITexture characterUITexture;

		[SerializeField]
		private GameObject xpAjustmentContainer;

		[SerializeField]
		private UILabel xpAjustmentLabel;

		public Action OnOutsideButtonReplayClick;

		public Action OnOutsideButtonContinueClick;

		private TweenWidth[] bigStarsTweenWidth;

		/// <summary>
		/// Caches each big star's TweenWidth by index, so bigStarsTweenWidth[i] matches
		/// bigStars[i]; SetBigStar and the reveal coroutine read end widths and durations from it.
		/// </summary>
		void Awake()
		{
			bigStarsTweenWidth = new TweenWidth[bigStars.Length];

			for (int i = 0; i < bigStars.Length; i++)
			{
				bigStarsTweenWidth[i] = bigStars[i].GetComponent<TweenWidth>();
			}
		}

		/// <summary>
		/// Leaves the window hidden and non-interactive, with every big star off, so a later reveal
		/// starts from nothing.
		/// </summary>
		public override void Initialize()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			for (int i = 0; i < bigStars.Length; i++)
			{
				bigStars[i].gameObject.SetActive(false);
			}

			Deactivate();

			fakeCharacterAnimator.gameObject.SetActive(false);
			fakeCharacterCamera.SetActive(false);
		}

		public override void Show()
		{
			Activate();

			Panel.alpha = 1f;
			currentLine = 0;

			EnableInteraction();

			buttonContinue.isEnabled = true;
			buttonReplay.isEnabled = true;

			fakeCharacterAnimator.gameObject.SetActive(true);
			fakeCharacterCamera.SetActive(true);
			fakeCharacterAnimator.SetBool("Victory", true);

			// The texture is loaded from Resources under HUD/ only when none is assigned; Close
			// clears it, so every Show after a Close loads it again.
			if (characterUITexture.mainTexture == null)
			{
				characterUITexture.mainTexture = (Texture)Resources.Load("HUD/" + textureCharacterFilename);
			}
		}

		public override void Close()
		{
			if (characterUITexture.mainTexture != null)
			{
				characterUITexture.mainTexture = null;
			}

			DisableInteraction();

			fakeCharacterAnimator.gameObject.SetActive(false);
			fakeCharacterCamera.SetActive(false);

			xpAjustmentContainer.SetActive(false);
			Panel.alpha = 0f;

			Deactivate();
		}

		public void ButtonReplayOnClick()
		{
			if (InteractionEnabled)
			{
				// Both buttons are disabled before the callback runs, so a second tap cannot also
				// fire Replay or Continue; Show enables them again.
				buttonContinue.isEnabled = false;
				buttonReplay.isEnabled = false;

				if (OnOutsideButtonReplayClick != null)
				{
					OnOutsideButtonReplayClick();
				}
			}
		}

		public void ButtonContinueOnClick()
		{
			if (InteractionEnabled)
			{
				buttonContinue.isEnabled = false;
				buttonReplay.isEnabled = false;

				if (OnOutsideButtonContinueClick != null)
				{
					OnOutsideButtonContinueClick();
				}
			}
		}

		public void SetXpAjustment(int percent)
		{
			xpAjustmentContainer.SetActive(true);
			xpAjustmentLabel.text = (percent + "%");
		}

		public void SetStars(VictoryManager.ReachedStarState firstReachedStarState, VictoryManager.ReachedStarState secondReachedStarState, VictoryManager.ReachedStarState thirdReachedStarState, String firstStarText, String secondStarText, String thirdStarText)
		{
			this.firstReachedStarState = firstReachedStarState;
			this.secondReachedStarState = secondReachedStarState;
			this.thirdReachedStarState = thirdReachedStarState;

			// Starting the coroutine runs it at once up to its first wait, so every big star that
			// is not newly reached is set before this method continues.
			StartCoroutine("BigStarActivateCoroutine");

			// Reached and previously reached both count as earned for the small stars. The label
			// colour is changed only for earned stars.
			if (firstReachedStarState == VictoryManager.ReachedStarState.PreviouslyReached || firstReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				smallStars[0].SetActive(true);
				starsLabel[0].color = reachedStarLabelColor;
			}
			else
			{
				smallStars[0].SetActive(false);
			}

			if (secondReachedStarState == VictoryManager.ReachedStarState.PreviouslyReached || secondReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				smallStars[1].SetActive(true);
				starsLabel[1].color = reachedStarLabelColor;
			}
			else
			{
				smallStars[1].SetActive(false);
			}

			if (thirdReachedStarState == VictoryManager.ReachedStarState.PreviouslyReached || thirdReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				smallStars[2].SetActive(true);
				starsLabel[2].color = reachedStarLabelColor;
			}
			else
			{
				smallStars[2].SetActive(false);
			}

			starsLabel[0].text = firstStarText;
			starsLabel[1].text = secondStarText;
			starsLabel[2].text = thirdStarText;
		}

		private IEnumerator BigStarActivateCoroutine()
		{
			// First pass: previously reached and not reached stars are placed with no delay, which
			// leaves only newly reached stars to appear one after another.
			if (firstReachedStarState != VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(firstReachedStarState, 0);
			}

			if (secondReachedStarState != VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(secondReachedStarState, 1);
			}

			if (thirdReachedStarState != VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(thirdReachedStarState, 2);
			}

			// Second pass reveals newly reached stars in order 0, 1, 2. For example, if only stars
			// 0 and 2 are newly reached, star 1's block is skipped and star 2 appears right after
			// star 0's wait.
			if (firstReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(firstReachedStarState, 0);
				// Waits 80% of this star's tween so the next star starts as this one settles, e.g.
				// 0.5 s gives 0.4 s.
				yield return new BushidoWaitForRealTimeSeconds(bigStarsTweenWidth[0].duration * 0.8f);
			}

			if (secondReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(secondReachedStarState, 1);
				yield return new BushidoWaitForRealTimeSeconds(bigStarsTweenWidth[1].duration * 0.8f);
			}

			if (thirdReachedStarState == VictoryManager.ReachedStarState.Reached)
			{
				SetBigStar(thirdReachedStarState, 2);
			}
		}

		/// <summary>
		/// PreviouslyReached snaps the star to its tween's end width and disables the tween, so the
		/// star shows at full size with no animation; Reached turns on the star and its effect
		/// object; NotReached hides the star.
		/// </summary>
		private void SetBigStar(VictoryManager.ReachedStarState reachedStarState, int starIndex)
		{
			switch (reachedStarState)
			{
			case VictoryManager.ReachedStarState.PreviouslyReached:
				bigStars[starIndex].gameObject.SetActive(true);
				bigStars[starIndex].width = bigStarsTweenWidth[starIndex].to;
				bigStarsTweenWidth[starIndex].enabled = false;
				break;

			case VictoryManager.ReachedStarState.Reached:
				bigStars[starIndex].gameObject.SetActive(true);
				bigStarsFx[starIndex].gameObject.SetActive(true);
				break;

			case VictoryManager.ReachedStarState.NotReached:
				bigStars[starIndex].gameObject.SetActive(false);
				break;
			}
		}

		private int currentLine;
		private VictoryManager.ReachedStarState firstReachedStarState;
		private VictoryManager.ReachedStarState secondReachedStarState;
		private VictoryManager.ReachedStarState thirdReachedStarState;

		/// <summary>
		/// The box is ticked only when current equals total exactly: 5 of 5 is ticked, 4 of 5 is
		/// not. Each Add call fills the slot at currentLine and then moves the cursor on.
		/// </summary>
		public void AddStaticLineCheckBox(String name, int current, int total, int xp)
		{
			bool isChecked;
			if (current == total)
			{
				isChecked = true;
			}
			else
			{
				isChecked = false;
			}

			line[currentLine].AddStatisticLineCheckBoxOnLine(name, isChecked, xp);
			currentLine++;
		}

		public void AddStaticLineProgressBar(String name, int current, int max, int xp)
		{
			line[currentLine].AddStatisticLineProgressBarOnLine(name, current, max, xp);
			currentLine++;
		}

		public void AddStatisticLineSimple(String name, int value, int xp)
		{
			line[currentLine].AddStatisticLineSimpleOnLine(name, value, xp);
			currentLine++;
		}

		public void SetTotalXp(int totalXp)
		{
			totalXpLabel.text = totalXp.ToString("#,#0");
		}
	}
}
