/*
 * Shows countdowns for a timed supply and a daily task chest, then runs a chest-opening sequence.
 * A 3D chest is shown idle, a tap plays its opening animation and particles, reward cards then
 * appear face down, and once every active card has been clicked a claim panel appears. Outside
 * code pushes state in through UpdateRewards and UpdateOpenedRewardItems and listens through the
 * public Action fields, which the click handlers invoke only when they are set.
 * UpdateOpenedRewardItems must run before the chest is tapped, because ShowCards and the reveal
 * count depend on the card total it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
public class UITimedRewardWindow : UIBaseWindow
{
	/// <summary>
	/// Picks which 3D chest OnRewardChestTap animates; ShowOpenChestPopUp and
	/// ShowOpenSupplyChestPopUp set it, and until then it holds the default, Supply.
	/// </summary>
	private enum ChestType
	{
		Supply,
		DailyTask
	}

	[Header("Current Supply")]
	[SerializeField]
	private GameObject				containerSupplyWaitTime;
	[SerializeField]
	private GameObject				containerReadyToBeCollected;
	[SerializeField]
	private UILabel					supplyArriveInTime;

	[Header("Daily Task")]
	[SerializeField]
	private GameObject				containerRewardChestNotAvailable;
	[SerializeField]
	private GameObject				containerRewardChestWaitTime;
	[SerializeField]
	private GameObject				containerRewardChestReadyToBeCollected;
	[SerializeField]
	private UILabel					newDailyTaskTime;
	[SerializeField]
	private UILabel					currentDailyTaskResetTime;
	[SerializeField]
	private UILabel					currentDailyTaskDifficult;
	[SerializeField]
	private UILabel					dailyTaskDescription;
	[SerializeField]
	private UILabel					dailyTaskProgress;

	[Header("Open Reward")]
	[SerializeField]
	private UIGrid					itemsGrid;
	[SerializeField]
	private UITimedRewardItem[]		rewardItems;

	[Header("Reward Chest")]
	[SerializeField]
	private GameObject				containerOpenChest;
	[SerializeField]
	private GameObject				collectSupplyButton;
	[SerializeField]
	private BoxCollider				rewardChestTextureCollider;
	[SerializeField]
	private GameObject				containerClaimItems;

	[Header("3d Chest")]
	[SerializeField]
	private GameObject				dailyTaskChest;
	[SerializeField]
	private Animation				chestAnim;
	[SerializeField]
	private ParticleSystem			chestParticles;
	[SerializeField]
	private GameObject				supplyChest;
	[SerializeField]
	private Animation				supplyChestAnim;
	[SerializeField]
	private ParticleSystem			supplyChestParticles;
	
	[Header("Full Storage")]
	[SerializeField]
	private GameObject				containerFullStorage;

	[Header("Server Connection")]
	[SerializeField]
	private GameObject				containerServerConnection;

	[Header("Sound")]
	[SerializeField]
	private AudioSource				openChestSound;

	private ChestType						chestType;
	private bool							showingCards = false;
	/// <summary>
	/// Counts card clicks since the last ResetCards and is compared with totalActivedCards to
	/// decide when the claim panel appears.
	/// </summary>
	private int								revealedCards = 0;
	/// <summary>
	/// Item count from the last UpdateOpenedRewardItems; only this many leading cards are turned
	/// into mystery cards.
	/// </summary>
	private int								totalActivedCards;


	public System.Action					OnCollectSupplyButtonClick;
	public System.Action					OnCollectChestButtonClick;
	public System.Action					OnCloseButtonClick;
	public System.Action					OnConfirmServerConnectionMessage;
	public System.Action					OnClaimButtonClick;


	/// <summary>
	/// Initialize and Close hide the window the same way, while Show undoes those steps in reverse
	/// order.
	/// </summary>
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

	/// <summary>
	/// Subscribes to each card's click once; rewardItems must already be filled in the Inspector or
	/// by UpdateItems, or this loop fails.
	/// </summary>
	private void Awake()
	{
		for ( int i = 0; i < rewardItems.Length; i++ )
		{
			rewardItems[i].OnMysteryCardClicked += OnMysteryCardClicked;
		}
	}

	/// <summary>
	/// Each container is active only for its matching state. Times are formatted from the Hours
	/// component, which leaves out whole days, so 26h 5m 3s shows as "02:05:03".
	/// </summary>
	public void UpdateRewards(TimedRewardManager.TimedRewardState supplyState, TimeSpan supplyTime, TimedRewardManager.TimedRewardState chestState, TimeSpan dailyTaskTime, TaskData task, int taskDifficulty, int completedTaskSteps)
	{
		containerSupplyWaitTime.SetActive( supplyState == TimedRewardManager.TimedRewardState.WaitTime );
		containerReadyToBeCollected.SetActive( supplyState == TimedRewardManager.TimedRewardState.ReadyToBeCollected );
		supplyArriveInTime.text = string.Format("{0:00}:{1:00}:{2:00}", supplyTime.Hours, supplyTime.Minutes, supplyTime.Seconds);
		
		containerRewardChestNotAvailable.SetActive( chestState == TimedRewardManager.TimedRewardState.NotAvaible );
		containerRewardChestWaitTime.SetActive( chestState == TimedRewardManager.TimedRewardState.WaitTime );
		containerRewardChestReadyToBeCollected.SetActive( chestState == TimedRewardManager.TimedRewardState.ReadyToBeCollected );
		newDailyTaskTime.text = string.Format("{0:00}:{1:00}:{2:00}", dailyTaskTime.Hours, dailyTaskTime.Minutes, dailyTaskTime.Seconds);
		currentDailyTaskResetTime.text = string.Format("{0:00}:{1:00}:{2:00}", dailyTaskTime.Hours, dailyTaskTime.Minutes, dailyTaskTime.Seconds);
		// taskDifficulty indexes DifficultyDatas directly and must be in range.
		currentDailyTaskDifficult.text = task.DifficultyDatas[ taskDifficulty ].Difficulty.ToString();
		// The target's map point title is passed as the second format argument only when that
		// point exists; otherwise only the step count is supplied, so Description must then use
		// just {0}.
		if (WorldMapManager.Instance.MapPoints.ContainsKey (task.DifficultyDatas [taskDifficulty].TargetGameState)) {
			dailyTaskDescription.text = string.Format(task.Description, task.DifficultyDatas[taskDifficulty].TotalSteps, WorldMapManager.Instance.MapPoints[task.DifficultyDatas[taskDifficulty].TargetGameState].Title);
		} else {
			dailyTaskDescription.text = string.Format(task.Description, task.DifficultyDatas[taskDifficulty].TotalSteps);
		}
		// Progress is capped at the total, so 7 completed steps out of 5 shows "5/5".
		dailyTaskProgress.text = (completedTaskSteps < task.DifficultyDatas[taskDifficulty].TotalSteps ? completedTaskSteps : task.DifficultyDatas[taskDifficulty].TotalSteps) + "/" + task.DifficultyDatas[taskDifficulty].TotalSteps;
	}

	/// <summary>
	/// Resets the daily chest to Idle and clears particles from any earlier opening. It also
	/// re-enables the tap collider that the opening coroutine switches off.
	/// </summary>
	public void ShowOpenChestPopUp()
	{
		chestType = ChestType.DailyTask;
		supplyChest.SetActive (false);
		dailyTaskChest.SetActive (true);
		containerOpenChest.SetActive(true);
		chestAnim.clip = chestAnim.GetClip("Idle");
		chestAnim.Play();
		chestParticles.Stop();
		chestParticles.Clear();
		rewardChestTextureCollider.enabled = true;
	}

	public void ShowOpenSupplyChestPopUp()
	{
		chestType = ChestType.Supply;
		dailyTaskChest.SetActive (false);
		supplyChest.SetActive (true);
		containerOpenChest.SetActive(true);
		supplyChestAnim.clip = supplyChestAnim.GetClip("Idle");
		supplyChestAnim.Play();
		supplyChestParticles.Stop();
		supplyChestParticles.Clear();
		rewardChestTextureCollider.enabled = true;
	}

	/// <summary>
	/// Stops both chests whichever one is on screen, so it can be called without knowing chestType.
	/// </summary>
	public void CloseOpenChestPopUp()
	{
		containerOpenChest.SetActive(false);
		supplyChestParticles.Stop();
		supplyChestParticles.Clear();
		supplyChestAnim.Stop();
		chestParticles.Stop();
		chestParticles.Clear();
		chestAnim.Stop();
	}

	/// <summary>
	/// Flips only the first totalActivedCards cards; hidden slots beyond the item count stay
	/// untouched.
	/// </summary>
	private void ShowCards()
	{
		showingCards = true;
		for ( int i = 0; i < totalActivedCards; i++ )
		{
			rewardItems[ i ].SetCardState(UITimedRewardItem.CardState.MysteryCard);
		}
	}

	/// <summary>
	/// Returns every card, active or not, to NotShowing and restarts the reveal count.
	/// </summary>
	private void ResetCards()
	{
		showingCards = false;
		revealedCards = 0;
		for ( int i = 0; i < rewardItems.Length; i++ )
		{
			rewardItems[ i ].SetCardState(UITimedRewardItem.CardState.NotShowing);
		}
	}

	/// <summary>
	/// The item list must not be longer than rewardItems. For example, with 3 items and 5 cards,
	/// cards 0 to 2 are filled and shown, and cards 3 and 4 are hidden. Setting repositionNow makes
	/// the grid lay out the remaining cards again.
	/// </summary>
	public void UpdateOpenedRewardItems(List<Item> items)
	{
		totalActivedCards = items.Count;
		for ( int i = 0; i < items.Count; i++ )
		{
			rewardItems[ i ].gameObject.SetActive(true);
			rewardItems[ i ].UpdateSlot(items[ i ]);
		}
		ResetCards();
		for ( int i = items.Count; i < rewardItems.Length; i++ )
		{
			rewardItems[ i ].gameObject.SetActive(false);
		}
		itemsGrid.repositionNow = true;
	}

	/// <summary>
	/// Each click handler forwards to its Action only when a listener is attached, so no listener
	/// means no effect.
	/// </summary>
	public void OnCollectSupplyButtonClicked()
	{
		if ( OnCollectSupplyButtonClick != null )
		{
			OnCollectSupplyButtonClick.Invoke();
		}
	}

	public void OnCollectChestButtonClicked()
	{
		if ( OnCollectChestButtonClick != null )
		{
			OnCollectChestButtonClick.Invoke();
		}
	}

	public void OnCloseButtonClicked()
	{
		if ( OnCloseButtonClick != null )
		{
			OnCloseButtonClick.Invoke();
		}
	}

	/// <summary>
	/// The coroutine switches off the chest collider on its first step, so further taps during the
	/// animation cannot start a second one.
	/// </summary>
	public void OnRewardChestTap()
	{
		if ( chestType == ChestType.DailyTask )
		{
			StartCoroutine(PlayChestAnimation());
		} else
		{
			StartCoroutine(PlaySupplyChestAnimation());
		}
	}

	/// <summary>
	/// Plays the opening clip at double speed with the sound. Particles start after one second and
	/// the cards appear after another second.
	/// </summary>
	private System.Collections.IEnumerator PlayChestAnimation()
	{
		rewardChestTextureCollider.enabled = false;
		chestAnim.clip = chestAnim.GetClip("Opening");
		chestAnim["Opening"].speed = 2f;
		chestAnim.Play();
		openChestSound.Play();
		chestParticles.Clear();
		yield return new BushidoWaitForRealTimeSeconds( 1f );
		chestParticles.Play();
		yield return new BushidoWaitForRealTimeSeconds( 1f );
		ShowCards();
	}
	
	/// <summary>
	/// Same timing as the daily chest but without the opening sound.
	/// </summary>
	private System.Collections.IEnumerator PlaySupplyChestAnimation()
	{
		rewardChestTextureCollider.enabled = false;
		supplyChestAnim.clip = supplyChestAnim.GetClip("Opening");
		supplyChestAnim["Opening"].speed = 2f;
		supplyChestAnim.Play();
		supplyChestParticles.Clear();
		yield return new BushidoWaitForRealTimeSeconds( 1f );
		supplyChestParticles.Play();
		yield return new BushidoWaitForRealTimeSeconds( 1f );
		ShowCards();
	}

	/// <summary>
	/// The claim coroutine starts only on the click that makes the count equal the total; later
	/// clicks pass the total and do not start it again.
	/// </summary>
	private void OnMysteryCardClicked()
	{
		revealedCards++;
		if ( revealedCards == totalActivedCards )
		{
			StartCoroutine(ShowClaimButton());
		}
	}

	/// <summary>
	/// Adds a one-second pause after the last card before the claim panel shows.
	/// </summary>
	private System.Collections.IEnumerator ShowClaimButton()
	{
		yield return new BushidoWaitForRealTimeSeconds( 1f );
		containerClaimItems.SetActive(true);
	}

	public void CloseClaimMessage()
	{
		containerClaimItems.SetActive(false);
	}

	public void OnClaimButtonClicked()
	{
		if ( OnClaimButtonClick != null )
		{
			OnClaimButtonClick.Invoke();
		}
	}

	public void ShowServerConnectionMessage()
	{
		containerServerConnection.SetActive(true);
	}

	public void CloseServerConnectionMessage()
	{
		containerServerConnection.SetActive(false);
	}

	public void OnConfirmButtonClick()
	{
		if ( OnConfirmServerConnectionMessage != null )
		{
			OnConfirmServerConnectionMessage.Invoke();
		}
	}

	public void ShowStorageMessage()
	{
		containerFullStorage.SetActive(true);
	}

	public void CloseStorageMessage()
	{
		containerFullStorage.SetActive(false);
	}

	/// <summary>
	/// Confirming the full-storage message also closes the claim panel and the chest popup,
	/// returning to the main view in one step.
	/// </summary>
	public void OnStorageConfirmButtonClick()
	{
		CloseClaimMessage();
		CloseOpenChestPopUp();
		CloseStorageMessage();
	}

	/// <summary>
	/// Refills rewardItems from the grid's children in the editor. Awake's click subscriptions are
	/// not redone here.
	/// </summary>
	[EditorButton]
	public void UpdateItems()
	{
		if ( itemsGrid != null )
		{
			rewardItems = itemsGrid.GetComponentsInChildren<UITimedRewardItem>();
		}
	}
}
}
