/*
 * Keeps one scene-wide offer manager that opens the offer popup through the UI manager. Awake
 * registers the first instance in the static Instance property. ShowOfferWindow marks the window
 * as showing, asks UIManager for the offer window, and calls the window's popup-show hook.
 */
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;


public class OfferManager : MonoBehaviour
{
    [SerializeField]
    private OfferInformation[] limitedTimeOffer;
    private static OfferManager instance;
    private UIOfferWindow uiOfferWindow;
    private const string AKO_SCENE_NAME = "Level_A_AkoCastle";
    public const int AKO_SCENE_ID = 4;
    private bool isShowingOfferWindow = false;

    public static OfferManager Instance { get => instance; set => instance = value; }

    /// <summary>
    /// Marked Serializable so Unity can show and edit each entry of the limitedTimeOffer array in
    /// the inspector.
    /// </summary>
    [Serializable]
    struct OfferInformation
    {
        [Header("Offer Item Info")]
        public string OfferItemName;
        public int offerID;
        public bool hasEquivalentIAP;
        [Multiline(6)]
        public string offerItemDescription;
        public string offerItemTexture;
        [Header("Offer Message Info")]
        public string offerTitle;
        public string offerMessage;
        [Tooltip("Popular com valor inteiro - DIA")]
        public int offerTimeInDays;
        [Tooltip("Será substituido por um método que pega o valor do IAP original caso seja baseado em um IAP já existente.")]
        public string offerOriginalPrice;
        public string offerNewPrice;
    }

    private void Awake()
    {
        // Only the first instance is stored. Later ones log a warning but are not destroyed.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning($"[OfferManager] OfferManager has multiple instances and it should have only one.", this.gameObject);
        }
    }

    public void ShowOfferWindow()
    {
        isShowingOfferWindow = true;
        // The result is cast to UIOfferWindow and cached in the field before its popup-show hook
        // is called.
        uiOfferWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIOfferWindow) as UIOfferWindow;
        uiOfferWindow.OnOfferPopupShow();
    }
}
