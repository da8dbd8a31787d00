/*
 * A single scene-wide instance maps each game state to a spawn point index and keeps it in step
 * with PersistenceManager. Each time state data loads, the map is rebuilt from the saved
 * SpawnPositions list. Before each save, that list is rewritten from the map.
 * PersistenceManager.Instance must already be set when this object wakes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the spawn point index of each game state, saved and loaded with the state data.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    private static SpawnManager instance;
    public static SpawnManager Instance => instance;

    private Dictionary<GameState.STATE, int> spawnPositionIndexes = new Dictionary<GameState.STATE, int>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[SpawnManager] SpawnManager has multiple instances and it should have only one.", this);
        }
        // Subscribes in Awake, so PersistenceManager must have woken first; otherwise Instance is
        // null and this line throws.
        PersistenceManager.Instance.OnStateDataLoaded += this.OnStateDataLoaded;
        PersistenceManager.Instance.OnWillSaveStateData += this.OnWillSaveStateData;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        if (PersistenceManager.Instance != null)
        {
            PersistenceManager.Instance.OnStateDataLoaded -= this.OnStateDataLoaded;
            PersistenceManager.Instance.OnWillSaveStateData -= this.OnWillSaveStateData;
        }
    }

    /// <summary>
    /// 0 for a state with no index set.
    /// </summary>
    public int GetSpawnPositionIndex(GameState.STATE state)
    {
        int index;
        // TryGetValue leaves index at its default of 0 when the state has no entry, so a missing
        // state and an explicit 0 look the same.
        this.spawnPositionIndexes.TryGetValue(state, out index);
        return index;
    }

    public void SetSpawnPositionIndex(GameState.STATE state, int index)
    {
        this.spawnPositionIndexes[state] = index;
    }

    private void OnStateDataLoaded(PersistenceStateData data)
    {
        // Cleared first so that states from an earlier save do not linger. If the list holds the
        // same state twice, the later entry wins.
        this.spawnPositionIndexes.Clear();
        foreach (PersistenceStateData.SpawnPositionEntry entry in data.SpawnPositions)
        {
            this.spawnPositionIndexes[entry.State] = entry.Index;
        }
    }

    private void OnWillSaveStateData(PersistenceStateData data)
    {
        // The list is rebuilt from the map, so it holds one entry per state; for example,
        // {Ako_Dojo: 2} saves as a single entry with Index 2.
        data.SpawnPositions.Clear();
        foreach (KeyValuePair<GameState.STATE, int> pair in this.spawnPositionIndexes)
        {
            data.SpawnPositions.Add(new PersistenceStateData.SpawnPositionEntry { State = pair.Key, Index = pair.Value });
        }
    }
}
