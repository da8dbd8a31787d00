using UnityEngine;
using UnityEngine.SceneManagement;
using Ui;

public class PortalToNextSceneComponent : MonoBehaviour
{
	#region Inspector Variables

	[SerializeField]
	private bool setSpawnPosition;

	[SerializeField]
	private int spawnPositionIndex;

	[SerializeField]
	private Vector3 insideEntrancePosition;

	[SerializeField]
	private Vector3 outsideEntrancePosition;

#if UNITY_EDITOR
#pragma warning disable 414
#endif

	[SerializeField]
	private bool showForfeitPopUp;

#if UNITY_EDITOR
#pragma warning restore 414
#endif

	[SerializeField]
	private bool completeLevel;

	[SerializeField]
	private bool showVictoryWindow;

	[SerializeField]
	private bool saveGame;

	[SerializeField]
	[Header("Go to World Map")]
	private bool goToWorldMap;

	[SerializeField]
	[Header("Go to game state")]
	private bool goToGameState;

	[SerializeField]
	[Header("Go to Cutscene and go to game state")]
	private bool showCutscene;

	[SerializeField]
	private string cutscene;

	[SerializeField]
	[Header("Next Game State for cutscene and direct game state load")]
	private GameState.STATE nextGameState;

	[SerializeField]
	[Header("Load scene by string")]
	private bool goToScene;

	[SerializeField]
	private string sceneName;

	#endregion
	#region Constants
	const float FADE_IN_DURATION = 1.5f;

	#endregion
	#region Public Methods

	public Vector3 GetInsideEntrancePosition()
	{
		return this.transform.position + this.insideEntrancePosition;
	}

	public Vector3 GetOutsideEntrancePosition()
	{
		return this.transform.position + this.outsideEntrancePosition;
	}

	#endregion
	#region Private Methods

	private void OnForfeitResponseRecive(bool confirme)
	{
		if (confirme)
		{
			PersistenceManager.Instance.LoadStateData();
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitResponseRecive;
			this.OnTriggerAction();
		}
		else
		{
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitResponseRecive;
			ForfeitManager.Instance.CloseForfeitWindow();

			var player = PlayerController.Instance;

			player.transform.localPosition = GetOutsideEntrancePosition();
			player.transform.localRotation = transform.localRotation;
			player.transform.position = GetOutsideEntrancePosition();
			player.transform.rotation = transform.rotation;
			player.StopMovement();
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == Tags.Player.ToString())
		{
#pragma warning disable 429
			if (this.showForfeitPopUp)
			{
				var data = ForfeitManager.Instance.GenerateForfeitData();

				if (data.isEmpty)
				{
					this.OnTriggerAction();
				}
				else
				{
					ForfeitManager.Instance.ShowForfeitWindow(data);
					ForfeitManager.Instance.OnForfeitPopUpResponse += OnForfeitResponseRecive;
				}
			}
			else
			{
				this.OnTriggerAction();
			}
#pragma warning restore 429
		}
	}

	private void OnTriggerAction()
	{
		if (completeLevel)
		{
			StatisticsManager.Instance.TriggerStatisticsOnLevelComplete();
			bool bonusXpAdded = StatisticsManager.Instance.CheckOneTimeBonusXp();

			bool firstStarPastReached = WorldMapManager.Instance.MapPoints[GameState.state].FirstStarReached;
			bool secondStarPastReached = WorldMapManager.Instance.MapPoints[GameState.state].SecondStarReached;
			bool thirdStarPastReached = WorldMapManager.Instance.MapPoints[GameState.state].ThirdStarReached;
			WorldMapManager.Instance.CompleteLevel(GameState.state, StatisticsManager.Instance.FirstStarReached(), StatisticsManager.Instance.SecondStarReached(), StatisticsManager.Instance.ThirdStarReached());

			AnalyticsManager.Instance.PlayerCompletedLevel();

			if (showVictoryWindow)
			{
				VictoryManager.Instance.ShowVictoryWindow(VictoryManager.CheckReachedStarState(firstStarPastReached, StatisticsManager.Instance.FirstStarReached()),
				                                          VictoryManager.CheckReachedStarState(secondStarPastReached, StatisticsManager.Instance.SecondStarReached()),
				                                          VictoryManager.CheckReachedStarState(thirdStarPastReached, StatisticsManager.Instance.ThirdStarReached()),
				                                          bonusXpAdded);
				VictoryManager.Instance.OnContinueButtonClick += this.ChooseAction;
			}
		}

		if (setSpawnPosition)
		{
			if (goToWorldMap || showCutscene || goToGameState || goToScene)
			{
				SpawnManager.Instance.SetSpawnPositionIndex(nextGameState, spawnPositionIndex);
			}
			else
			{
				SpawnManager.Instance.SetSpawnPositionIndex(GameState.STATE.Level_A_AkoCastle, spawnPositionIndex);
			}
		}

		if (saveGame || completeLevel)
		{
			PersistenceManager.Instance.SaveStateData();
		}

		if (!completeLevel || !showVictoryWindow)
		{
			this.ChooseAction();
		}
	}

	private void ChooseAction()
	{
		if (this.goToWorldMap)
		{
			WorldMapManager.Instance.LoadWorldMapScene();
		}
		else if (this.showCutscene)
		{
			UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0f, this.StartCutsceneSet, Color.black);
		}
		else if (this.goToGameState)
		{
			UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0f, this.StartGameStateSet, Color.black);
		}
		else if (this.goToScene)
		{
			UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0f, this.LoadSceneSet, Color.black);
		}
		else
		{
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.WorldMap);
			}

			LoadingWindowManager.StartLoadingWindow(GameState.STATE.Level_A_AkoCastle);
		}
	}

	private void StartCutsceneSet()
	{
		SceneManager.LoadScene(this.cutscene);
	}

	private void StartGameStateSet()
	{
		LoadingWindowManager.StartLoadingWindow(this.nextGameState);
	}

	private void LoadSceneSet()
	{
		SceneManager.LoadScene(this.sceneName, LoadSceneMode.Single);
	}

	#endregion
	#region Debug Methods

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawCube(this.transform.position + this.insideEntrancePosition + Vector3.up * 0.2f, new Vector3(0.4f, 0.4f, 0.4f));

		Gizmos.color = Color.red;
		Gizmos.DrawCube(this.transform.position + this.outsideEntrancePosition + Vector3.up * 0.2f, new Vector3(0.4f, 0.4f, 0.4f));
	}

	#endregion
}
