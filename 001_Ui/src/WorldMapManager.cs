/*
 * Indexes the inspector map points by game state on first use and keeps them in step with
 * persistence. Awake subscribes to PersistenceManager's load and pre-save events, so
 * PersistenceManager.Instance must exist by then; OnDestroy unsubscribes if it still exists.
 * Loading turns each saved entry's parallel Keys and Values lists into a dictionary for its point,
 * and saving rebuilds the whole list from every point. CompleteLevel raises a point's replay
 * count, merges its stars and opens the points it links to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the world map's points by game state, saves and loads their progress, and completes levels.
/// </summary>
public class WorldMapManager : MonoBehaviour
{
    private static WorldMapManager instance;
    public static WorldMapManager Instance => instance;

    [SerializeField]
    private MapPointDomain[] mapPoints;

    private Dictionary<GameState.STATE, MapPointDomain> mapPointsByState;

    /// <summary>
    /// Built once on first read from the inspector points, keyed by each point's GameState.
    /// </summary>
    public Dictionary<GameState.STATE, MapPointDomain> MapPoints
    {
        get
        {
            if (this.mapPointsByState == null)
            {
                this.mapPointsByState = new Dictionary<GameState.STATE, MapPointDomain>();
                foreach (MapPointDomain point in this.mapPoints)
                {
                    // Dictionary.Add throws on a second point with the same GameState, so each
                    // state may appear only once in mapPoints.
                    this.mapPointsByState.Add(point.GameState, point);
                }
            }
            return this.mapPointsByState;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[WorldMapManager] WorldMapManager has multiple instances and it should have only one.", this);
        }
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
    /// Counts a replay, keeps stars once reached and opens the points the level links on.
    /// </summary>
    public void CompleteLevel(GameState.STATE state, bool first, bool second, bool third)
    {
        // The indexer throws KeyNotFoundException when state has no map point.
        MapPointDomain point = this.MapPoints[state];
        point.Replay++;
        // OR keeps a star once earned: a run without the first star leaves an earlier true in
        // place.
        point.FirstStarReached |= first;
        point.SecondStarReached |= second;
        point.ThirdStarReached |= third;
        if (point.StorylineLink != null)
        {
            // Linked points are opened on every completion, not only the first one.
            point.StorylineLink.MapPointStatePropertie = MapPointDomain.MapPointState.Open;
        }
        if (point.MakeAvailableMapPoint != null)
        {
            point.MakeAvailableMapPoint.MapPointStatePropertie = MapPointDomain.MapPointState.Open;
        }
    }

    public void LoadWorldMapScene()
    {
        LoadingWindowManager.StartLoadingWindow(GameState.STATE.WorldMap);
    }

    /// <summary>
    /// Every point takes its saved entry, or no data (its defaults) when it has none.
    /// </summary>
    private void OnStateDataLoaded(PersistenceStateData data)
    {
        foreach (MapPointDomain point in this.MapPoints.Values)
        {
            Dictionary<string, string> pointData = new Dictionary<string, string>();
            // Find takes the first entry for the state; with no entry the loop body never runs and
            // the point gets an empty dictionary.
            PersistenceStateData.MapPointEntry entry = data.MapPoints.Find(e => e.State == point.GameState);
            for (int i = 0; entry != null && i < entry.Keys.Count; i++)
            {
                // Keys[i] pairs with Values[i], and a repeated key keeps its last value.
                pointData[entry.Keys[i]] = entry.Values[i];
            }
            point.PopulatePersistenceData(pointData);
        }
    }

    private void OnWillSaveStateData(PersistenceStateData data)
    {
        // Cleared first, so entries from earlier saves, including states no longer on the map, are
        // dropped.
        data.MapPoints.Clear();
        foreach (MapPointDomain point in this.MapPoints.Values)
        {
            Dictionary<string, string> pointData = point.GeneratePersistenceData();
            // Keys and Values are read from the same dictionary in matching order, so index i
            // pairs up again when the data is loaded.
            data.MapPoints.Add(new PersistenceStateData.MapPointEntry { State = point.GameState, Keys = new List<string>(pointData.Keys), Values = new List<string>(pointData.Values) });
        }
    }

    [Serializable]
    public struct DialogLineStruct
    {
        public string ownerSpriteName;
        public string ownerName;
        public string text;
        public int side;
    }
}
