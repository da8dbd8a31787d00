/*
 * Builds UI windows without scene assets and drives them through their managers. Win creates an
 * object holding the window and a UIPanel, and Fill sets each private SerializeField GameObject or
 * Component field declared on that type: GameObjects start inactive, components are filled the
 * same way in turn, and array fields get three elements. Ui registers windows with a UIManager,
 * using the UIEnumIdentifier value parsed from each window's type name. Shown lists the names of
 * active GameObject fields, and many asserts compare its output against a fixed string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using MPS = MapPointDomain.MapPointState;
using S = GameState.STATE;
using R = TimedRewardManager.TimedRewardState;
using L = WorldMapManager.DialogLineStruct;

/// <summary>Screens and flow, windows built as a scene holds them and reached through their managers.</summary>
public class ScreensTests : TestBase
{
    /// <summary>
    /// DeclaredOnly skips fields of base classes, so Fill and Shown see only the fields of the
    /// exact type; public fields are left out too.
    /// </summary>
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    static T Win<T>(params (string f, object v)[] fields) where T : Component
    {
        T c = null;
        Host.Build(() =>
        {
            // Fill runs before the panel is added and before the given fields are set, so values
            // passed to Win replace the generated ones.
            c = (T)Fill(new GameObject(typeof(T).Name), typeof(T));
            c.gameObject.AddComponent<UIPanel>();
            foreach (var x in fields) Host.Set(c, x.f, x.v);
        });
        return c;
    }

    static Component Fill(GameObject go, Type t)
    {
        Component c = go.AddComponent(t);
        foreach (FieldInfo f in t.GetFields(Own).Where(f => f.IsDefined(typeof(SerializeField))))
        {
            // An array field is filled with its element type, so a GameObject[] gets three
            // inactive GameObjects.
            Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // GameObjects start inactive, so Shown returns an empty string until the window's code
            // turns something on. A Component field gets a new GameObject named after the field
            // and is filled in turn, so nested widgets get their own fields.
            Func<object> make = e == typeof(GameObject) ? () => { var g = new GameObject(f.Name); g.SetActive(false); return g; }
                : typeof(Component).IsAssignableFrom(e) ? () => Fill(new GameObject(f.Name), e) : (Func<object>)null;
            // Fields of any other type keep their defaults.
            if (make != null) Host.Set(c, f.Name, f.FieldType.IsArray ? Enumerable.Range(0, 3).Select(_ => make()).ToArray() : make());
        }
        return c;
    }

    static object F(object o, string f) => Host.Get(o, f);
    /// <summary>
    /// Accepts a field that holds either a GameObject or a Component; for a Component its
    /// GameObject's activeSelf is read.
    /// </summary>
    static bool On(object o, string f) => (F(o, f) as GameObject ?? ((Component)F(o, f)).gameObject).activeSelf;
    static string Tx(object o, string f) => ((UILabel)F(o, f)).text;
    /// <summary>
    /// Names are joined with single spaces in the order GetFields returns them; only GameObject
    /// fields are included, not Component fields.
    /// </summary>
    static string Shown(Component c) => string.Join(" ", c.GetType().GetFields(Own).Where(f => f.FieldType == typeof(GameObject) && ((GameObject)f.GetValue(c)).activeSelf).Select(f => f.Name));
    /// <summary>
    /// The window's type name must match a UIEnumIdentifier member; otherwise Enum.Parse throws.
    /// </summary>
    static UIEnumIdentifier Id(object w) => Enum.Parse<UIEnumIdentifier>(w.GetType().Name);
    static void Ui(params UIBaseWindow[] ws) => Make<UIManager>(null, ("windows", ws.Select(w => new { id = Id(w), window = w }).ToArray()));

    /// <summary>
    /// The arrow definition is stackable, with price 3 and quantity 4; the sword has price 40.
    /// </summary>
    static ItemsManager Items() => Make<ItemsManager>(null, ("itemDefinitions", new object[] { new { id = "arrow", stackable = true, price = 3, quantity = 4 }, new { id = "sword", price = 40 } }));

    static UINotifyWindow Notify()
    {
        var w = Win<UINotifyWindow>();
        Ui(w);
        Make<NotifyManager>();
        // One frame lets the NotifyManager start up and find its window through the UIManager.
        Host.Frame();
        return w;
    }

    static (MapPointDomain a, MapPointDomain b, MapPointDomain c) Map()
    {
        Make<PersistenceManager>();
        var c = Make<MapPointDomain>(null, ("gameState", "Ako_Dojo"), ("mapPointState", "Locked"), ("title", "Dojo"));
        var b = Make<MapPointDomain>(null, ("gameState", "WorldMap"), ("mapPointState", "Locked"));
        var a = Make<MapPointDomain>(null, ("gameState", "Level_A_AkoCastle"), ("inspectorLinks", new[] { b, c }), ("storylineLink", b), ("makeAvailableMapPoint", c));
        Make<WorldMapManager>(null, ("mapPoints", new[] { a, b, c }));
        return (a, b, c);
    }

    [Fact]
    public void NotifyManagerShowsCentreCustomRateAndTopNotifications()
    {
        var w = Notify();
        var n = NotifyManager.Instance;
        UnityEngine.Object.Destroy(Make<NotifyManager>().gameObject);
        Host.Frame();
        // A second NotifyManager does not replace the first: after it is destroyed, Instance is
        // still the original.
        Assert.Same(n, NotifyManager.Instance);
        int closed = 0;
        n.OnCenterNotificationClose = n.OnCustomNotificationClose = n.OnRateNotificationClose = () => closed++;
        n.ShowCenterNotification("Saved", true, "Note");
        // Passing a title shows the title label.
        Assert.Equal((true, true, "Saved", "Note"), (On(w, "centerContainer"), On(w, "centerTitleLabel"), Tx(w, "centerTextLabel"), Tx(w, "centerTitleLabel")));
        w.OnCenterOkButtonClick();
        var img = new GameObject().AddComponent<UITexture>();
        img.mainTexture = new Texture2D(1, 1);
        n.ShowCustomNotification("Found", false, "", img);
        // An empty title hides the title label.
        Assert.True(On(w, "customContainer") && !On(w, "customTitleLabel"));
        Assert.Same(img.mainTexture, ((UITexture)F(w, "customImage")).mainTexture);
        w.OnCustomOkButtonClick();
        n.ShowRateNotification();
        Assert.True(On(w, "rateContainer"));
        w.OnRateYesButtonClick();
        // Rating yes stores "True" under "Rated" and closes every container. Closing the centre,
        // custom and rate notifications raised three callbacks.
        Assert.Equal(("True", "", 3), (PlayerPrefs.GetString("Rated"), Shown(w), closed));
        n.ShowRateNotification();
        w.OnRateNoButtonClick();
        Assert.Equal(4, closed);
        n.ShowTopNotification("Level up", 1f);
        n.ShowTopNotification("Level up!", 2f);
        Time.timeScale = 0f;
        Host.Wait(1.5f);
        // The second top notification replaces the first's text and duration. At 1.5 seconds, past
        // the first one's 1 second, it is still up, even with timeScale at 0.
        Assert.Equal((true, "Level up!"), (On(w, "topContainer"), Tx(w, "topTextLabel")));
        Host.Wait(0.6f);
        // By 2.1 seconds it has closed, so its timer is not stopped by a time scale of 0.
        Assert.False(On(w, "topContainer"));
    }

    [Fact]
    public void PushNotificationsShowOneAfterAnotherAndStopListeningWhenTheQueueEmpties()
    {
        var w = Notify();
        var p = (UISimplePushNotification)F(w, "simplePushNotification");
        var n = NotifyManager.Instance;
        n.ShowSimplePushNotification("A", UISimplePushNotification.SimpleNotificationStartPosition.Left);
        n.ShowSimplePushNotification("B", UISimplePushNotification.SimpleNotificationStartPosition.Right);
        Host.Wait(1.9f);
        Assert.Equal("A", Tx(p, "label"));
        Host.Wait(0.2f);
        // Pushes queue rather than overlap: A is still up at 1.9 seconds and B has taken its place
        // by 2.1.
        Assert.Equal("B", Tx(p, "label"));
        Host.Wait(2f);
        Assert.False(p.gameObject.activeSelf);
        // Once the queue is empty, the window hides the push and clears its end callback.
        Assert.Null(w.OnSimplePushNotificationEnd);
        n.ShowSimplePushNotification("C", UISimplePushNotification.SimpleNotificationStartPosition.Left);
        Host.Wait(2.1f);
        // A single push also clears the callback when it ends.
        Assert.Null(w.OnSimplePushNotificationEnd);
    }

    [Fact]
    public void BackButtonConfirmsTheLastShownNotificationFirst()
    {
        var w = Notify();
        var n = NotifyManager.Instance;
        int centre = 0;
        n.OnCenterNotificationClose = () => centre++;
        n.ShowCenterNotification("A");
        n.ShowCustomNotification("B", false, "", new GameObject().AddComponent<UITexture>());
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // The first Escape closes the custom notification, the one shown last, and leaves the
        // centre one open.
        Assert.Equal("centerContainer", Shown(w));
        for (int i = 0; i < 2; i++)
        {
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
        }
        // Of the next two presses, one closes the centre notification (one callback) and the other
        // finds nothing to close.
        Assert.Equal(("", 1), (Shown(w), centre));
        Assert.Null(w.OnCenterScrollOKButtonClick);
    }

    [Fact]
    public void ForfeitPopUpPricesStackableItemsByTheirCollectedQuantityAndForwardsOneAnswer()
    {
        // The player's Trader gets a sellTag of 2, which the forfeit prices depend on.
        Host.Build(() => Host.Set(new GameObject("Player").AddComponent<PlayerController>().gameObject.AddComponent<Trader>(), "sellTag", 2f));
        var im = Items();
        var w = Notify();
        var n = NotifyManager.Instance;
        var answers = new List<bool>();
        n.OnForfeitPopUpResponse = answers.Add;
        n.ShowForfeitPopUp(new ForfeitManager.ForfeitDataStruct { items = new List<Item> { im.InstantiateItem("arrow"), im.InstantiateItem("sword") }, itemsDictionary = new Dictionary<string, int> { { "arrow", 10 } } });
        Assert.True(On(w, "forfeitContainer"));
        // The prices match price × collected count ÷ sellTag: arrow 3 × 10 ÷ 2 = 15 and sword 40 ×
        // 1 ÷ 2 = 20. The sword is missing from the dictionary and counts once.
        Assert.Equal("arrow x10 : 15\nsword x1 : 20", Tx(w, "forfeitItemsLabel"));
        w.OnForfeitYesButtonClick();
        n.CloseForfeitPopUp();
        w.OnForfeitNoButtonClick();
        Assert.False(On(w, "forfeitContainer"));
        // Only the first answer is forwarded: after the pop-up is closed, a No click adds nothing.
        Assert.Equal(new[] { true }, answers);
    }

    [Fact]
    public void OfferManagerShowsTheOfferWindow()
    {
        var w = Win<UIOfferWindow>();
        Ui(w);
        Make<OfferManager>();
        Host.Frame();
        // After startup the offer window is inactive until it is asked for.
        Assert.False(w.gameObject.activeSelf);
        OfferManager.Instance.ShowOfferWindow();
        Assert.True(w.gameObject.activeSelf && w.InteractionEnabled && w.Panel.alpha == 1f && On(w, "offerPopup"));
    }

    [Fact]
    public void WorldMapPopUpsOpenAndCloseThroughUIManagerAndRaiseTheirButtons()
    {
        var d = Win<UIWorldMapLevelDetailWindow>();
        var u = Win<UIWorldMapUnlockLevel>();
        var k = Win<UIWorldMapEnoughKeyWindow>();
        var b = Win<UIWorldMapLevelBlockedWindow>();
        var all = new UIBaseWindow[] { d, u, k, b };
        Ui(all);
        Host.Frame();
        // After one frame every pop-up registered with the UIManager is inactive.
        Assert.All(all, x => Assert.False(x.gameObject.activeSelf));
        string log = "";
        d.OnOutsideButtonFastTravelClick = () => log += "f";
        d.OnOutsideButtonCancelClick = () => log += "c";
        u.onUnlockButtonClick = () => log += "u";
        u.onCancelButtonClick = () => log += "x";
        u.onConfirmButtonClick = () => log += "k";
        k.onCancelButtonClick = () => log += "e";
        b.onCloseButtonClick = () => log += "b";
        foreach (var x in all) UIManager.Instance.ShowWindow(Id(x));
        Assert.All(all, x => Assert.True(x.gameObject.activeSelf && x.InteractionEnabled && x.Panel.alpha == 1f));
        d.SetXpAjustment(3, 5, -20);
        // SetXpAjustment shows the adjustment container, with the last argument as a percentage.
        Assert.Equal((true, "-20%"), (On(d, "xpAjustmentContainer"), Tx(d, "xpAjustmentLabel")));
        d.ButtonFastTravelOnClick();
        d.ButtonCancelOnClick();
        u.OnUnlockButtonClick();
        u.OnCancelButtonClick();
        u.OnConfirmInsufficientKeysWindow();
        k.OnCancelButtonClick();
        b.OnCloseButtonClick();
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIWorldMapLevelDetailWindow);
        d.ButtonCancelOnClick();
        // Each button raises its own callback once, giving f, c, u, x, k, e, b in order. The
        // cancel click after CloseWindow adds no second c.
        Assert.Equal("fcuxkeb", log);
        // Closing the detail window hides it together with its XP adjustment container.
        Assert.False(d.gameObject.activeSelf || On(d, "xpAjustmentContainer"));
    }

    [Fact]
    public void WorldMapPointShowsItsStateMarksAndStars()
    {
        var p = Win<UIWorldMapPoint>();
        UIWorldMapPoint clicked = null;
        p.OnClickAction = x => clicked = x;
        p.SetMapPointState(MPS.Locked, true, false, true);
        p.SetNext(true);
        // A locked point shows its lock symbol, the next-point glow and the stars marked true:
        // first and third.
        Assert.Equal("goSpriteGlowNext goSpriteLockedSymbol spriteFristStarReached spriteThirdStarReached", Shown(p));
        p.SetCurrent(true);
        p.SetMapPointState(MPS.Open, false, true, false);
        // Once the state is set to Open, the earlier next-point glow is gone, and the current
        // arrows and the second star show.
        Assert.Equal("goSpriteOpen goSpriteCurrentArrows spriteSecondStarReached", Shown(p));
        p.OnClick();
        Assert.Same(p, clicked);
    }

    [Fact]
    public void WorldMapDialogueShowsEachLineWithItsPortraitOnItsSideThenEnds()
    {
        var d = Win<UIWorldMapDialogueComponent>();
        foreach (var (f, x) in new[] { ("spritePositionLeft", -4), ("spritePositionRight", 4), ("textPositionLeft", -2), ("textPositionRight", 2) })
        {
            ((GameObject)F(d, f)).transform.position = new Vector3(x, 1, 0);
        }
        var text = (UILabel)F(d, "textLabel");
        var face = (UITexture)F(d, "ownerTexture");
        int ended = 0;
        d.OnDialogueEnd = () => ended++;
        d.ConfigureExtendedDialogue(new[] { new L { ownerSpriteName = "monk", ownerName = "Monk", text = "Go" }, new L { ownerSpriteName = "guard", ownerName = "Guard", text = "Halt", side = 1 } });
        // The text and portrait stay disabled until a frame has run.
        Assert.False(text.enabled || face.enabled);
        Host.Frame();
        // Side 0 puts the portrait on the left at -4 and the text on the right at +2. The portrait
        // texture is named after "HUD/Dialogue/" plus the line's sprite name.
        Assert.Equal(("Go", "Monk", "HUD/Dialogue/monk", 2f), (text.text, Tx(d, "nameLabel"), face.mainTexture.name, text.transform.position.x));
        Near(new Vector3(-4, 1, 0), face.transform.position);
        d.OnTap();
        // Side 1 swaps them: portrait at +4, text at -2.
        Assert.Equal(("Halt", "Guard", "HUD/Dialogue/guard", -2f), (text.text, Tx(d, "nameLabel"), face.mainTexture.name, text.transform.position.x));
        Near(new Vector3(4, 1, 0), face.transform.position);
        Assert.False(d.IsDone());
        d.OnTap();
        // Tapping past the last line deactivates the dialogue and raises OnDialogueEnd once.
        Assert.True(d.IsDone() && !d.gameObject.activeSelf);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void VictoryWindowShowsStarsStatisticLinesAndTotalXpThenReplaysOrContinues()
    {
        GameState.state = S.Level_A_AkoCastle;
        var stars = Enumerable.Range(0, 3).Select(i => new GameObject().AddComponent<UISprite>()).ToArray();
        // Each big star tweens its width toward 90, which the second show is expected to reach at
        // once.
        Array.ForEach(stars, s => s.gameObject.AddComponent<TweenWidth>().to = 90);
        var w = Win<UIVictoryWindow>(("bigStars", stars), ("reachedStarLabelColor", Color.yellow));
        Ui(w);
        Make<PersistenceManager>();
        Make<StatisticsManager>(null, ("basisStatistics", new[] { new { gameState = "Level_A_AkoCastle", firstStarDescription = "A", secondStarDescription = "B", thirdStarDescription = "C", killsNeeded = 3, strikeRunNeeded = 4, oneTimeBonusXp = 1000 } }));
        var v = Make<VictoryManager>();
        Host.RegisterScene("Level", () => { });
        SceneManager.LoadScene("Level", LoadSceneMode.Additive);
        Host.Frame();
        var st = StatisticsManager.Instance;
        st.NewStatisticTry.Kills = 5;
        for (int i = 0; i < 2; i++)
        {
            st.TriggerStatistic(StatisticsManager.StatisticTriggerType.StrikeCounter);
        }
        // Kills are set to 5 against the 3 needed, and the strike counter is triggered twice
        // against the 4 needed.
        Host.Wait(3f);
        int continued = 0;
        v.OnContinueButtonClick = () => continued++;
        Action show = () => v.ShowVictoryWindow(VictoryManager.CheckReachedStarState(true, false), VictoryManager.CheckReachedStarState(false, true), VictoryManager.CheckReachedStarState(false, false), true);
        show();
        // With the last argument true, the first show enables replay.
        Assert.True(((UIButton)F(w, "buttonReplay")).isEnabled);
        w.ButtonContinueOnClick();
        // Continue raises the callback once and hides the window.
        Assert.Equal((1, false), (continued, w.gameObject.activeSelf));
        show();
        Assert.True(((UIButton)F(w, "buttonContinue")).isEnabled);
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.gameObject.activeSelf));
        // The first star is already at its full width of 90, with its tween disabled.
        Assert.Equal((90, false), (stars[0].width, stars[0].GetComponent<TweenWidth>().enabled));
        var small = (GameObject[])F(w, "smallStars");
        // Each star label shows its description; the small star and yellow colour are set only for
        // stars that were reached (A and B).
        Assert.Equal("A True True,B True True,C False False", string.Join(",", ((UILabel[])F(w, "starsLabel")).Select((l, i) => $"{l.text} {small[i].activeSelf} {l.color == Color.yellow}")));
        var line = (UIVictoryLine[])F(w, "line");
        // The strike line shows 2 of 4 as "2/4", a bar at 0.5 and 20 partial XP. The total, 1,020,
        // is the 1000 one-time bonus plus those 20.
        Assert.Equal((true, "2/4", 0.5f, "20", "3", "1,020"), (On(line[0], "checkMark"), Tx(line[1], "fraction"), ((UISlider)F(line[1], "progressBar")).value, Tx(line[1], "partialXp"), Tx(line[2], "fraction"), Tx(w, "totalXpLabel")));
    }

    [Fact]
    public void TimedRewardWindowShowsTimersAndTaskThenOpensTheChestIntoCardsToClaim()
    {
        var im = Items();
        Map();
        var t = Make<TimedRewardManager>(null, ("tasks", new[] { new { description = "Win {0} fights in {1}", difficultyDatas = new[] { new { difficulty = "Hard", targetGameState = "Ako_Dojo", totalSteps = 5 } } } }), ("completedTaskSteps", 7));
        var w = Win<UITimedRewardWindow>();
        var anim = (Animation)F(w, "chestAnim");
        anim.AddClip(new AnimationClip(), "Idle");
        anim.AddClip(new AnimationClip(), "Opening");
        Ui(w);
        Host.Frame();
        UIManager.Instance.ShowWindow(UIEnumIdentifier.UITimedRewardWindow);
        // The days part of a TimeSpan is not shown: 1 day 2:03:04 reads "02:03:04".
        w.UpdateRewards(R.WaitTime, new TimeSpan(1, 2, 3, 4), R.ReadyToBeCollected, new TimeSpan(5, 6, 7), t.CurrentTask, t.CurrentTaskDifficulty, t.CompletedTaskSteps);
        Assert.Equal("containerSupplyWaitTime containerRewardChestReadyToBeCollected", Shown(w));
        // The description's {0} gets the task's total steps and {1} gets the title of the target's
        // map point ("Dojo"). Progress is capped at the total, so 7 completed steps show as 5/5.
        Assert.Equal("02:03:04|05:06:07|05:06:07|Hard|Win 5 fights in Dojo|5/5", string.Join("|", new[] { "supplyArriveInTime", "newDailyTaskTime", "currentDailyTaskResetTime", "currentDailyTaskDifficult", "dailyTaskDescription", "dailyTaskProgress" }.Select(f => Tx(w, f))));
        var cards = (UITimedRewardItem[])F(w, "rewardItems");
        w.UpdateOpenedRewardItems(new List<Item> { im.InstantiateItem("arrow"), im.InstantiateItem("sword") });
        // Two opened items fill the first two cards; the third card stays inactive.
        Assert.Equal(new[] { true, true, false }, cards.Select(c => c.gameObject.activeSelf));
        w.ShowOpenChestPopUp();
        var col = (BoxCollider)F(w, "rewardChestTextureCollider");
        Assert.True(On(w, "containerOpenChest") && col.enabled && anim.IsPlaying("Idle"));
        // With timeScale at 0, the chest opening still runs on its timers.
        Time.timeScale = 0f;
        w.OnRewardChestTap();
        Assert.True(!col.enabled && anim.IsPlaying("Opening") && ((AudioSource)F(w, "openChestSound")).isPlaying);
        Host.Wait(1.05f);
        Assert.True(((ParticleSystem)F(w, "chestParticles")).isPlaying);
        Host.Wait(1f);
        // The particles start about one second after the tap, and the two item cards show their
        // mystery side a second later.
        Assert.Equal(new[] { true, true, false }, cards.Select(c => On(c, "mysteryCard")));
        cards[0].OnCardClick();
        cards[0].OnCardClick();
        Host.Wait(1.1f);
        // Clicking the same card twice reveals only one card, so the claim container stays hidden.
        Assert.False(On(w, "containerClaimItems"));
        cards[1].OnCardClick();
        Assert.True(On(cards[1], "revealedCard"));
        Host.Wait(1.05f);
        // Once both item cards are revealed, the claim container appears.
        Assert.True(On(w, "containerClaimItems"));
        int raised = 0;
        w.OnClaimButtonClick = w.OnConfirmServerConnectionMessage = () => raised++;
        w.OnClaimButtonClicked();
        w.ShowServerConnectionMessage();
        w.OnConfirmButtonClick();
        w.ShowStorageMessage();
        w.OnStorageConfirmButtonClick();
        Assert.Equal("containerSupplyWaitTime containerRewardChestReadyToBeCollected dailyTaskChest containerServerConnection", Shown(w));
        // Claim and the server-connection confirm each raise once; the storage confirm raises
        // neither callback.
        Assert.Equal(2, raised);
    }

    [Fact]
    public void MapPointLinksStarsOnceReachedAndProgressAreSavedAndRestored()
    {
        var (a, b, c) = Map();
        // Links are keyed by the linked point's game state.
        Assert.Same(c, a.Links[S.Ako_Dojo]);
        WorldMapManager.Instance.CompleteLevel(S.Level_A_AkoCastle, true, false, true);
        WorldMapManager.Instance.CompleteLevel(S.Level_A_AkoCastle, false, true, false);
        var pm = PersistenceManager.Instance;
        pm.SaveStateData();
        a.Replay = 0;
        a.FirstStarReached = a.SecondStarReached = false;
        b.MapPointStatePropertie = MPS.Locked;
        pm.LoadStateData();
        // Two completions give Replay 2, and the stars reached are combined across both calls.
        // Completing the castle opens both the storyline point and the point it makes available.
        // Loading puts back the values changed after the save.
        Assert.Equal((2, true, true, true, MPS.Open, MPS.Open), (a.Replay, a.FirstStarReached, a.SecondStarReached, a.ThirdStarReached, b.MapPointStatePropertie, c.MapPointStatePropertie));
    }

    [Fact]
    public void MissingOrUnparsableSavedValuesGiveTheDefaults()
    {
        var (_, _, c) = Map();
        c.Replay = 4;
        c.FirstStarReached = true;
        c.PopulatePersistenceData(new Dictionary<string, string> { { "mapPointState", "Gone" }, { "replay", "many" }, { "secondStarReached", "True" } });
        // An unparsable state falls back to Open and an unparsable replay count to 0. A missing
        // first-star key gives false, replacing the true set just before.
        Assert.Equal((MPS.Open, 0, false, true), (c.MapPointStatePropertie, c.Replay, c.FirstStarReached, c.SecondStarReached));
    }
}
