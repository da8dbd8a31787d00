using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the game's saved state in PlayerPrefs; it is loaded after each scene has loaded, and each
/// part writes its share before it is saved.
/// </summary>
public class PersistenceManager : MonoBehaviour
{
    private const string STATE_DATA_KEY = "PersistenceStateData";

    private static PersistenceManager instance;
    public static PersistenceManager Instance => instance;

    [SerializeField]
    private PersistenceStateData godStateData;

    private PersistenceStateData stateData = new PersistenceStateData { Version = 1 };

    public Action<PersistenceStateData> OnStateDataLoaded;
    public Action OnStateDataLoadFinish;
    public Action<PersistenceStateData> OnWillSaveStateData;

    public bool UseGodStateData { get; set; }
    public int LoadedStateDataVersion { get; private set; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            SceneManager.sceneLoaded += this.OnSceneLoaded;
        }
        else
        {
            Debug.LogWarning("[PersistenceManager] PersistenceManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            SceneManager.sceneLoaded -= this.OnSceneLoaded;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        this.LoadStateData();
    }

    /// <summary>
    /// Stored data first, then god data when UseGodStateData, else default data. A copy of the god data
    /// is stored as the saved game and the flag is cleared, so later loads read that game.
    /// </summary>
    public void LoadStateData()
    {
        if (PlayerPrefs.HasKey(STATE_DATA_KEY))
        {
            this.stateData = JsonUtility.FromJson<PersistenceStateData>(PlayerPrefs.GetString(STATE_DATA_KEY));
        }
        else if (this.UseGodStateData)
        {
            string godJson = JsonUtility.ToJson(this.godStateData);
            this.stateData = JsonUtility.FromJson<PersistenceStateData>(godJson);
            PlayerPrefs.SetString(STATE_DATA_KEY, godJson);
            PlayerPrefs.Save();
            this.UseGodStateData = false;
        }
        else
        {
            this.stateData = new PersistenceStateData { Version = 1 };
        }
        this.LoadedStateDataVersion = this.stateData.Version;

        if (this.OnStateDataLoaded != null)
        {
            this.OnStateDataLoaded(this.stateData);
        }
        if (PlayerComponent.Instance != null)
        {
            PlayerComponent.Instance.InitializeXp(this.stateData.PlayerXp);
            PlayerComponent.Instance.InitializePlayerByLevel(this.stateData.PlayerLevel);
            PlayerComponent.Instance.SetMon(this.stateData.PlayerMon);
        }
        if (this.OnStateDataLoadFinish != null)
        {
            this.OnStateDataLoadFinish();
        }
    }

    public void SaveStateData()
    {
        if (this.OnWillSaveStateData != null)
        {
            this.OnWillSaveStateData(this.stateData);
        }
        if (PlayerComponent.Instance != null)
        {
            this.stateData.PlayerXp = PlayerComponent.Instance.GetXp();
            this.stateData.PlayerLevel = PlayerComponent.Instance.level;
            this.stateData.PlayerMon = PlayerComponent.Instance.GetMon();
        }
        PlayerPrefs.SetString(STATE_DATA_KEY, JsonUtility.ToJson(this.stateData));
        PlayerPrefs.Save();
    }

    public static void DeleteStateData()
    {
        PlayerPrefs.DeleteKey(STATE_DATA_KEY);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True while no state data is stored.
    /// </summary>
    public bool IsDefaultStateData()
    {
        return !PlayerPrefs.HasKey(STATE_DATA_KEY);
    }
}
