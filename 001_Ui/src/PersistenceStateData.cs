using System;
using System.Collections.Generic;

/// <summary>
/// The game's saved state; data stored before version 1 has no Version and reads as 0.
/// </summary>
[Serializable]
public class PersistenceStateData
{
    public int Version;
    public float CurrentMasterVolumeValue = 1f;
    public float PlayerXp;
    public int PlayerLevel = 1;
    public int PlayerMon;
    public List<MapPointEntry> MapPoints = new List<MapPointEntry>();
    public List<SpawnPositionEntry> SpawnPositions = new List<SpawnPositionEntry>();
    public List<GameState.STATE> BonusXpGivenStates = new List<GameState.STATE>();

    /// <summary>
    /// One world map point's persistence data as parallel key and value lists.
    /// </summary>
    [Serializable]
    public class MapPointEntry
    {
        public GameState.STATE State;
        public List<string> Keys = new List<string>();
        public List<string> Values = new List<string>();
    }

    [Serializable]
    public class SpawnPositionEntry
    {
        public GameState.STATE State;
        public int Index;
    }
}
