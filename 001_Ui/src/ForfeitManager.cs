/*
 * Records what the player has packed since the last state load or save, so that leaving the level
 * can show what would be forfeited. Packing events from the player's backpack fill the
 * collections, and the persistence manager's save and load-finish events empty them.
 * GenerateForfeitData hands out the current collections and ShowForfeitWindow passes them to
 * NotifyManager's pop-up. The pop-up's answer is forwarded as OnForfeitPopUpResponse until
 * CloseForfeitWindow unhooks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the items the player packs since the level's state loaded or was last saved: what leaving
/// now would lose. The forfeit question goes through NotifyManager's pop-up.
/// </summary>
public class ForfeitManager : MonoBehaviour
{
    public struct ForfeitDataStruct
    {
        public List<Item> items;
        public Dictionary<string, int> itemsDictionary;
        public bool isEmpty;
    }

    private static ForfeitManager instance;

    private List<Item> items = new List<Item>();
    private Dictionary<string, int> itemsDictionary = new Dictionary<string, int>();

    public Action<bool> OnForfeitPopUpResponse;

    public static ForfeitManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[ForfeitManager] ForfeitManager has multiple instances and it should have only one.", this);
        }
    }

    private void Start()
    {
        PersistenceManager.Instance.OnWillSaveStateData += OnWillSaveStateData;
        PersistenceManager.Instance.OnStateDataLoadFinish += ClearItems;

        // Without a player controller in the scene, no backpack is watched and the forfeit data
        // stays empty.
        if (PlayerController.Instance != null)
        {
            PlayerController.Instance.GetCharacterComponent().Backpack.OnItemPacked += OnItemPacked;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        if (PersistenceManager.Instance != null)
        {
            PersistenceManager.Instance.OnWillSaveStateData -= OnWillSaveStateData;
            PersistenceManager.Instance.OnStateDataLoadFinish -= ClearItems;
        }
    }

    /// <summary>
    /// Stackable items keep one entry per id, their quantities summed in itemsDictionary.
    /// </summary>
    private void OnItemPacked(Item item, int quantity)
    {
        // Example: packing 3 of a stackable item and then 2 more leaves one entry in items and 5
        // under its id. Packing a non-stackable item twice adds two entries and nothing to the
        // dictionary.
        if (!item.ItemData.Stackable)
        {
            this.items.Add(item);
        }
        else if (this.itemsDictionary.ContainsKey(item.ItemData.Id))
        {
            this.itemsDictionary[item.ItemData.Id] += quantity;
        }
        else
        {
            this.items.Add(item);
            this.itemsDictionary.Add(item.ItemData.Id, quantity);
        }
    }

    private void OnWillSaveStateData(PersistenceStateData data)
    {
        ClearItems();
    }

    /// <summary>
    /// New collections, so data already generated keeps its items.
    /// </summary>
    private void ClearItems()
    {
        this.items = new List<Item>();
        this.itemsDictionary = new Dictionary<string, int>();
    }

    public ForfeitDataStruct GenerateForfeitData()
    {
        ForfeitDataStruct data = new ForfeitDataStruct();
        data.items = this.items;
        data.itemsDictionary = this.itemsDictionary;
        // isEmpty looks only at items, which holds every non-stackable packing and the first entry
        // of each stack.
        data.isEmpty = this.items.Count == 0;
        return data;
    }

    public void ShowForfeitWindow(ForfeitDataStruct data)
    {
        NotifyManager.Instance.ShowForfeitPopUp(data);
        // Each call adds one subscription, so two calls before CloseForfeitWindow forward each
        // answer twice.
        NotifyManager.Instance.OnForfeitPopUpResponse += OnNotifyForfeitPopUpResponse;
    }

    public void CloseForfeitWindow()
    {
        NotifyManager.Instance.CloseForfeitPopUp();
        NotifyManager.Instance.OnForfeitPopUpResponse -= OnNotifyForfeitPopUpResponse;
    }

    private void OnNotifyForfeitPopUpResponse(bool confirme)
    {
        if (OnForfeitPopUpResponse != null)
        {
            OnForfeitPopUpResponse(confirme);
        }
    }
}
