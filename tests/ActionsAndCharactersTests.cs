/*
 * Builds characters, item definitions, action composers and the notification UI through helper
 * factories, then drives game actions and components and checks their effects. Each helper does
 * its setup inside Host.Build and fills private fields by name with Host.Set, whose return value
 * is the object it was given. Tests that touch backpacks call Items() first so that item ids
 * resolve. Tests then step Host.Frame or Host.Wait before asserting. Composer tests hook
 * OnActivate on each action to record how often, and in what order, the actions ran.
 */
using System.Collections.Generic;
using System.Linq;
using SmartObjects;
using Ui;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Game actions and characters: composers, route guiding, items, rings and tap areas.</summary>
public class ActionsAndCharactersTests : TestBase
{
    /// <summary>
    /// Gives the character a NavMeshAgent, an AbstractCharacterController and a BoxCollider before
    /// adding T, and sets its backpackSlots field. The collider lets it be passed to
    /// OnTriggerEnter. The slot count defaults to 10; the overflow test passes 2.
    /// </summary>
    static T Character<T>(Vector3 at, string tag = "Untagged", int slots = 10) where T : CharacterComponent
    {
        // Assigned inside the Host.Build lambda and read only after that call returns.
        T c = null;
        Host.Build(() =>
        {
            var go = new GameObject(tag) { tag = tag };
            go.transform.position = at;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<AbstractCharacterController>();
            go.AddComponent<BoxCollider>();
            c = Host.Set(go.AddComponent<T>(), "backpackSlots", slots);
        });
        return c;
    }

    /// <summary>
    /// Registers five items: stackable arrow with quantity 5, sword with reach 2, bow with reach
    /// 10, and plain key and map. Giving arrow twice is expected to stack to 10, and the reaches
    /// feed the range ring test.
    /// </summary>
    static void Items() => Make<ItemsManager>(null, ("itemDefinitions", new object[]
    {
        new { id = "arrow", stackable = true, quantity = 5 }, new { id = "sword", weaponData = new { range = 2f } }, new { id = "bow", weaponData = new { range = 10f } },
        new { id = "key" }, new { id = "map" },
    }));

    /// <summary>
    /// Takes the GameAction from each argument, in argument order, so the composer's gameActions
    /// order is the order the tests expect to run.
    /// </summary>
    static GameActionsComposer Composer(params Component[] actions) =>
        Make<GameActionsComposer>(null, ("gameActions", actions.Select(a => a.GetComponent<GameAction>()).ToArray()));

    /// <summary>
    /// The trigger string picks the event that hands over the items: "OnCollision",
    /// "SmartObjectFreeInteraction" or "SmartObjectEndInteraction" here. quest marks them as quest
    /// items.
    /// </summary>
    static GiveItem Giver(string trigger, bool quest, params string[] items)
    {
        GiveItem g = null;
        Host.Build(() =>
        {
            var go = new GameObject("Giver");
            go.AddComponent<SmartObject>();
            go.AddComponent<BoxCollider>();
            g = go.AddComponent<GiveItem>();
            Host.Set(g, "items", items);
            Host.Set(g, "giveTrigger", trigger);
            Host.Set(g, "isQuest", quest);
        });
        return g;
    }

    /// <summary>
    /// A notification needs a UINotifyWindow with a UIPanel and its five containers, a push
    /// notification holding a label, a UIManager that lists the window under UINotifyWindow, and a
    /// NotifyManager. The label is returned so tests can read the pushed text.
    /// </summary>
    static UILabel Notifier()
    {
        UILabel label = null;
        Host.Build(() =>
        {
            var window = new GameObject("NotifyWindow").AddComponent<UINotifyWindow>();
            window.gameObject.AddComponent<UIPanel>();
            var push = new GameObject("Push").AddComponent<UISimplePushNotification>();
            // Host.Set returns push, so GetComponent fetches the UILabel just added to push's own
            // object.
            label = Host.Set(push, "label", push.gameObject.AddComponent<UILabel>()).GetComponent<UILabel>();
            foreach (var f in new[] { "forfeitContainer", "centerContainer", "customContainer", "topContainer", "rateContainer" })
                Host.Set(window, f, new GameObject(f));
            Host.Set(window, "simplePushNotification", push);
            var ui = new GameObject("UI").AddComponent<UIManager>();
            Host.Set(ui, "windows", new[] { new { id = UIEnumIdentifier.UINotifyWindow, window = (UIBaseWindow)window } });
            new GameObject("Notify").AddComponent<NotifyManager>();
        });
        return label;
    }

    [Fact]
    public void ComposerRunsItsActionsInOrderAndTouchMovementStaysOffUntilNoCinematicRuns()
    {
        var input = Make<InputManager>();
        var on = new GameObject("On");
        // "On" starts inactive, "Off" active, enable disabled and disable enabled, so each assert
        // shows that a state was flipped. The null slot in objectsToActivate must not stop the
        // later actions from running.
        on.SetActive(false);
        var off = new GameObject("Off");
        var enable = new GameObject("E").AddComponent<ThrowGameObjectComponent>();
        enable.enabled = false;
        var disable = new GameObject("D").AddComponent<ThrowGameObjectComponent>();
        var objects = Make<ActivateDesactivateObjectsGameAction>(null, ("objectsToActivate", new[] { on, null }), ("objectsToDeactivate", new[] { off }));
        var behaviours = Make<EnableDisableCollidersGameAction>(null, ("monoBehavioursToEnable", new[] { enable }), ("monoBehavioursToDisable", new[] { disable }));
        var pending = Make<GameAction>("Pending");
        // The inner composer holds only pending, which stays unfinished until Done is called, so
        // the outer run keeps a composer busy.
        var inner = Composer(pending);
        var starter = Make<ActivateGameAction>(null, ("composerToActivate", inner));
        var log = new List<string>();
        foreach (Component a in new Component[] { objects, behaviours, starter, pending })
            a.GetComponent<GameAction>().OnActivate += g => log.Add(a.GetType().Name);
        var outer = Composer(objects, behaviours, starter);
        Host.Frame();
        outer.Activate(true);
        Assert.Equal(new[] { "ActivateDesactivateObjectsGameAction", "EnableDisableCollidersGameAction", "ActivateGameAction", "GameAction" }, log);
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);
        Assert.True(enable.enabled);
        Assert.False(disable.enabled);
        // After Activate(true), touch movement is expected to stay off while pending is unfinished
        // and to come back once Done ends the inner composer.
        Assert.False(input.TouchForMovementOn);
        pending.Done();
        Assert.True(input.TouchForMovementOn);
    }

    [Fact]
    public void RouteGuideWalksTheRouteWaitingForTheGuidedCharacterAndTheNextActionRunsOnceAfterIt()
    {
        var guide = Character<CharacterComponent>(Vector3.zero);
        var guided = Character<CharacterComponent>(new Vector3(0, 0, -10));
        // The route runs from p1 at (0,0,5), with a 0.5 s wait, to p2 at (5,0,5).
        var p1 = Make<PatrolPoint>(null, ("waitTime", 0.5f));
        p1.transform.position = new Vector3(0, 0, 5);
        var p2 = Make<PatrolPoint>();
        p2.transform.position = new Vector3(5, 0, 5);
        var route = Make<PatrolRoute>(null, ("points", new[] { p1, p2 }));
        var action = Make<ActivateRouteGuideGameAction>(null, ("characterComponent", guide), ("characterWillBeGuided", guided),
            ("routeToGuide", route), ("maxDistanceToGuide", 3f));
        var next = Make<ActivateDesactivateObjectsGameAction>();
        int runs = 0;
        // Adds 1 if the guide is already guiding when next runs, otherwise 100, so a total of
        // exactly 1 proves next ran once and only after guiding began.
        next.GetComponent<GameAction>().OnActivate += g => runs += guide.IsGuiding ? 1 : 100;
        var composer = Composer(action, next);
        Host.Frame();
        composer.Activate(false);
        Assert.Equal(1, runs);
        // The guided character starts 10 units back, beyond the 3-unit limit, so after a second
        // the guide must still be at its start.
        Host.Wait(1f);
        Near(Vector3.zero, guide.transform.position);
        // Parenting at local zero keeps the guided character at distance 0 from the guide for the
        // rest of the walk.
        guided.transform.SetParent(guide.transform, false);
        guided.transform.localPosition = Vector3.zero;
        Host.Wait(1.2f);
        Assert.True(guide.IsGuiding);
        Host.Wait(3f);
        Near(p2.transform.position, guide.transform.position);
        // Guiding ends at the last point, and runs still being 1 shows that finishing the route
        // does not fire next again.
        Assert.False(guide.IsGuiding);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void GiveItemGameActionGivesItsItemsStackingThemAndQuestItemsOnlyOnce()
    {
        Items();
        var npc = Character<CharacterComponent>(Vector3.zero);
        var give = Make<GiveItemGameAction>(null, ("items", new[] { "arrow", "sword" }), ("characterController", npc));
        var quest = Make<GiveItemGameAction>(null, ("items", new[] { "key" }), ("isQuest", true), ("characterController", npc));
        var composer = Composer(give, quest);
        Host.Frame();
        // Running the composer twice hands over each item twice: the two arrows merge, 5 + 5 = 10,
        // the sword is not stackable and gets two entries, and the quest key is kept only once.
        composer.Activate(false);
        composer.Activate(false);
        Assert.Equal(new[] { "arrow", "sword", "sword" }, npc.Backpack.Items.Select(i => i.ItemData.Id));
        Assert.Equal(10, npc.Backpack.Items[0].ItemData.Quantity);
        Assert.Equal("key", npc.Backpack.QuestItems.Single().ItemData.Id);
        // The giving action is expected to disable itself after running.
        Assert.False(give.enabled);
    }

    [Fact]
    public void HealthCircleFollowsHealthWithTheBackgroundTrailingDown()
    {
        var character = Character<CharacterComponent>(Vector3.zero);
        var r = new GameObject("Ring").AddComponent<MeshRenderer>();
        // Four separate materials so each slot can be read. Only the background and ki indices are
        // set, and health is read from slot 0.
        r.sharedMaterials = Enumerable.Range(0, 4).Select(i => new Material(Shader.Find("Standard"))).ToArray();
        var circle = Make<HealthCircleComponent>(null, ("observed", character.gameObject), ("meshRenderer", r),
            ("healthBgMaterialIndex", 1), ("kiMaterialIndex", 2), ("kiBgMaterialIndex", 3));
        Host.Frame();
        character.DealDamage(50f, null, true);
        Host.Frame();
        Material health = r.materials[0], ki = r.materials[2];
        // Health drops to 0.5 at once. The trailing background, _Cutoff2, sits between 0.6 and
        // 0.95 one frame later and reaches 0.5 after a second. Ki is untouched, so it stays at 1.
        Assert.Equal(0.5f, health.GetFloat("_Cutoff"));
        Assert.InRange(health.GetFloat("_Cutoff2"), 0.6f, 0.95f);
        Host.Wait(1f);
        Assert.Equal(0.5f, health.GetFloat("_Cutoff2"));
        Assert.Equal(1f, ki.GetFloat("_Cutoff"));
        Assert.Equal(1f, ki.GetFloat("_Cutoff2"));
        Near(Quaternion.Euler(0, 45, 0), circle.transform.rotation);
    }

    [Fact]
    public void RangeRingTakesTheWeaponReachAndTurnsRedWithTheLockTargetInRange()
    {
        Items();
        var enemy = Character<EnemyComponent>(new Vector3(3, 0, 0));
        var indicator = new GameObject("Indicator");
        indicator.SetActive(false);
        Host.Set(enemy, "lockTargetIndicator", indicator);
        CharacterComponent c = null;
        MeshRenderer ring = null;
        Host.Build(() =>
        {
            var go = new GameObject("Hero");
            go.AddComponent<AbstractCharacterController>();
            c = go.AddComponent<CharacterComponent>();
            // itemId ties each weapon to an item definition whose weaponData range sets the ring
            // size: 2 for the sword, 10 for the bow.
            Host.Set(c, "primaryWeapon", Host.Set(new GameObject("Sword").AddComponent<WeaponBase>(), "itemId", "sword"));
            Host.Set(c, "terciaryWeapon", Host.Set(new GameObject("Bow").AddComponent<WeaponBase>(), "itemId", "bow"));
            ring = new GameObject("Ring").AddComponent<MeshRenderer>();
            ring.transform.SetParent(go.transform);
            ring.sharedMaterial = new Material(Shader.Find("Standard"));
            ring.gameObject.AddComponent<RangeSizeComponent>();
        });
        c.SetLockTarget(enemy);
        Host.Wait(5f);
        // With the sword and the enemy 3 units away, the ring is expected at scale 3.5, red, with
        // the enemy's lock indicator shown. Moving the enemy to 5 turns it white and hides the
        // indicator.
        Assert.Equal(3.5f, ring.transform.localScale.x, 2);
        Assert.Equal(Color.red, ring.material.GetColor("_Color"));
        Assert.True(indicator.activeSelf);
        enemy.transform.position = new Vector3(5, 0, 0);
        Host.Frame();
        Assert.Equal(Color.white, ring.material.GetColor("_Color"));
        Assert.False(indicator.activeSelf);
        c.CharacterController.PrepareLongRangeWeapon();
        Host.Wait(5f);
        // After switching to the bow the ring grows to 12 and the enemy at 5 counts as in range
        // again. Clearing the long-range weapon hides the ring.
        Assert.Equal(12f, ring.transform.localScale.x, 2);
        Assert.True(indicator.activeSelf);
        c.CharacterController.ClearLongRangeWeapon();
        Assert.False(ring.enabled);
    }

    [Fact]
    public void CharacterDiesOnceAndItsTapAreaWokenFirstIsOffUntilResurrection()
    {
        EnemyComponent enemy = null;
        BoxCollider tap = null;
        Host.Build(() =>
        {
            var character = new GameObject("Enemy") { tag = "Enemy" };
            var go = new GameObject("Tap") { tag = "Enemy" };
            go.transform.SetParent(character.transform);
            tap = go.AddComponent<BoxCollider>();
            // The tap area is a tagged child with its own collider and TapReceiver, built before
            // EnemyComponent is added.
            go.AddComponent<TapReceiver>();
            character.AddComponent<NavMeshAgent>();
            character.AddComponent<AbstractCharacterController>();
            enemy = character.AddComponent<EnemyComponent>();
        });
        int deaths = 0;
        enemy.OnDeathAction += () => deaths++;
        // One 60-point hit leaves the enemy alive with its tap area on. The third hit lands on a
        // dead enemy and must not raise OnDeathAction again.
        enemy.DealDamage(60f, null, true);
        Assert.True(tap.enabled);
        enemy.DealDamage(60f, null, true);
        enemy.DealDamage(60f, null, true);
        Assert.Equal(1, deaths);
        Assert.False(tap.enabled);
        // Resurrection must turn the tap area back on and refill health to TotalHealth.
        enemy.CharacterController.Ressurect();
        Assert.True(tap.enabled);
        Assert.Equal(enemy.TotalHealth, enemy.GetHealth());
    }

    [Fact]
    public void GiveItemToThePlayerWalkingInPacksWhatFitsAndThrowsTheRest()
    {
        Items();
        var label = Notifier();
        var player = Character<CharacterComponent>(Vector3.zero, "Player", 2);
        // With four items and two slots, the two arrows stack into one slot, the sword takes the
        // second, and the bow has to be thrown out.
        var giver = Giver("OnCollision", false, "arrow", "sword", "arrow", "bow");
        Host.Frame();
        // An untagged character walks in first and must not trigger the gift, so the player's
        // backpack is still empty.
        giver.SendMessage("OnTriggerEnter", Character<CharacterComponent>(Vector3.zero).GetComponent<Collider>());
        Assert.Empty(player.Backpack.Items);
        giver.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // The giver's collider is turned off after giving, so it cannot give a second time.
        Assert.False(giver.GetComponent<Collider>().enabled);
        Assert.Equal(new[] { "arrow", "sword" }, player.Backpack.Items.Select(i => i.ItemData.Id));
        Assert.Equal(10, player.Backpack.Items[0].ItemData.Quantity);
        var drop = Object.FindObjectOfType<DumbCollectableItemComponent>();
        Assert.Equal("bow", drop.Item.ItemData.Id);
        Assert.Equal("Items received", label.text);
        // After 7 seconds the thrown bow is expected to rest at height 1 about one unit along z,
        // and the notice text is unchanged.
        Host.Wait(7f);
        Assert.Equal(1f, drop.transform.position.y);
        Assert.InRange(drop.transform.position.z, 0.9f, 1.1f);
        Assert.Equal("Items received", label.text);
    }

    [Fact]
    public void GiveItemOnSmartObjectInteractionGivesQuestItemsOnce()
    {
        Items();
        var npc = Character<CharacterComponent>(Vector3.zero);
        var onFree = Giver("SmartObjectFreeInteraction", true, "key").GetComponent<SmartObject>();
        var onEnd = Giver("SmartObjectEndInteraction", true, "key", "map").GetComponent<SmartObject>();
        Host.Frame();
        onFree.Interact(npc.gameObject);
        // The second interaction must not add another key.
        onFree.Interact(npc.gameObject);
        onEnd.Interact(npc.gameObject);
        // The end-interaction giver hands over nothing until EndInteraction.
        Assert.Single(npc.Backpack.QuestItems);
        onEnd.EndInteraction();
        // onEnd's own key is not added again, so only map is new and the quest list is key then
        // map.
        Assert.Equal(new[] { "key", "map" }, npc.Backpack.QuestItems.Select(i => i.ItemData.Id));
    }
}
