using System;
using UnityEngine;

/// <summary>
/// The in-game HUD: combat HUD, block icon, XP gained and the pause button.
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager instance;
    public static HudManager Instance
    {
        get { return instance; }
    }

    public bool CanShowBlockIcon
    {
        get { return canShowBlockIcon; }
        set { canShowBlockIcon = value; }
    }

    [SerializeField]
    private GameObject combatHud;
    [SerializeField]
    private UILabel weaponLabel;
    [SerializeField]
    private GameObject blockIcon;
    [SerializeField]
    private UILabel xpGainedLabel;

    private bool canShowBlockIcon;

    public Action OnPauseButtonClick;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[HudManager] HudManager has multiple instances and it should have only one.", this);
        }
    }

    void Start()
    {
        PlayerComponent.Instance.OnPlayerXpChange += this.ShowXpGained;
    }

    void OnDestroy()
    {
        if (PlayerComponent.Instance != null)
        {
            PlayerComponent.Instance.OnPlayerXpChange -= this.ShowXpGained;
        }
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The combat HUD shows while the player has a lock target, with the current melee weapon's id.
    /// </summary>
    public void RefreshCombatHud()
    {
        PlayerComponent player = PlayerComponent.Instance;
        this.combatHud.SetActive(player.LockTarget != null);
        WeaponBase weapon = player.GetCurrentMeleeWeapon();
        this.weaponLabel.text = weapon != null ? weapon.Item.ItemData.Id : "";
    }

    public void DisableBlockIcon()
    {
        this.blockIcon.SetActive(false);
    }

    /// <summary>
    /// The HUD pause button's click.
    /// </summary>
    public void OnPauseButtonClicked()
    {
        if (this.OnPauseButtonClick != null)
        {
            this.OnPauseButtonClick();
        }
    }

    private void ShowXpGained(float amount, float finalXp)
    {
        this.xpGainedLabel.text = "+" + Mathf.RoundToInt(finalXp) + " XP";
    }
}
