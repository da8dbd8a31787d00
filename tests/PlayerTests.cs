/*
 * Builds a small world by hand and drives the player, the enemies and TimeScaleManager directly.
 * World puts the managers on an object kept across scene loads, loads the god state data (PlayerXp
 * 90), registers a Level scene that creates the HUD and a tagged player, and returns the player
 * two frames after the load. Enemy adds tagged enemies at given positions. With sets private
 * fields by name. The tests cover falls, footbridges, lock targets and who is targeting the
 * player, money and XP, combat reactions, slow motion and counted pauses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Falls, footbridges, the player's targeting, progression and combat, and the time scale.</summary>
public class PlayerTests : TestBase
{
    /// <summary>
    /// Set while the Level scene is built, so tests can read the HUD's labels and icons afterwards.
    /// </summary>
    HudManager hud;

    static T With<T>(T c, params (string field, object value)[] fields)
    {
        // A Func value is called at set time, so an object can be created inside the scene build
        // instead of beforehand; the katana test relies on this.
        foreach (var f in fields) Host.Set(c, f.field, f.value is System.Func<object> make ? make() : f.value);
        return c;
    }

    /// <summary>The managers live on a persistent root; the god data is loaded as a god new game does, then the level with the
    /// player and the HUD loads.</summary>
    PlayerComponent World(params (string field, object value)[] fields)
    {
        PlayerComponent p = null;
        Host.Build(() =>
        {
            var m = new GameObject("Managers");
            // DontDestroyOnLoad keeps the managers alive when the Level scene loads in place of
            // the current one.
            Object.DontDestroyOnLoad(m);
            With(m.AddComponent<PersistenceManager>(), ("godStateData", new PersistenceStateData { PlayerXp = 90 }));
            m.AddComponent<StatisticsManager>();
            // The XP table gives thresholds of 100 and 150 at levels 2 and 3, the last entry; with
            // the god data's 90 XP the player starts below level 2.
            With(m.AddComponent<ProgressionManager>(), ("xpToReachLevel", new[] { 0f, 0f, 100f, 150f }));
            m.AddComponent<AnalyticsManager>();
            m.AddComponent<AIManager>();
            m.AddComponent<GameManager>();
            m.AddComponent<TimeScaleManager>();
            m.AddComponent<InputManager>();
            // Defines a katana item with a weapon range of 1, for the armed-player test.
            With(m.AddComponent<ItemsManager>(), ("itemDefinitions", new[] { new { id = "katana", weaponData = new { range = 1f } } }));
        });
        Host.RegisterScene("Level", () =>
        {
            hud = With(new GameObject("Hud").AddComponent<HudManager>(), ("combatHud", new GameObject("CombatHud")), ("blockIcon", new GameObject("BlockIcon")),
                ("weaponLabel", new GameObject("Weapon").AddComponent<UILabel>()), ("xpGainedLabel", new GameObject("Xp").AddComponent<UILabel>()));
            var g = new GameObject("Player") { tag = "Player" };
            g.AddComponent<NavMeshAgent>();
            g.AddComponent<Animator>();
            g.AddComponent<BoxCollider>();
            g.AddComponent<PlayerController>();
            p = With(g.AddComponent<PlayerComponent>(), fields);
        });
        // God data is selected before loading, and loading happens before the scene loads, so the
        // player is created with 90 XP.
        PersistenceManager.Instance.UseGodStateData = true;
        PersistenceManager.Instance.LoadStateData();
        SceneManager.LoadScene("Level");
        // Two frames let the player and HUD in the new scene finish starting up.
        Host.Frames(2);
        return p;
    }

    static EnemyComponent Enemy(float x, float z = 0, bool boss = false)
    {
        EnemyComponent e = null;
        Host.Build(() =>
        {
            var g = new GameObject("Enemy") { tag = "Enemy" };
            g.transform.position = new Vector3(x, 0, z);
            g.AddComponent<NavMeshAgent>();
            g.AddComponent<BoxCollider>();
            g.AddComponent<AbstractCharacterController>();
            e = With(g.AddComponent<EnemyComponent>(), ("isBoss", boss));
        });
        return e;
    }

    [Fact]
    public void FallenEnemyDiesAndCountsAsAKillFallenPlayerDiesWithoutOne()
    {
        var p = World();
        var e = Enemy(3);
        var fall = Make<GreatFallVerifyerComponent>();
        // A fall kills an enemy outright, stops its agent and counts one kill.
        fall.SendMessage("OnTriggerEnter", e.GetComponent<Collider>());
        Assert.Equal(0f, e.GetHealth());
        Assert.True(e.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(1, StatisticsManager.Instance.NewStatisticTry.Kills);
        fall.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        // An object tagged Enemy without an enemy component adds no kill.
        fall.SendMessage("OnTriggerEnter", new GameObject("Rock") { tag = "Enemy" }.AddComponent<BoxCollider>());
        Assert.Equal(0f, p.GetHealth());
        Assert.True(p.GetComponent<NavMeshAgent>().isStopped);
        // The player's own fall kills it without adding a kill, so the count stays at 1.
        Assert.Equal(1, StatisticsManager.Instance.NewStatisticTry.Kills);
    }

    [Fact]
    public void FootbridgeLeavesTheGroundLayerOnlyWhileThePlayerIsOnIt()
    {
        var p = World();
        var e = Enemy(1).GetComponent<Collider>();
        var bridge = new GameObject("Bridge") { layer = LayerMask.NameToLayer("Ground") };
        var fb = Make<FootbridgeComponent>(null, ("footbridgeGameObject", bridge));
        fb.SendMessage("OnTriggerEnter", e);
        // An enemy entering the trigger leaves the bridge on Ground.
        Assert.Equal(LayerMask.NameToLayer("Ground"), bridge.layer);
        fb.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        fb.SendMessage("OnTriggerExit", e);
        // Only the player changes the layer: the enemy leaving does not undo the change made when
        // the player entered.
        Assert.Equal(LayerMask.NameToLayer("Ignore Raycast"), bridge.layer);
        fb.SendMessage("OnTriggerExit", p.GetComponent<Collider>());
        Assert.Equal(LayerMask.NameToLayer("Ground"), bridge.layer);
    }

    [Fact]
    public void LockTargetOutOfRangeSwitchesToACloserAggressorOrIsLostAfterMovingAwayTooLong()
    {
        var p = World();
        var far = Enemy(5);
        var near = Enemy(0, 6);
        p.SetLockTarget(far);
        far.transform.position = new Vector3(15, 0, 0);
        Host.Frame();
        // Once moved to 15, the locked target is out of range, yet it is kept while no other enemy
        // is attacking.
        Assert.Same(far, p.LockTarget);
        near.SetLockTarget(p);
        Host.Frame();
        // When an enemy 6 away locks onto the player, the player's lock switches to that enemy.
        Assert.Same(near, p.LockTarget);
        near.transform.position = new Vector3(0, 0, 15);
        var agent = p.GetComponent<NavMeshAgent>();
        agent.SetDestination(new Vector3(0, 0, -100));
        Host.Wait(1f);
        PlayerController.Instance.StopMovement();
        Host.Wait(1f);
        agent.SetDestination(new Vector3(0, 0, -100));
        Host.Wait(1f);
        // After moving away, stopping and moving away again, the target is still held; it is
        // dropped 0.3 seconds later.
        Assert.Same(near, p.LockTarget);
        Host.Wait(0.3f);
        Assert.Null(p.LockTarget);
    }

    [Fact]
    public void PlayerKnowsWhoTargetsItAndWhenSeveralDo()
    {
        var p = World();
        EnemyComponent a = Enemy(4), boss = Enemy(0, -4, true), c = Enemy(-4);
        var multiple = new List<bool>();
        int targeted = 0;
        p.OnBeingTargetedByMultipleEnemies += multiple.Add;
        p.OnPlayerGotTargeted += () => targeted++;
        a.SetLockTarget(p);
        Assert.True(p.IsBeingTargeted());
        Assert.False(p.IsBeingTargetedByABoss());
        boss.SetLockTarget(p);
        c.SetLockTarget(p);
        // The multiple-targeting event fires once with true as the third enemy locks on, and not
        // again while the count rises.
        Assert.Equal(new[] { true }, multiple);
        Assert.True(p.IsBeingTargetedByABoss());
        // The middle point averages the three enemies: ((4 + 0 - 4) / 3, 0, (0 - 4 + 0) / 3) = (0,
        // 0, -4/3).
        Near(new Vector3(0, 0, -4 / 3f), p.GetMiddlePointOfAllEnemiesTargetingMe());
        c.SetLockTarget(null);
        boss.SetLockTarget(null);
        Assert.Equal(new[] { true, false }, multiple);
        // OnPlayerGotTargeted is raised on every change, releases included: three locks plus two
        // releases give 5.
        Assert.Equal(5, targeted);
        Assert.Equal(new[] { a }, p.EnemiesTargetingMe);
        Assert.False(p.IsBeingTargetedByABoss());
    }

    [Fact]
    public void MoneyAndXpChangesRaiseTheirEventsAndLevelThePlayerUp()
    {
        var p = World();
        var mon = new List<int>();
        var levels = new List<int>();
        (float, float) xp = default;
        p.OnPlayerMonChange += mon.Add;
        p.OnPlayerLevelUp += levels.Add;
        p.OnPlayerXpChange += (amount, final) => xp = (amount, final);
        p.AddMon(30);
        p.SubtractMon(10);
        Assert.Equal(20, p.GetMon());
        // The money event carries each change, not the new total: +30, then -10.
        Assert.Equal(new[] { 30, -10 }, mon);
        Assert.Equal(30, AnalyticsManager.Instance.PlayerMoneyLifetimeEarned);
        Assert.Equal(10, AnalyticsManager.Instance.PlayerMoneyLifetimeSpent);
        p.XpGainMultiplier = 2;
        p.GainXp(10);
        // The XP event carries the base amount and the amount after the multiplier: 10 × 2 = 20.
        // The total becomes 90 + 20 = 110, which passes the 100 threshold, so the player reaches
        // level 2.
        Assert.Equal((10f, 20f), xp);
        Assert.Equal(110f, p.GetXp());
        Assert.Equal(new[] { 2 }, levels);
        Assert.Equal("+20 XP", ((UILabel)Host.Get(hud, "xpGainedLabel")).text);
    }

    [Fact]
    public void XpLevelsUpOncePerGainUpToTheTableEndAndLoadsOnlyOnce()
    {
        var p = World();
        Assert.Equal(90f, p.GetXp());
        // 90 + 100 = 190 is past both 100 and 150, yet one gain raises the level by one only; the
        // next gain, even of 0, reaches level 3.
        p.GainXp(100);
        Assert.Equal(2, p.level);
        p.GainXp(0);
        Assert.Equal(3, p.level);
        p.GainXp(1000);
        // Level 3 is the last table entry, so more XP raises the level no further.
        Assert.Equal(3, p.level);
        PersistenceManager.Instance.LoadStateData();
        // Loading again does not reset XP to the god value: 90 + 100 + 0 + 1000 = 1190 stays.
        Assert.Equal(1190f, p.GetXp());
    }

    [Fact]
    public void DefencelessPlayerLocksOnTheAttackerAndShowsTheCombatHud()
    {
        var p = World(("canAvoidDefenselessMelee", true));
        var e = Enemy(2);
        p.DealDamage(10, e.gameObject, false);
        // An unarmed player that can avoid defenceless melee locks onto the enemy that hit it,
        // records that enemy's object as the last attacker and shows the combat HUD.
        Assert.Same(e, p.LockTarget);
        Assert.Same(e.gameObject, p.LastAttackerThatCausedDamage);
        Assert.True(((GameObject)Host.Get(hud, "combatHud")).activeSelf);
        p.NotifyAttack(e, true);
        // Without a weapon the player does not parry.
        Assert.False(p.GetComponent<Animator>().GetBool("Parry"));
    }

    [Fact]
    public void ArmedPlayerKeepsItsTargetParriesOnlyItAndHidesTheBlockIconWhenTheAttackEnds()
    {
        // The katana is created through a Func so With builds it inside the Level scene build.
        System.Func<object> katana = () => With(new GameObject("Katana").AddComponent<WeaponBase>(), ("itemId", "katana"));
        var p = World(("canAvoidDefenselessMelee", true), ("primaryWeapon", katana));
        EnemyComponent e = Enemy(2), other = Enemy(-2);
        p.SetLockTarget(e);
        Assert.Equal("katana", ((UILabel)Host.Get(hud, "weaponLabel")).text);
        p.DealDamage(10, other.gameObject, false);
        p.NotifyAttack(other, true);
        // Being hit or attacked by another enemy does not move an armed player's lock.
        Assert.Same(e, p.LockTarget);
        Assert.False(p.GetComponent<Animator>().GetBool("Parry"));
        p.NotifyAttack(e, true);
        // Only an attack from the locked target sets the Parry flag.
        Assert.True(p.GetComponent<Animator>().GetBool("Parry"));
        hud.CanShowBlockIcon = true;
        // An attack that ends (false) hides the block icon and clears CanShowBlockIcon.
        p.NotifyAttack(e, false);
        Assert.False(((GameObject)Host.Get(hud, "blockIcon")).activeSelf);
        Assert.False(hud.CanShowBlockIcon);
    }

    [Fact]
    public void PlayerDeathReleasesTheEnemiesAndPlaysSlowMotion()
    {
        var p = World();
        EnemyComponent a = Enemy(2), b = Enemy(-2);
        a.SetLockTarget(p);
        b.SetLockTarget(p);
        p.SetLockTarget(a);
        p.DealDamage(1000, null, true);
        Assert.Null(a.LockTarget);
        Assert.Null(b.LockTarget);
        // Death releases every enemy's lock on the player, empties the player's list of enemies
        // targeting it and hides both the combat HUD and the block icon.
        Assert.Empty(p.EnemiesTargetingMe);
        Assert.False(((GameObject)Host.Get(hud, "combatHud")).activeSelf);
        Assert.False(((GameObject)Host.Get(hud, "blockIcon")).activeSelf);
        Host.Wait(0.5f);
        // Half a second after death the time scale is 0.4; after another 1.25 seconds it is back
        // to 1.
        Assert.Equal(0.4f, Time.timeScale, 3);
        Host.Wait(1.25f);
        Assert.Equal(1f, Time.timeScale, 3);
    }

    [Fact]
    public void SlowMotionKillNeedsHealthLostInTheCombatAndNoneInTheLastTenSeconds()
    {
        var p = World();
        p.DealDamage(20, null, true);
        p.SetLockTarget(Enemy(2));
        p.DealDamage(25, null, true);
        // Damage taken before locking onto an enemy is not counted: 25 lost in combat is not
        // enough, while 25 + 5 = 30 is.
        Assert.False(p.HasLostConsiderableHealthForSlowMotionKill());
        p.DealDamage(5, null, true);
        Assert.True(p.HasLostConsiderableHealthForSlowMotionKill());
        Assert.False(p.HasPlayedSlowMotionKillRecently());
        p.OnSlowMotionKillPlay();
        Host.Wait(9.8f, 0.2f);
        // A slow-motion kill still counts as recent 9.8 seconds after it plays and no longer does
        // 10.2 seconds after.
        Assert.True(p.HasPlayedSlowMotionKillRecently());
        Host.Wait(0.4f, 0.2f);
        Assert.False(p.HasPlayedSlowMotionKillRecently());
    }

    [Fact]
    public void HitsThatLengthenTheBestStrikeRunGiveXp()
    {
        var p = World();
        p.RegisterAttackHit();
        p.RegisterAttackHit();
        p.DealDamage(1, null, true);
        p.RegisterAttackHit();
        p.RegisterAttackHit();
        var t = StatisticsManager.Instance.NewStatisticTry;
        // Each hit that lengthens the best run gives 10 XP, so the first two hits give 20. Damage
        // ends the run, and the next two hits only equal the best run of 2, giving nothing. Player
        // XP is 90 + 20 = 110.
        Assert.Equal(2, t.StrikeCounterStatistic.Count);
        Assert.Equal(20, t.Xp);
        Assert.Equal(110f, p.GetXp());
    }

    [Fact]
    public void SlowMotionRampsDownAndBackAfterItsRealDurationWhileDebugScaleStays()
    {
        World();
        var t = TimeScaleManager.Instance;
        t.StartAlternateTimeScale(1f, 0.25f);
        Host.Frame(0.1f);
        // 0.1 seconds into the ramp the scale has come down from 1 to 0.8.
        Assert.Equal(0.8f, Time.timeScale, 3);
        Host.Wait(0.3f);
        Assert.Equal(0.25f, Time.timeScale, 3);
        // Fixed time steps shrink along with the scale: 0.005 is 0.25 times 0.02.
        Assert.Equal(0.005f, Time.fixedDeltaTime, 4);
        Host.Wait(1.2f);
        Assert.Equal(1f, Time.timeScale, 3);
        // After the ramp down, the hold and the ramp back, the scale is 1 and the manager reports
        // normal speed.
        Assert.True(t.IsCurrentlyOnNormalSpeedType());
        t.DebugTimeScale(3f);
        Host.Wait(2f);
        // A debug scale is not ramped back: 3 still holds two seconds later.
        Assert.Equal(3f, Time.timeScale);
    }

    [Fact]
    public void PausesAreCountedForceUnpauseDropsThemAndTouchMovementFollows()
    {
        World();
        var t = TimeScaleManager.Instance;
        t.StartAlternateTimeScale(5f, 0.5f, true);
        t.Pause(true);
        t.Pause(true);
        t.StartAlternateTimeScale(1f);
        t.Pause(false);
        Host.Frames(5);
        // Two pauses need two unpauses: after only one, time stays stopped and touch movement
        // stays off, even with a second alternate scale requested in between.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(InputManager.Instance.TouchForMovementOn);
        t.Pause(false);
        // The second unpause restores the first alternate scale of 0.5, not the 1 requested while
        // paused.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(InputManager.Instance.TouchForMovementOn);
        t.Pause(false);
        t.Pause(true);
        t.Pause(true);
        t.ForceUnpause();
        // ForceUnpause drops both pending pauses at once and restores the 0.5 scale and touch
        // movement.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(InputManager.Instance.TouchForMovementOn);
        t.Pause(true);
        t.Pause(false);
        Assert.Equal(0.5f, Time.timeScale);
    }
}
