/*
 * Singleton that owns the notify window and turns requests from game code into notifications on
 * it. On Start and after every scene load it resets the simple push queue, caches the player's
 * Trader and asks UIManager to show the notify window, so each scene gets a fresh window
 * reference. Popups that need an answer (forfeit, center, custom, rate) subscribe to the window's
 * events when shown, unsubscribe when closed, and pass the result on through the public Action
 * fields. Top notifications close themselves after a delay, and simple push notifications are
 * queued and shown one at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Ui;
using System;
using System.Collections.Generic;

public class NotifyManager : MonoBehaviour {
    /// <summary>
    /// Claimed by the first Awake; later instances log an error but stay alive and are not used
    /// through Instance.
    /// </summary>
    public static NotifyManager Instance { get; set; }

    private UINotifyWindow uiNotifyWindow;
    private Trader playerTrader;

    //Simple Push Notification Queue
    private struct SimplePushNotification {
        public string text;
        public UISimplePushNotification.SimpleNotificationStartPosition sideOffView;
    }
    /// <summary>
    /// The entry at index 0 is the one on screen; the list is recreated on each scene load, which
    /// drops any pending entries.
    /// </summary>
    private List<SimplePushNotification> simplePushNotificationQueue;

    /// <summary>
    /// Kept so a newer top notification can stop the older close timer.
    /// </summary>
    private Coroutine currentTopNotificationCoroutine;

    /// <summary>
    /// Listeners set by callers; each is invoked only when not null.
    /// </summary>
    public Action<bool> OnForfeitPopUpResponse = null;
    public Action OnCenterNotificationClose = null;
    public Action OnCustomNotificationClose = null;
    public Action OnRateNotificationClose = null;

    private void Awake() {
        if(Instance == null) {
            Instance = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else {
            Debug.LogError("[NotifyManager] NotifyManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// If the new scene has no PlayerController, playerTrader keeps whatever it held before.
    /// </summary>
    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1) {
        simplePushNotificationQueue = new List<SimplePushNotification>();

        if(PlayerController.Instance != null) {
            playerTrader = PlayerController.Instance.GetComponent<Trader>();
        }
        
        if(UIManager.Instance != null) {
            uiNotifyWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UINotifyWindow) as UINotifyWindow;
        }
    }

    private void Start() {
        simplePushNotificationQueue = new List<SimplePushNotification>();

        if(PlayerController.Instance != null) {
            playerTrader = PlayerController.Instance.GetComponent<Trader>();
        }

        if(UIManager.Instance != null) {
            uiNotifyWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UINotifyWindow) as UINotifyWindow;
        }
    }

    private void OnDestroy() {
        // Only the instance that claimed the slot clears it and stops listening to scene loads.
        if(Instance == this) {
            Instance = null;
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    /// <summary>
    /// The response handler added here stays attached until CloseForfeitPopUp removes it.
    /// </summary>
    public void ShowForfeitPopUp(ForfeitManager.ForfeitDataStruct forfeitData) {
        uiNotifyWindow.ShowForfeitPopUp(forfeitData, CalculateItemsPrices(forfeitData));
        uiNotifyWindow.OnForfeitPopUpResponse += OnForfeitPopUpResponseRecive;
    }

    /// <summary>
    /// Returns one price per item, in the same order as forfeitData.items. Stackable items take
    /// their quantity from itemsDictionary, looked up by ItemData.Id; other items use their own
    /// Quantity. playerTrader must be set.
    /// </summary>
    private int[] CalculateItemsPrices(ForfeitManager.ForfeitDataStruct forfeitData) {
        int[] itemsPrices = new int[forfeitData.items.Count];

        for(int i = 0; i < forfeitData.items.Count; i++) {
            if(forfeitData.items[i].ItemData.Stackable) {
                itemsPrices[i] = TradeService.CalculateTransactionPrice(forfeitData.items[i], forfeitData.itemsDictionary[forfeitData.items[i].ItemData.Id], playerTrader.SellTag, 0.25f);
            } else {
                itemsPrices[i] = TradeService.CalculateTransactionPrice(forfeitData.items[i], forfeitData.items[i].ItemData.Quantity, playerTrader.SellTag, 0.25f);
            }
        }

        return itemsPrices;
    }

    public void CloseForfeitPopUp() {
        uiNotifyWindow.CloseForfeitPopUp();
        uiNotifyWindow.OnForfeitPopUpResponse -= OnForfeitPopUpResponseRecive;
    }

    private void OnForfeitPopUpResponseRecive(bool confirme) {
        if(OnForfeitPopUpResponse != null) {
            OnForfeitPopUpResponse(confirme);
        }
    }

    /// <summary>
    /// Shortcut for a center notification without a title.
    /// </summary>
    public void ShowCenterNotification(string text) { ShowCenterNotification(text, false, string.Empty); }

    public void ShowCenterNotification(string text, bool haveTitle, string titleText) {
        UIManager.Instance.RegisterOnBackButtonCallback(OnCenterNotificationConfirmed);
        uiNotifyWindow.ShowCenterNotification(text, haveTitle, titleText);
        uiNotifyWindow.OnCenterScrollOKButtonClick += OnCenterNotificationConfirmed;
    }

    public void CloseCenterNotification() {
        uiNotifyWindow.CloseCenterNotification();
        uiNotifyWindow.OnCenterScrollOKButtonClick -= OnCenterNotificationConfirmed;
    }

    /// <summary>
    /// Serves as both the OK-button and the back-button handler: it unregisters the back callback,
    /// closes the scroll, then notifies listeners.
    /// </summary>
    public void OnCenterNotificationConfirmed() {
        UIManager.Instance.UnregisterOnBackButtonCallback(OnCenterNotificationConfirmed);
        CloseCenterNotification();

        if(OnCenterNotificationClose != null) {
            OnCenterNotificationClose();
        }
    }

    public void ShowCustomNotification(string text, bool haveTitle, string titleText, UITexture customNotificationResourceImage) {
        UIManager.Instance.RegisterOnBackButtonCallback(OnCustomNotificationConfirmed);
        uiNotifyWindow.ShowCustomNotification(text, haveTitle, titleText, customNotificationResourceImage);
        uiNotifyWindow.OnCustomScrollOKButtonClick += OnCustomNotificationConfirmed;
    }

    public void CloseCustomNotification() {
        uiNotifyWindow.CloseCustomNotification();
        uiNotifyWindow.OnCustomScrollOKButtonClick -= OnCustomNotificationConfirmed;
    }

    /// <summary>
    /// Same order as the center notification: unregister back, close, then notify.
    /// </summary>
    public void OnCustomNotificationConfirmed() {
        UIManager.Instance.UnregisterOnBackButtonCallback(OnCustomNotificationConfirmed);
        CloseCustomNotification();

        if(OnCustomNotificationClose != null) {
            OnCustomNotificationClose();
        }
    }

    /// <summary>
    /// Each call restarts the timer. Example: show A for 3 s, then B for 3 s at the 2 s mark; A's
    /// timer is stopped, so B stays until 5 s instead of closing at 3 s.
    /// </summary>
    public void ShowTopNotification(string text, float time) {
        uiNotifyWindow.ShowTopNotification(text);

        if(currentTopNotificationCoroutine != null) {
            StopCoroutine(currentTopNotificationCoroutine);
        }

        currentTopNotificationCoroutine = StartCoroutine(TopNotificationCloseTime(time));
    }

    private System.Collections.IEnumerator TopNotificationCloseTime(float time) {
        yield return new BushidoWaitForRealTimeSeconds(time);
        CloseTopNotification();
    }

    public void CloseTopNotification() {
        uiNotifyWindow.CloseTopNotification();
    }

    /// <summary>
    /// Only the call that takes the queue from empty to one entry subscribes to the end event and
    /// shows it; later calls just wait. With three quick calls, the first shows, and each end event
    /// removes the head and shows the next, until the third ends and the handler is removed.
    /// </summary>
    public void ShowSimplePushNotification(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView) {
        var simplePushNotification = new SimplePushNotification();
        simplePushNotification.text = text;
        simplePushNotification.sideOffView = sideOffView;

        if(simplePushNotificationQueue != null) {
            simplePushNotificationQueue.Add(simplePushNotification);

            if(simplePushNotificationQueue.Count == 1) {
                uiNotifyWindow.OnSimplePushNotificationEnd += NextSimplePushNotification;
                uiNotifyWindow.ShowSimplePushNotification(simplePushNotificationQueue[0].text, simplePushNotificationQueue[0].sideOffView);
            }
        } else {
            Debug.LogError("[NotifyManager] simplePushNotificationQueue is null! Can't show simple push notifications.", this);
        }
    }

    /// <summary>
    /// Driven by the window's end event and expects a non-empty queue; the subscription is removed
    /// once the queue empties.
    /// </summary>
    public void NextSimplePushNotification() {
        simplePushNotificationQueue.RemoveAt(0);

        if(simplePushNotificationQueue.Count > 0) {
            uiNotifyWindow.ShowSimplePushNotification(simplePushNotificationQueue[0].text, simplePushNotificationQueue[0].sideOffView);
        } else {
            uiNotifyWindow.OnSimplePushNotificationEnd -= NextSimplePushNotification;
        }
    }

    public void ShowRateNotification() {
        uiNotifyWindow.ShowRateNotification();
        // The handlers are removed again in CloseRateNotification.
        uiNotifyWindow.OnOutsideRateYesButtonClick += OnRateYesButtonClick;
        uiNotifyWindow.OnOutsideRateNoButtonClick += OnRateNoButtonClick;
    }

    /// <summary>
    /// On platforms other than Android, iPhone and macOS no page opens, yet "Rated" is still stored
    /// as "True".
    /// </summary>
    private void OnRateYesButtonClick() {
        if(Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("https://androidstore.example/apps/details?id=com.example.game");
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            Application.OpenURL("https://iosstore.example/app/game/id0000000000");
        }

        PlayerPrefs.SetString("Rated", true.ToString());
        CloseRateNotification();
    }

    private void OnRateNoButtonClick() {
        CloseRateNotification();
    }

    /// <summary>
    /// Both Yes and No end here: close, unsubscribe, then notify listeners.
    /// </summary>
    private void CloseRateNotification() {
        uiNotifyWindow.CloseRateNotification();
        uiNotifyWindow.OnOutsideRateYesButtonClick -= OnRateYesButtonClick;
        uiNotifyWindow.OnOutsideRateNoButtonClick -= OnRateNoButtonClick;

        if(OnRateNotificationClose != null) {
            OnRateNotificationClose();
        }
    }
}
