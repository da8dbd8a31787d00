/*
 * Implements the player character on top of the shared character behaviour. It adds a singleton
 * handle, attack and defense figures derived from the equipped weapons, and a record of which
 * enemies are currently targeting the player. It also tracks money and XP and raises events for
 * them, and drops the lock target when the player keeps walking away from it. InitializeOnAwake
 * registers the singleton and hooks DamageTaken to OnDamageTaken. InitializeOnStart creates the
 * targeting list, so GotTargeted and the targeting queries depend on it having run first. Money,
 * XP, level and death changes are passed on to the analytics, progression, statistics, HUD, AI and
 * time-scale managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerComponent : CharacterComponent
{
    /// <summary>
    /// Holds the first PlayerComponent to run InitializeOnAwake, and is cleared only when that same
    /// object is destroyed; later instances log a warning and leave it unchanged.
    /// </summary>
    public static PlayerComponent Instance { get { return instance; } }
    private static PlayerComponent instance;

    public float MoneyCollectGainMultiplier
    {
        get { return moneyCollectGainMultiplier; }
        set { moneyCollectGainMultiplier = value; }
    }

    public float XpGainMultiplier
    {
        get { return xpGainMultiplier; }
        set { xpGainMultiplier = value; }
    }

    public Transform CombatGangCamReference
    {
        get { return combatGangCamReference; }
    }

    public Transform CombatDuelCamReference
    {
        get { return combatDuelCamReference; }
    }

    public Transform NormalCamPosReference
    {
        get { return normalCamPosReference; }
    }

    public Transform NormalCamLookAtReference
    {
        get { return normalCamLookAtReference; }
    }

    public Transform InteractionCamPosReference
    {
        get { return interactionCamPosReference; }
    }

    public FlankSpotsManager FlankSpotsManager
    {
        get { return flankSpotsManager; }
    }

    /// <summary>
    /// AttackPower multiplied AttackPowerModifier and multiplied against the appropriate magnitude when instancing melee weapons.
    /// In case there is no primary weapon... Secondary weapon damage is being used.
    /// </summary>
    public float AttackPowerWithPrimaryWeapon
    {
        // Weapons are checked in order primary, secondary, then tertiary; for example AttackPower
        // 10, AttackPowerModifier 1.5 and a primary weapon Damage of 2 give 30.
        get
        {
            // If there is a primary weapon, we use that weapon's damage multiplier.
            if (PrimaryWeapon != null)
            {
                return AttackPower * AttackPowerModifier * PrimaryWeapon.Item.WeaponData.Damage;
            }
            // Else, there's no primary - we use secondary weapon's damage multiplier.
            else if (SecondaryWeapon != null)
            {
                return AttackPower * AttackPowerModifier * SecondaryWeapon.Item.WeaponData.Damage;
            }
            // Else, there's no secondary - we use last Combat Item's damage multiplier
            else
            {
                return AttackPower * AttackPowerModifier * TerciaryWeapon.Item.WeaponData.Damage;
            }
        }
    }

    /// Returns the damage of the primary, secondary or tertiary weapon, whichever is present first.
    public float CurrentWeaponDamage
    {
        get
        {
            if (PrimaryWeapon != null)
            {
                return PrimaryWeapon.Item.WeaponData.Damage;
            }
            else if (SecondaryWeapon != null)
            {
                return SecondaryWeapon.Item.WeaponData.Damage;
            }
            else
            {
                return TerciaryWeapon.Item.WeaponData.Damage;
            }
        }
    }

    /// <summary>
    /// Defense power multiplied by the weapon's defense.
    /// In case the player has no primary weapon, the secondary weapon's data will be used.
    /// </summary>
    public float DefensePowerWithPrimaryWeapon
    {
        // Uses the same weapon fallback order as the attack figure; for example GetDefencePower()
        // of 8 with no primary and a secondary Defense of 0.5 gives 4.
        get
        {
            // If there is a primary weapon, we use the primary weapon data.
            if (PrimaryWeapon != null)
            {
                return GetDefencePower() * PrimaryWeapon.Item.WeaponData.Defense;
            }
            // Else, there's no primary - we use secondary weapon data.
            else if (SecondaryWeapon != null)
            {
                return GetDefencePower() * SecondaryWeapon.Item.WeaponData.Defense;
            }
            // Else, there's no secondary - we use Combat Item's defense multiplier.
            else
            {
                return GetDefencePower() * TerciaryWeapon.Item.WeaponData.Defense;
            }
        }
    }

    public List<EnemyComponent> EnemiesTargetingMe
    {
        get { return enemiesTargetingMe; }
        set { enemiesTargetingMe = value; }
    }

    public int AreaInTheLevel
    {
        get { return areaInTheLevel; }
        set { areaInTheLevel = value; }
    }

    public GameObject LastAttackerThatCausedDamage
    {
        get { return lastAttackerThatCausedDamage; }
    }

    public GameObject DrivingParticle
    {
        get { return drivingParticle; }
        set { drivingParticle = value; }
    }

    /// <summary>
    /// Raised with true when the targeting count reaches two after an add, and with false when it
    /// falls to one after a removal.
    /// </summary>
    public delegate void OnBeingTargetedByMultipleHandler(bool beingTargetedByMultiple);

    [Header("############### PlayerComponent ###############")]
    [Disable, SerializeField]
    private float xp;
    [SerializeField]
    private float combatMovementSpeedFactor = 0.75f;       // This is the movement factor movement multiplier when there's an enemy locked on player.
    [SerializeField]
    private GameObject drivingParticle;
    [SerializeField]
    private FlankSpotsManager flankSpotsManager;
    [SerializeField]
    private Transform combatGangCamReference;
    [SerializeField]
    private Transform combatDuelCamReference;
    [SerializeField]
    private Transform normalCamPosReference;
    [SerializeField]
    private Transform normalCamLookAtReference;
    [SerializeField]
    private Transform interactionCamPosReference;

    [SerializeField]
    private float slowMotionDurationOnDeath = 1.25f;
    [Range(0f, 1f), SerializeField]
    private float slowMotionTimeScaleOnDeath = 0.4f;

    /// <summary>
    /// Stays null until InitializeOnStart; GotTargeted adds and removes entries, ignoring repeats
    /// of an enemy already listed.
    /// </summary>
    private List<EnemyComponent> enemiesTargetingMe;
    [SerializeField]
    private float damageRatioForSlowMotionKill = 0.25f;
    /// <summary>
    /// Seconds of moving directly away from a distant lock target; OnUpdate adds to it while that
    /// lasts and drains it otherwise.
    /// </summary>
    private float timeMovingAwayFromTarget;
    /// <summary>
    /// Starting at negative infinity makes HasPlayedSlowMotionKillRecently false until
    /// OnSlowMotionKillPlay stamps a real time.
    /// </summary>
    private float lastTimeSlowMotionKillPlayed;
    private GameObject lastAttackerThatCausedDamage;

    public event OnBeingTargetedByMultipleHandler OnBeingTargetedByMultipleEnemies;

    private int areaInTheLevel = -1;

    /// <summary>
    /// Makes InitializeXp take effect only once; later calls are ignored.
    /// </summary>
    private bool xpInitialized;

    private float xpGainMultiplier = 1f;

    private float moneyCollectGainMultiplier = 1f;

    public Action<int> OnPlayerMonChange;
    /// <summary>
    /// Receives the raw amount and the multiplied amount. GainXp invokes it without a null check,
    /// so a listener must be attached before any XP is gained.
    /// </summary>
    public Action<float, float> OnPlayerXpChange;
    public Action<int> OnPlayerLevelUp;
    public Action OnPlayerGotTargeted;

    /// <summary>
    /// A duplicate instance still subscribes DamageTaken and keeps running; only the static
    /// reference stays with the first instance.
    /// </summary>
    protected override void InitializeOnAwake()
    {
        base.InitializeOnAwake();
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[PlayerComponent] PlayerComponent has multiple instances and it should have only one.", this);
        }
        OnDamageTaken += DamageTaken;
        lastAttackerThatCausedDamage = null;
    }

    /// <summary>
    /// Clears the singleton only when it points at this object, so destroying a duplicate does not
    /// drop the live player.
    /// </summary>
    protected override void BeingDestroyed()
    {
        base.BeingDestroyed();
        OnDamageTaken -= DamageTaken;
        if (instance == this)
        {
            instance = null;
        }
    }

    protected override void InitializeOnStart()
    {
        base.InitializeOnStart();
        enemiesTargetingMe = new List<EnemyComponent>();
        timeMovingAwayFromTarget = 0f;
        lastTimeSlowMotionKillPlayed = Mathf.NegativeInfinity;
    }

    /// <summary>
    /// The away-from-target timer only grows while the lock target is beyond
    /// sqrMaxDistanceToKeepLockTarget, no nearer hostile is available, and the player moves
    /// opposite to it. After 1.2 accumulated seconds the lock is released.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        bool shouldIncreaseAwayFromTargetScore;
        if (lockTarget != null)
        {
            // Compares squared distances against the squared limit, so no square root is needed.
            float sqrDistance = (transform.position - lockTarget.transform.position).sqrMagnitude;
            if (sqrDistance > sqrMaxDistanceToKeepLockTarget)
            {
                // In case the distance is too great, search around for another closer enemy that's also agressive.
                CharacterComponent closeEnemy = FindNearestHostileCharacter(true);
                // A nearer hostile other than the current target replaces the lock and skips the
                // retreat check this frame.
                if (closeEnemy != null && closeEnemy != lockTarget)
                {
                    SetLockTarget(closeEnemy);
                    shouldIncreaseAwayFromTargetScore = false;
                }
                // In case the player is moving away from the lockTarget.
                else if (characterController.NavMeshAgent.velocity.sqrMagnitude > 0.1f)
                {
                    // Checks if the direction that the player see's the lockTarget is in the opposite direction to the velocity.
                    Vector3 lockTargetDirection = lockTarget.transform.position - transform.position;
                    // Zeroing y on both vectors keeps height differences from affecting the angle.
                    lockTargetDirection.y = 0;

                    Vector3 playerDirection = characterController.NavMeshAgent.velocity.normalized;
                    playerDirection.y = 0;

                    // The direction the player is pointing is towards the lockTarget and the direction that the player is moving towards is away from the lockTarget (opposite).
                    float scalarProd = Vector3.Dot(lockTargetDirection.normalized, playerDirection.normalized);
                    // A dot product below -0.9 means the movement is more than about 154 degrees
                    // away from the direction to the target.
                    if (scalarProd < -0.9f)
                        shouldIncreaseAwayFromTargetScore = true;
                    else
                        shouldIncreaseAwayFromTargetScore = false;
                }
                else
                {
                    shouldIncreaseAwayFromTargetScore = false;
                }
            }
            else
            {
                shouldIncreaseAwayFromTargetScore = false;
            }
        }
        else
        {
            shouldIncreaseAwayFromTargetScore = false;
        }

        if (shouldIncreaseAwayFromTargetScore)
        {
            timeMovingAwayFromTarget += Time.deltaTime;

            // If the player keeps moving away from the target for too long, it loses the lock target.
            if (timeMovingAwayFromTarget > 1.2f)
            {
                // The timer is not reset here; with lockTarget now null, later frames take the
                // decay branch.
                SetLockTarget(null);
            }
        }
        else
        {
            // Drains at the same rate it grew; for example 1.0 s of retreat followed by 0.4 s of
            // anything else leaves 0.6 s.
            if (timeMovingAwayFromTarget > 0)
            {
                timeMovingAwayFromTarget -= Time.deltaTime;
            }
        }
    }

    public float getCombatMovementSpeedFactor()
    {
        return combatMovementSpeedFactor;
    }

    public override void SetMon(int quantity)
    {
        // Unlike AddMon and SubtractMon, this raises no OnPlayerMonChange and updates no
        // analytics.
        base.SetMon(quantity);
    }

    public override void AddMon(int quantity)
    {
        // OnPlayerMonChange receives the change amount, not the new total: positive when adding,
        // negative when subtracting.
        base.AddMon(quantity);
        if (OnPlayerMonChange != null)
        {
            OnPlayerMonChange(quantity);
        }

        if (AnalyticsManager.Instance != null)
        {
            AnalyticsManager.Instance.PlayerMoneyLifetimeEarned += quantity;
        }
    }

    public override void SubtractMon(int quantity)
    {
        base.SubtractMon(quantity);
        if (OnPlayerMonChange != null)
        {
            // Listeners get the negative change, while the lifetime-spent counter receives the
            // positive quantity.
            OnPlayerMonChange(-quantity);
        }

        if (AnalyticsManager.Instance != null)
        {
            AnalyticsManager.Instance.PlayerMoneyLifetimeSpent += quantity;
        }
    }

    /// <summary>
    /// Called when the current melee weapon breaks; refreshes the combat HUD.
    /// </summary>
    /// <param name="item"> The broken item.</param>
    protected override void OnCurrentMeleeWeaponBroken(Item item)
    {
        base.OnCurrentMeleeWeaponBroken(item);

        if (HudManager.Instance != null)
            HudManager.Instance.RefreshCombatHud();
    }

    /// <summary>
    /// Called whenever changing combat modes allows to update Hud elements accordingly.
    /// </summary>
    /// <param name="combatOn"> The combat mode being changed to.</param>
    protected override void ChangeCombatMode(bool combatOn)
    {
        base.ChangeCombatMode(combatOn);

        if (HudManager.Instance != null)
            HudManager.Instance.RefreshCombatHud();
    }

    protected override void GotTargeted(CharacterComponent theOneWhoTargets, bool gotTargetedOn)
    {
        base.GotTargeted(theOneWhoTargets, gotTargetedOn);

        // Only EnemyComponent targeters are tracked; any other caller is logged and skipped, yet
        // OnPlayerGotTargeted below still fires.
        EnemyComponent enemyComponentTargeting = theOneWhoTargets as EnemyComponent;
        if (enemyComponentTargeting != null)
        {
            if (gotTargetedOn)
            {
                if (!enemiesTargetingMe.Contains(enemyComponentTargeting))
                {
                    enemiesTargetingMe.Add(enemyComponentTargeting);
                }

                // The count is read after the add, so a third enemy (count 3) does not raise the
                // event again.
                if (enemiesTargetingMe.Count == 2 && OnBeingTargetedByMultipleEnemies != null)
                {
                    OnBeingTargetedByMultipleEnemies(true);
                }
            }
            else
            {
                enemiesTargetingMe.Remove(enemyComponentTargeting);

                if (enemiesTargetingMe.Count == 1 && OnBeingTargetedByMultipleEnemies != null)
                {
                    OnBeingTargetedByMultipleEnemies(false);
                }
            }
        }
        else
        {
            Debug.LogError("[PlayerComponent] enemyTargeting given is null or can't cast it to EnemyComponent!", this);
        }
        // Fires for both targeting and untargeting, after the list has been updated.
        if (OnPlayerGotTargeted != null)
        {
            OnPlayerGotTargeted();
        }
    }

    public override bool IsBeingTargeted()
    {
        // Like the two queries below, this requires the list created in InitializeOnStart.
        return enemiesTargetingMe.Count > 0;
    }

    public bool IsBeingTargetedByMultiple()
    {
        return enemiesTargetingMe.Count > 1;
    }

    public int GetNumberOfEnemiesTargetingMe()
    {
        return enemiesTargetingMe.Count;
    }

    public bool IsBeingTargetedByABoss()
    {
        if (enemiesTargetingMe != null)
        {
            // Returns at the first boss found; an empty or null list gives false.
            for (int i = 0; i < enemiesTargetingMe.Count; i++)
            {
                if (enemiesTargetingMe[i].IsBoss)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsLockTargetABoss()
    {
        if (lockTarget != null)
        {
            // Assumes the lock target is an EnemyComponent.
            EnemyComponent enemyComponent = (EnemyComponent)lockTarget;
            if (enemyComponent != null)
            {
                return enemyComponent.IsBoss;
            }
        }
        return false;
    }

    protected override void IsBeingAttackedNow(CharacterComponent attacker, bool isBeingAttackedNow)
    {
        base.IsBeingAttackedNow(attacker, isBeingAttackedNow);
        if (isBeingAttackedNow)
        {
            // The parry animation starts only when an attack begins and CanParry accepts the
            // attacker.
            if (CanParry(attacker.gameObject))
            {
                characterController.PlayParryAnimation();
            }
        }
        else
        {
            if (HudManager.Instance != null)
            {
                // When the attack ends, the block icon is hidden and kept from showing again.
                HudManager.Instance.DisableBlockIcon();
                HudManager.Instance.CanShowBlockIcon = false;
            }
        }
    }

    /// <summary>
    /// Returns the average enemy position, for example (2,0,1) for enemies at (0,0,0) and (4,0,2).
    /// With an empty list the zero sum is divided by a count of zero, so callers check
    /// IsBeingTargeted first.
    /// </summary>
    public Vector3 GetMiddlePointOfAllEnemiesTargetingMe()
    {
        if (enemiesTargetingMe != null)
        {
            Vector3 middlePoint = Vector3.zero;
            for (int i = 0; i < enemiesTargetingMe.Count; i++)
            {
                middlePoint += enemiesTargetingMe[i].transform.position;
            }

            middlePoint /= enemiesTargetingMe.Count;
            return middlePoint;
        }
        else
        {
            Debug.LogError("[PlayerComponent] enemiesTargetingMe is null.", this);
        }

        return transform.position;
    }

    protected override void OnDeath()
    {
        base.OnDeath();
        // Enemies, HUD and time scale are notified in this order, through singletons that must
        // exist when the player dies.
        AIManager.Instance.NotifyEnemiesThatPlayerDied();
        HudManager.Instance.DisableBlockIcon();
        TimeScaleManager.Instance.StartAlternateTimeScale(slowMotionDurationOnDeath, slowMotionTimeScaleOnDeath, false, false);
    }

    public override void RegisterAttackHit()
    {
        base.RegisterAttackHit();
        // XP is granted only once the strike counter exceeds the current statistic try's
        // StrikeCounterStatistic count; TriggerStatistic supplies the amount.
        if (StatisticsManager.Instance.NewStatisticTry != null && strikeCounterValue > StatisticsManager.Instance.NewStatisticTry.StrikeCounterStatistic.Count)
        {
            GainXp(StatisticsManager.Instance.TriggerStatistic(StatisticsManager.StatisticTriggerType.StrikeCounter));
        }
    }

    public override bool IsCharacterHostile(CharacterComponent characterToCheck)
    {
        // Hostility is decided by the "Enemy" tag alone.
        return characterToCheck != null && characterToCheck.tag == "Enemy";
    }

    public void InitializeXp(float xpInitialValue)
    {
        if (!xpInitialized)
        {
            xp = xpInitialValue;
            xpInitialized = true;
        }
    }

    /// <summary>
    /// With xpGainMultiplier 1.5 and amount 20, xp grows by 30 and listeners get (20, 30). Each
    /// call checks for and performs at most one upgrade.
    /// </summary>
    public void GainXp(float amount)
    {
        float finalXp = xpGainMultiplier * amount;
        xp += finalXp;
        OnPlayerXpChange(amount, finalXp);

        if (ProgressionManager.Instance.PlayerCanUpgrade(this))
        {
            ProgressionManager.Instance.UpgradePlayer(this);
        }
    }

    public float GetXp()
    {
        return xp;
    }

    public void InitializePlayerByLevel(int levelToInit)
    {
        InitializeLevel(levelToInit);
    }

    public void UpLevel()
    {
        // The level is raised before listeners and analytics are told, so OnPlayerLevelUp receives
        // the new level.
        level++;
        if (OnPlayerLevelUp != null)
        {
            OnPlayerLevelUp(level);
        }
        AnalyticsManager.Instance.PlayerUpLevel();
    }

    public bool HasPlayedSlowMotionKillRecently()
    {
        // The cooldown is a fixed 10 seconds of Time.time since the last OnSlowMotionKillPlay.
        if (Time.time - lastTimeSlowMotionKillPlayed < 10)
        {
            return true;
        }
        return false;
    }

    public bool HasLostConsiderableHealthForSlowMotionKill()
    {
        // For example, starting the session at 100, now at 70, with TotalHealth 100 and ratio
        // 0.25: 30 lost exceeds 25, so the result is true.
        float damageDealt = combatSessionInitialHealth - GetHealth();
        float healthLimitForSlowMotionKill = damageRatioForSlowMotionKill * TotalHealth;
        return damageDealt > healthLimitForSlowMotionKill;
    }

    public void OnSlowMotionKillPlay()
    {
        lastTimeSlowMotionKillPlayed = Time.time;
    }

    private void DamageTaken(GameObject attacker)
    {
        lastAttackerThatCausedDamage = attacker;

        // With no melee weapon and canAvoidDefenselessMelee set, the player locks onto whoever
        // last hurt it.
        if (!HasCurrentMeleeWeapon() && canAvoidDefenselessMelee)
        {
            SetLockTarget(attacker.GetComponent<CharacterComponent>());
        }
    }
}
