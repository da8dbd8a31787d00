/*
 * Moves the player to a spawn point once saved state has loaded. Awake subscribes to
 * PersistenceManager's load-finished event, and the handler unsubscribes itself so it runs once.
 * It then places the player at the index SpawnManager gives for the current GameState.
 */
using UnityEngine;

public class PlayerSpawnerComponent : MonoBehaviour
{
    [SerializeField]
    private Transform[] spawnPositions;

    // Use this for initialization
    void Awake ()
    {
        PersistenceManager.Instance.OnStateDataLoadFinish += OnStateDataLoadFinish;
    }

    private void OnStateDataLoadFinish()
    {
        PersistenceManager.Instance.OnStateDataLoadFinish-= OnStateDataLoadFinish;
        if(spawnPositions != null)
        {
            // The index is accepted only from 0 up to spawnPositions.Length minus 1.
            if (SpawnManager.Instance.GetSpawnPositionIndex(GameState.state) < spawnPositions.Length && SpawnManager.Instance.GetSpawnPositionIndex(GameState.state) >= 0)
            {
                // Warp repositions the NavMeshAgent directly instead of pathing there.
                PlayerController.Instance.NavMeshAgent.Warp(spawnPositions[SpawnManager.Instance.GetSpawnPositionIndex(GameState.state)].position);
                PlayerController.Instance.transform.rotation = spawnPositions[SpawnManager.Instance.GetSpawnPositionIndex(GameState.state)].rotation;
            }
            else
            {
                Debug.LogError("[PlayerSpawnerComponent] SpawnPositionData is out of bounds - SpawnPositionData: " + SpawnManager.Instance.GetSpawnPositionIndex(GameState.state), gameObject);
                // The fallback copies only the position of element zero, leaves rotation
                // unchanged, and needs a non-empty array.
                PlayerController.Instance.NavMeshAgent.Warp(spawnPositions[0].position);
            }
        }
        else
        {
            Debug.LogError("[PlayerSpawnerComponent] Has no spawn positions on PlayerSpawnerComponent", gameObject);
        }
    }
}
