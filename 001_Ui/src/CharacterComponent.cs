/*
 * Shared base for player and enemy characters. It holds health, ki, money, level, a backpack and
 * up to three weapons, and keeps a static list of every awake character for the searches. Locking
 * a target notifies both the old and the new target, and combat mode changes only when going
 * between no target and some target. Damage lowers health and triggers death once; hits build a
 * streak and wear the melee weapon until it breaks. Subclasses hook in through the virtual
 * initialise, update, targeting, combat and money methods, and a guide route is walked each frame
 * while IsGuiding is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base of every character: health and ki, money, level, backpack, weapons, lock target and route guiding.
/// The melee weapon is the primary one, or the secondary without it; the tertiary is the long-range weapon.
/// </summary>
public class CharacterComponent : MonoBehaviour
{
    /// <summary>
    /// Every character adds itself in InitializeOnAwake and leaves in BeingDestroyed; the searches
    /// below only see characters registered this way.
    /// </summary>
    private static readonly List<CharacterComponent> characters = new List<CharacterComponent>();

    [Header("############### CharacterComponent ###############")]
    [SerializeField]
    private float totalHealth = 100f;
    [SerializeField]
    private float totalKi = 100f;
    [SerializeField]
    private float attackPower = 1f;
    [SerializeField]
    private float attackPowerModifier = 1f;
    [SerializeField]
    private float defencePower;
    [SerializeField]
    private float maxDistanceToKeepLockTarget = 10f;
    [SerializeField]
    private int backpackSlots = 10;
    [SerializeField]
    private WeaponBase primaryWeapon;
    [SerializeField]
    private WeaponBase secondaryWeapon;
    [SerializeField]
    private WeaponBase terciaryWeapon;
    [SerializeField]
    protected bool canAvoidDefenselessMelee;
    public int level = 1;

    protected AbstractCharacterController characterController;
    protected CharacterComponent lockTarget;
    /// <summary>
    /// Squared once in InitializeOnAwake so distances can be compared through sqrMagnitude; a 10 m
    /// limit, for example, becomes 100.
    /// </summary>
    protected float sqrMaxDistanceToKeepLockTarget;
    protected float combatSessionInitialHealth;
    /// <summary>
    /// Hits landed in a row: RegisterAttackHit adds one, and any damage taken in DealDamage sets it
    /// back to zero.
    /// </summary>
    protected int strikeCounterValue;

    private float health;
    private float ki;
    private int mon;
    private Backpack backpack;
    /// <summary>
    /// Hits taken by the current melee weapon. The count is kept per character rather than per
    /// weapon and is reset when a weapon breaks.
    /// </summary>
    private int meleeWeaponHits;

    private CharacterComponent characterWillBeGuided;
    private PatrolRoute routeToGuide;
    private float maxDistanceToGuide;
    private bool isGuiding;
    private int guidePointIndex;
    private float guideWaitTime;

    public Action<GameObject> OnDamageTaken;
    public Action OnDeathAction;
    public Action<WeaponBase> OnNewMeleeWeaponSet;

    public float TotalHealth { get { return this.totalHealth; } }
    public float TotalKi { get { return this.totalKi; } }
    public float AttackPower { get { return this.attackPower; } }
    public float AttackPowerModifier { get { return this.attackPowerModifier; } }
    /// <summary>
    /// Taken from this object on first read, which may come before this character's Awake.
    /// </summary>
    public AbstractCharacterController CharacterController
    {
        get
        {
            if (this.characterController == null)
            {
                this.characterController = this.GetComponent<AbstractCharacterController>();
            }
            return this.characterController;
        }
    }
    public CharacterComponent LockTarget { get { return this.lockTarget; } }
    public WeaponBase PrimaryWeapon { get { return this.primaryWeapon; } }
    public WeaponBase SecondaryWeapon { get { return this.secondaryWeapon; } }
    public WeaponBase TerciaryWeapon { get { return this.terciaryWeapon; } }
    public Backpack Backpack { get { return this.backpack; } }
    public bool IsPlayer { get { return this.tag == "Player"; } }

    public CharacterComponent CharacterWillBeGuided
    {
        get { return this.characterWillBeGuided; }
        set { this.characterWillBeGuided = value; }
    }

    public PatrolRoute RouteToGuide
    {
        get { return this.routeToGuide; }
        set { this.routeToGuide = value; }
    }

    public float MaxDistanceToGuide
    {
        get { return this.maxDistanceToGuide; }
        set { this.maxDistanceToGuide = value; }
    }

    /// <summary>
    /// Turning it on starts the route from its first point.
    /// </summary>
    public bool IsGuiding
    {
        get { return this.isGuiding; }
        set
        {
            // Turning guiding off also resets the index and the wait. Guide clears the field
            // directly after the last point, so the index stays past the end until the property is
            // set again.
            this.isGuiding = value;
            this.guidePointIndex = 0;
            // A negative wait means heading for the point rather than waiting at it.
            this.guideWaitTime = -1f;
        }
    }

    private void Awake()
    {
        this.InitializeOnAwake();
    }

    private void Start()
    {
        this.InitializeOnStart();
    }

    private void Update()
    {
        this.OnUpdate();
    }

    private void OnDestroy()
    {
        this.BeingDestroyed();
    }

    protected virtual void InitializeOnAwake()
    {
        this.health = this.totalHealth;
        this.ki = this.totalKi;
        this.sqrMaxDistanceToKeepLockTarget = this.maxDistanceToKeepLockTarget * this.maxDistanceToKeepLockTarget;
        this.backpack = new Backpack(this.backpackSlots);
        // Goes through the property, so the controller is fetched here even if nothing read it
        // before; later code uses the field.
        if (this.CharacterController != null)
        {
            // Resurrection refills health through Ressurected; the handler is removed again in
            // BeingDestroyed.
            this.characterController.OnRessurect += this.Ressurected;
        }
        characters.Add(this);
    }

    protected virtual void InitializeOnStart()
    {
    }

    protected virtual void OnUpdate()
    {
        if (this.isGuiding)
        {
            this.Guide();
        }
    }

    protected virtual void BeingDestroyed()
    {
        if (this.characterController != null)
        {
            this.characterController.OnRessurect -= this.Ressurected;
        }
        characters.Remove(this);
    }

    public float GetHealth()
    {
        return this.health;
    }

    public float GetKi()
    {
        return this.ki;
    }

    /// <summary>
    /// Lowers health (by the damage less the defence power unless ignoreDefence) and dies once at zero.
    /// The attacker may be null (e.g. a fall); OnDamageTaken is raised only with an attacker.
    /// </summary>
    public void DealDamage(float damage, GameObject attacker, bool ignoreDefence)
    {
        // A dead character takes no further damage, so OnDeath runs only once until Ressurected
        // refills health.
        if (this.health <= 0f)
        {
            return;
        }
        // Example: health 100, damage 30 and defence 10 give 80, or 70 with ignoreDefence. Damage
        // 5 against defence 10 leaves health at 100 but still resets the streak and raises
        // OnDamageTaken. Health never drops below zero.
        this.health = Mathf.Max(0f, this.health - (ignoreDefence ? damage : Mathf.Max(0f, damage - this.GetDefencePower())));
        this.strikeCounterValue = 0;
        if (attacker != null && this.OnDamageTaken != null)
        {
            this.OnDamageTaken(attacker);
        }
        if (this.health <= 0f)
        {
            this.OnDeath();
        }
    }

    protected virtual void OnDeath()
    {
        // Dropping the lock first tells the target it is released and ends combat mode, all before
        // OnDeathAction listeners run.
        this.SetLockTarget(null);
        if (this.OnDeathAction != null)
        {
            this.OnDeathAction();
        }
    }

    private void Ressurected()
    {
        this.health = this.totalHealth;
    }

    public void SetLockTarget(CharacterComponent target)
    {
        // Setting the same target again, or null when there is already none, does nothing and
        // sends no notifications.
        if (target == this.lockTarget)
        {
            return;
        }
        CharacterComponent oldTarget = this.lockTarget;
        this.lockTarget = target;
        if (oldTarget != null)
        {
            oldTarget.GotTargeted(this, false);
        }
        if (target != null)
        {
            target.GotTargeted(this, true);
        }
        // Only going from no target to one, or back, changes combat mode. Switching from one
        // target to another keeps the combat session and its starting health.
        if ((oldTarget == null) != (target == null))
        {
            this.ChangeCombatMode(target != null);
        }
    }

    /// <summary>
    /// The nearest living character hostile to this one; with onlyAggressive, only those locked on this one.
    /// </summary>
    public CharacterComponent FindNearestHostileCharacter(bool onlyAggressive)
    {
        CharacterComponent nearest = null;
        float nearestSqrDistance = float.PositiveInfinity;
        for (int i = 0; i < characters.Count; i++)
        {
            CharacterComponent character = characters[i];
            // Dead characters and this one are skipped. Hostility is judged by this character's
            // IsCharacterHostile, which returns false in this class, so a plain CharacterComponent
            // finds nobody.
            if (character != this && character.health > 0f && this.IsCharacterHostile(character) && (!onlyAggressive || character.lockTarget == this))
            {
                float sqrDistance = (character.transform.position - this.transform.position).sqrMagnitude;
                // The comparison is strict, so among equally near candidates the one earlier in
                // the list wins.
                if (sqrDistance < nearestSqrDistance)
                {
                    nearest = character;
                    nearestSqrDistance = sqrDistance;
                }
            }
        }
        return nearest;
    }

    public virtual bool IsCharacterHostile(CharacterComponent characterToCheck)
    {
        return false;
    }

    public virtual bool IsBeingTargeted()
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].lockTarget == this)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual void GotTargeted(CharacterComponent theOneWhoTargets, bool gotTargetedOn)
    {
    }

    protected virtual void ChangeCombatMode(bool combatOn)
    {
        if (combatOn)
        {
            // Health at the start of combat is stored; leaving combat keeps the old value.
            this.combatSessionInitialHealth = this.health;
        }
    }

    /// <summary>
    /// Called by the attacking side when its attack on this character starts and ends.
    /// </summary>
    public void NotifyAttack(CharacterComponent attacker, bool starts)
    {
        this.IsBeingAttackedNow(attacker, starts);
    }

    protected virtual void IsBeingAttackedNow(CharacterComponent attacker, bool isBeingAttackedNow)
    {
    }

    public bool CanParry(GameObject attacker)
    {
        // A parry needs a melee weapon in hand and works only against the character this one is
        // locked on.
        return this.HasCurrentMeleeWeapon() && this.lockTarget != null && this.lockTarget.gameObject == attacker;
    }

    public WeaponBase GetCurrentMeleeWeapon()
    {
        // The secondary weapon is used only while the primary slot is empty, for example after the
        // primary breaks.
        return this.primaryWeapon != null ? this.primaryWeapon : this.secondaryWeapon;
    }

    public bool HasCurrentMeleeWeapon()
    {
        return this.GetCurrentMeleeWeapon() != null;
    }

    public WeaponBase GetLongRangeWeaponAvailable()
    {
        return this.terciaryWeapon;
    }

    public float GetMeleeAttackRange()
    {
        return this.HasCurrentMeleeWeapon() ? this.GetCurrentMeleeWeapon().Item.WeaponData.Range : 0f;
    }

    public float GetDefencePower()
    {
        return this.defencePower;
    }

    /// <summary>
    /// Counts a hit in a row and wears the melee weapon; it breaks after its Durability hits.
    /// </summary>
    public virtual void RegisterAttackHit()
    {
        this.strikeCounterValue++;
        WeaponBase weapon = this.GetCurrentMeleeWeapon();
        // A Durability of 0 or less means the weapon never wears. Example: with Durability 3 the
        // weapon breaks on the third counted hit, and the secondary weapon, if there is one, then
        // starts again from 0 hits.
        if (weapon != null && weapon.Item.WeaponData.Durability > 0)
        {
            this.meleeWeaponHits++;
            if (this.meleeWeaponHits >= weapon.Item.WeaponData.Durability)
            {
                this.BreakCurrentMeleeWeapon(weapon);
            }
        }
    }

    private void BreakCurrentMeleeWeapon(WeaponBase weapon)
    {
        if (weapon == this.primaryWeapon)
        {
            this.primaryWeapon = null;
        }
        else
        {
            this.secondaryWeapon = null;
        }
        this.meleeWeaponHits = 0;
        // Destroy takes effect at the end of the frame, so weapon.Item can still be read for the
        // hook below.
        Destroy(weapon.gameObject);
        this.OnCurrentMeleeWeaponBroken(weapon.Item);
        if (this.OnNewMeleeWeaponSet != null)
        {
            // Listeners get the new current melee weapon: the secondary after the primary breaks,
            // or null when none is left.
            this.OnNewMeleeWeaponSet(this.GetCurrentMeleeWeapon());
        }
    }

    protected virtual void OnCurrentMeleeWeaponBroken(Item item)
    {
    }

    public int GetMon()
    {
        return this.mon;
    }

    public virtual void SetMon(int quantity)
    {
        this.mon = quantity;
    }

    public virtual void AddMon(int quantity)
    {
        this.mon += quantity;
    }

    public virtual void SubtractMon(int quantity)
    {
        this.mon -= quantity;
    }

    public void InitializeLevel(int levelToInit)
    {
        this.level = levelToInit;
    }

    /// <summary>
    /// Walks the route's points in order, waiting at each, and holds still while the guided character is too far.
    /// </summary>
    private void Guide()
    {
        NavMeshAgent agent = this.characterController.NavMeshAgent;
        // The agent stops while the guided character is farther away than maxDistanceToGuide and
        // moves again once it comes back. With a limit of 5, for example, it stops once the
        // squared distance passes 25.
        agent.isStopped = (this.characterWillBeGuided.transform.position - this.transform.position).sqrMagnitude > this.maxDistanceToGuide * this.maxDistanceToGuide;
        if (agent.isStopped)
        {
            // Returning here also pauses any wait at a point, because the timer is not counted
            // down.
            return;
        }
        PatrolPoint point = this.routeToGuide.Points[this.guidePointIndex];
        if (this.guideWaitTime < 0f)
        {
            agent.SetDestination(point.transform.position);
            // A point counts as reached within the agent's stopping distance plus a small squared
            // margin; a stopping distance of 1 accepts up to about 1.005 m.
            if ((point.transform.position - this.transform.position).sqrMagnitude <= agent.stoppingDistance * agent.stoppingDistance + 0.01f)
            {
                if (point.MatchOrientation)
                {
                    this.transform.rotation = point.transform.rotation;
                }
                // Storing the point's wait switches to the waiting branch on the next frame; a
                // wait of 0 moves on after one frame.
                this.guideWaitTime = point.WaitTime;
            }
        }
        else
        {
            this.guideWaitTime -= Time.deltaTime;
            if (this.guideWaitTime <= 0f)
            {
                this.guideWaitTime = -1f;
                this.guidePointIndex++;
                // Guiding ends after the last point. The field is set directly, so the index is
                // not reset.
                this.isGuiding = this.guidePointIndex < this.routeToGuide.Points.Length;
            }
        }
    }
}
