/*
 * Tests for visual effects, motion, input, scene persistence and small UI widgets. Each builds its
 * objects with Make or Host.Build and steps frames with Host.Frame or Host.Wait. It then reads
 * back material properties, shader globals and keywords, transforms, or the calls recorded in
 * Graphics.Blits and Gizmos.Draws. The helpers supply a Standard-shader material, a renderer that
 * carries materials, and a tagged or layered collider to pass to trigger callbacks.
 */
using System.Linq;
using ProGroups;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Effects and motion, each driven through the stand-in's frame loop.</summary>
public class EffectsTests : TestBase
{
    /// <summary>
    /// Every material uses the Standard shader; the fade test checks that this name comes back once
    /// the tween ends.
    /// </summary>
    static Material NewMaterial() => new Material(Shader.Find("Standard"));

    static Renderer WithRenderer(GameObject go, params Material[] materials)
    {
        var r = go.AddComponent<MeshRenderer>();
        // With no materials given, the renderer gets one fresh material so material reads have
        // something to act on.
        r.sharedMaterials = materials.Length > 0 ? materials : new[] { NewMaterial() };
        return r;
    }

    /// <summary>
    /// Builds the "other" collider for trigger callbacks, with a chosen tag, layer and optional
    /// parent.
    /// </summary>
    static Collider Other(string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        var go = new GameObject("Other") { tag = tag, layer = layer };
        go.transform.parent = parent;
        return go.AddComponent<BoxCollider>();
    }

    [Fact]
    public void AnimatedTexturePlaysTheSheetFrameByFrame()
    {
        var anim = Make<AnimatedTexture>();
        WithRenderer(anim.gameObject);
        anim.uvAnimationTileX = 4;
        anim.uvAnimationTileY = 2;
        Host.Wait(0.55f, 0.05f);
        Material m = anim.GetComponent<Renderer>().material;
        // A 4 by 2 sheet makes each tile a quarter wide and a half high. After 0.55 s the offset
        // is expected one tile width along x.
        Assert.Equal(new Vector2(0.25f, 0.5f), m.GetTextureScale("_MainTex"));
        Assert.Equal(new Vector2(0.25f, 0f), m.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void BillboardsTurnTowardTheCamera()
    {
        var cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 5, -10);
        var billboard = Make<Billboard>(null, ("MainCamera", cam));
        var tagged = Make<c>();
        var quad = Make<Billboard_Quad>();
        billboard.transform.position = tagged.transform.position = quad.transform.position = new Vector3(2, 0, 0);
        Host.Frame();
        Vector3 toCamera = (cam.transform.position - billboard.transform.position).normalized;
        Near(toCamera, billboard.transform.forward);
        Near(toCamera, tagged.transform.forward);
        // The quad is expected to face away from the camera on the horizontal plane: (2,0,0) minus
        // (0,5,-10) is (2,-5,10), and dropping y gives (2,0,10).
        Near(new Vector3(2, 0, 10).normalized, quad.transform.forward);
    }

    [Fact]
    public void DriveTrailFollowsTheZScale()
    {
        var line = new GameObject("Line");
        WithRenderer(line);
        var trail = Make<DriveTrailFX>(null, ("Line", line));
        trail.transform.localScale = new Vector3(1, 1, 3.5f);
        Host.Frame();
        // The line material's _ScalePoint is expected to equal the trail's z scale, 3.5.
        Assert.Equal(3.5f, line.GetComponent<Renderer>().material.GetFloat("_ScalePoint"));
    }

    [Fact]
    public void FxPostBlitsTheCameraImageThroughItsMaterial()
    {
        var fx = Make<FXPost>();
        fx.gameObject.AddComponent<Camera>();
        fx.MatFX = NewMaterial();
        RenderTexture src = new RenderTexture(8, 8, 0), dst = new RenderTexture(8, 8, 0);
        // OnRenderImage is called directly; exactly one blit from src to dst through MatFX must be
        // recorded.
        fx.OnRenderImage(src, dst);
        Assert.Equal((src, dst, fx.MatFX), Graphics.Blits.Single());
    }

    [Fact]
    public void RotatorsSpinTheirObjects()
    {
        var local = Make<Fgt_rotateThis>();
        local.rotationSpeedX = 0;
        local.rotationSpeedY = 90;
        var world = Make<Fgt_rotateThis>();
        world.local = false;
        world.transform.rotation = Quaternion.Euler(0, 0, 90);
        var teste = Make<Teste_Rotate>();
        var perFrame = Make<TransformRotate>(null, ("Rotate", 2f));
        Host.Wait(1f);
        Near(Quaternion.Euler(0, 90, 0), local.transform.rotation);
        // The world-space rotator turns about world X. Its rotation is multiplied in front of the
        // starting 90-degree Z tilt, so after a second the expected result is Euler(90,0,0) times
        // the start.
        Near(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 0, 90), world.transform.rotation);
        Assert.Equal(10f, teste.transform.eulerAngles.y, 1);
        // The per-frame rotator with Rotate 2 is expected at 120 degrees after one second, which
        // is 2 degrees times 60 steps.
        Assert.Equal(120f, perFrame.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void NightmareMaterialSetsTheShaderGlobals()
    {
        var fx = Make<NightmareMaterialFX>();
        fx.transform.localPosition = new Vector3(1, 2, 3);
        Host.Frame();
        Assert.Equal(0f, Shader.GetGlobalFloat("NightmareShow"));
        // _KuroPos carries the local position with w set to 0. NightmareShow is 0 until ShowAll
        // makes it 10000.
        Assert.Equal(new Vector4(1, 2, 3, 0), Shader.GetGlobalVector("_KuroPos"));
        fx.ShowAll = true;
        Host.Frame();
        Assert.Equal(10000f, Shader.GetGlobalFloat("NightmareShow"));
    }

    [Fact]
    public void WaterTimerAdvancesEachPhysicsStep()
    {
        var timer = Make<WaterTimer>();
        Host.Wait(1f);
        Assert.Equal(1f, timer.Timer, 2);
        // After one second Timer is 1, and the global timer is that value divided by 1000, which
        // is 0.001.
        Assert.Equal(0.001f, Shader.GetGlobalFloat("_GlobalTimer"), 5);
    }

    [Fact]
    public void WaterSplashesSpawnWhereTheRayHitsAndExpire()
    {
        var water = new GameObject("Water").AddComponent<BoxCollider>();
        water.transform.position = new Vector3(0, 0.2f, 0);
        // The water box is centred at height 0.2, and every splash is expected at that height
        // above the emitter's x and z.
        water.size = new Vector3(100, 0.2f, 100);
        GameObject prefab = Host.Prefab("Splash");
        prefab.AddComponent<WaterSplash_Particle>();
        var splash = Make<WaterSplash>(null, ("SplashParticle", prefab), ("OnWater", true), ("RateStop", 0.5f), ("RateWalking", 0.25f), ("LifeTime", 3f));
        splash.transform.position = new Vector3(5, 0, 5);
        Host.Wait(1.1f);
        var standing = Object.FindObjectsOfType<WaterSplash_Particle>();
        // Standing still with RateStop 0.5 for 1.1 s gives three splashes, at 0, 0.5 and 1.0 s,
        // each carrying the 3-second LifeTime.
        Assert.Equal(3, standing.Length);
        Assert.All(standing, p => Near(new Vector3(5, 0.2f, 5), p.transform.position));
        Assert.Equal(3, standing[0].LifeTime);
        for (int i = 0; i < 60; i++)
        {
            splash.transform.position += new Vector3(0.03f, 0, 0);
            Host.Frame();
        }
        // Sixty moving frames switch to RateWalking 0.25, and four more splashes are expected.
        Assert.Equal(3 + 4, Object.FindObjectsOfType<WaterSplash_Particle>().Length);
        splash.OnWater = false;
        // With OnWater false no new splashes appear, and 3.1 s outlives the 3-second lifetime of
        // every splash.
        Host.Wait(3.1f);
        Assert.Empty(Object.FindObjectsOfType<WaterSplash_Particle>());
    }

    [Fact]
    public void EdgeBlendSwitchesKeywordsAndAsksForDepth()
    {
        var edge = Make<EdgeBlend>();
        var cam = new GameObject("Cam").AddComponent<Camera>();
        edge.UpdateShader();
        edge.WaterTileBeingRendered(edge.transform, cam);
        Assert.True(Shader.IsKeywordEnabled("WATER_EDGEBLEND_ON"));
        // While depth textures are supported, the edge blend keyword is on and the rendering
        // camera is asked for a depth texture.
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        // Marking the Depth format as unsupported makes the next UpdateShader turn edgeBlend off
        // and switch the keyword to OFF.
        SystemInfo.unsupportedFormats.Add(RenderTextureFormat.Depth);
        edge.UpdateShader();
        Assert.False(edge.edgeBlend);
        Assert.True(Shader.IsKeywordEnabled("WATER_EDGEBLEND_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_EDGEBLEND_ON"));
    }

    [Fact]
    public void TextureScrollerScrollsMainAndNormalTextures()
    {
        var scroller = Make<TextureScrollerComponent>(null, ("xSpeed", 0.5f), ("ySpeed", 0.25f), ("useNormalMap", true));
        WithRenderer(scroller.gameObject);
        Host.Wait(2f, 0.25f);
        Material m = scroller.GetComponent<Renderer>().material;
        // Over 2 seconds, x speed 0.5 gives offset 1 and y speed 0.25 gives 0.5, and the normal
        // map offset matches.
        Assert.Equal(new Vector2(1f, 0.5f), m.GetTextureOffset("_MainTex"));
        Assert.Equal(new Vector2(1f, 0.5f), m.GetTextureOffset("_BumpMap"));
    }

    [Fact]
    public void PlatformVibratesAroundItsStart()
    {
        var platform = Make<PlatformVibrationComponent>();
        platform.transform.localPosition = new Vector3(0, 5, 0);
        float low = 5, high = 5;
        for (int i = 0; i < 120; i++)
        {
            Host.Frame();
            low = Mathf.Min(low, platform.transform.localPosition.y);
            high = Mathf.Max(high, platform.transform.localPosition.y);
        }
        // Over 120 frames the platform must move both below and above its start height of 5, by
        // between 0.015 and 0.03 each way.
        Assert.InRange(low, 4.97f, 4.985f);
        Assert.InRange(high, 5.015f, 5.03f);
    }

    [Fact]
    public void FloatingPointsCloneFloatsFadesAndIsDestroyed()
    {
        var template = Make<FloatingPointsComponent>();
        template.gameObject.AddComponent<GUIText>();
        var clone = Object.Instantiate(template);
        // Only the clone is flagged, so only it rises, fades and is destroyed. The template keeps
        // its place at the origin.
        clone.IsClone = true;
        Host.Wait(0.5f);
        Assert.True(clone.transform.position.y > 0);
        Assert.True(clone.GetComponent<GUIText>().material.color.a < 1);
        Host.Wait(1f);
        Assert.True(clone == null);
        Assert.True(template != null);
        Assert.Equal(Vector3.zero, template.transform.position);
    }

    [Fact]
    public void FollowCursorFollowsTheMouseThroughTheUiCamera()
    {
        var cam = new GameObject("UICamera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1;
        var cursor = Make<FollowCursorComponent>();
        Input.mousePosition = new Vector3(1280, 720, 0);
        Host.Frame();
        // With orthographic size 1 the view spans y from -1 to 1 and x over plus or minus the
        // aspect ratio. The expected point (1280/720, 1) is the view's top-right corner.
        Near(new Vector3(1280f / 720f, 1, 0), cursor.transform.position);
    }

    [Fact]
    public void FollowTransformKeepsItsOffsetOnChosenAxes()
    {
        var target = new GameObject("Target").transform;
        target.position = new Vector3(1, 0, 0);
        FollowTransformComponent follower = null;
        Host.Build(() =>
        {
            follower = new GameObject("Follower").AddComponent<FollowTransformComponent>();
            follower.transform.position = new Vector3(3, 2, 0);
            Host.Set(follower, "followTarget", target);
            Host.Set(follower, "followPositionXAxis", true);
        });
        target.position = new Vector3(5, 5, 5);
        Host.Frame();
        // The follower starts 2 to the right of the target on x. Only x is followed, so when the
        // target moves to x 5 it goes to 7 and keeps y 2 and z 0.
        Near(new Vector3(7, 2, 0), follower.transform.position);
    }

    [Fact]
    public void InativateDeactivatesAfterTimeToFade()
    {
        var inativate = Make<InativateComponent>();
        GameObject go = inativate.gameObject;
        Host.Wait(1.9f);
        Assert.True(go.activeSelf);
        Host.Wait(0.2f);
        // The object is still active at 1.9 s and inactive by 2.1 s, and its InativateComponent is
        // destroyed.
        Assert.False(go.activeSelf);
        Assert.True(inativate == null);
    }

    [Fact]
    public void OneIndestructibleRootSurvivesSceneLoads()
    {
        GameObject prefab = Host.Prefab("Root");
        prefab.AddComponent<IndestructibleRoot>();
        Host.RegisterScene("Level", () => Make<IndestructibleRootCreator>(null, ("indestructibleRootPrefab", prefab)));
        SceneManager.LoadScene("Level");
        Host.Frame();
        IndestructibleRoot root = IndestructibleRoot.Instance;
        // The creator spawns the prefab named "IndestructibleRoot" and sets the target frame rate
        // to 35.
        Assert.Equal("IndestructibleRoot", root.name);
        Assert.Equal(35, Application.targetFrameRate);
        SceneManager.LoadScene("Level");
        Host.Frames(2);
        Object.Instantiate(prefab);
        Host.Frame();
        // Reloading the scene and instantiating the prefab again must leave the first root as
        // Instance and only one root alive.
        Assert.Same(root, IndestructibleRoot.Instance);
        Assert.Single(Object.FindObjectsOfType<IndestructibleRoot>());
    }

    [Fact]
    public void InputManagerSwitchesJoysticksAndTouchMovement()
    {
        GameObject[] sticks = { new GameObject("Left"), new GameObject("Right") };
        var input = Make<InputManager>(null, ("joysticks", sticks));
        // Touch movement starts on. Turning the virtual joysticks off or on also deactivates or
        // activates every joystick object.
        Assert.True(input.TouchForMovementOn);
        input.TurnVirtualJoysticksOn(false);
        input.TurnTouchForMovementOn(false);
        Assert.All(sticks, s => Assert.False(s.activeSelf));
        Assert.False(input.VirtualJoysticksOn || input.TouchForMovementOn);
        input.TurnVirtualJoysticksOn(true);
        Assert.All(sticks, s => Assert.True(s.activeSelf));
    }

    [Fact]
    public void ObjectDisplacerMovesToTargetsAndReportsCompletion()
    {
        Transform mover = new GameObject("Mover").transform, target = new GameObject("Target").transform;
        target.position = new Vector3(0, 4, 0);
        var displacer = Make<ObjectDisplacer>(null, ("movements", new[] { new { transformToMove = mover, target, speed = 2f } }),
            ("playByCollision", true), ("collisionLayerMask", (LayerMask)(1 << 8)));
        int completed = 0;
        displacer.OnCompletedMovement += () => completed++;
        // The mask admits only layer 8, so a layer-0 collider leaves the mover at the origin.
        displacer.SendMessage("OnTriggerEnter", Other(layer: 0));
        Host.Wait(0.5f);
        Assert.Equal(Vector3.zero, mover.position);
        Collider player = Other(layer: 8);
        displacer.SendMessage("OnTriggerEnter", player);
        Host.Wait(1f);
        displacer.SendMessage("OnTriggerExit", player);
        Host.Wait(1f);
        // At speed 2 the mover covers 2 units during the second inside the trigger, then stops on
        // exit. Play then carries it the remaining 2 units to y 4, and completion is reported
        // once.
        Assert.Equal(2f, mover.position.y, 1);
        displacer.Play();
        Host.Wait(1.1f);
        Near(target.position, mover.position);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void OneShotDisplacerKeepsMovingAfterExit()
    {
        Transform mover = new GameObject("Mover").transform, target = new GameObject("Target").transform;
        target.position = new Vector3(2, 0, 0);
        var displacer = Make<ObjectDisplacer>(null, ("movements", new[] { new { transformToMove = mover, target, speed = 2f } }),
            ("playByCollision", true), ("oneShot", true), ("collisionLayerMask", (LayerMask)1));
        Collider other = Other();
        displacer.SendMessage("OnTriggerEnter", other);
        Host.Frame();
        displacer.SendMessage("OnTriggerExit", other);
        displacer.ForceStop();
        Host.Wait(1.1f);
        // For a one-shot run, neither the exit nor ForceStop may halt the movement; it still
        // reaches (2,0,0).
        Near(target.position, mover.position);
    }

    [Fact]
    public void DynamicLightingTweensUmbraInShadowBoxes()
    {
        var mesh = new GameObject("Mesh");
        WithRenderer(mesh, NewMaterial(), NewMaterial());
        var lighting = Make<ObjectDynamicLighting>(null, ("meshObject", mesh));
        Material[] materials = mesh.GetComponent<Renderer>().materials;
        Collider box = Other("ShadowBox");
        lighting.OnTriggerEnter(box);
        Host.Wait(0.1f);
        // Entering a "ShadowBox" tweens _Umbra toward 1 on every material. It is partway at 0.1 s,
        // at 1 by 0.4 s, and back to 0 after leaving.
        float midway = materials[1].GetFloat("_Umbra");
        Assert.InRange(midway, 0.1f, 0.9f);
        Host.Wait(0.3f);
        Assert.Equal(1f, materials[0].GetFloat("_Umbra"));
        lighting.OnTriggerExit(box);
        Host.Wait(0.4f);
        Assert.Equal(0f, materials[1].GetFloat("_Umbra"));

        // Reuses the same mesh, whose materials were left at 0. ALWAYS_UMBRA sets 1 at once,
        // disables the component and ignores the later exit.
        var forced = Make<ObjectDynamicLighting>(null, ("meshObject", mesh), ("forceAlways", "ALWAYS_UMBRA"));
        Assert.Equal(1f, materials[0].GetFloat("_Umbra"));
        Assert.False(forced.enabled);
        forced.OnTriggerExit(box);
        Host.Wait(0.1f);
        Assert.Equal(1f, materials[0].GetFloat("_Umbra"));
    }

    [Fact]
    public void TweenAlphaFadesAfterItsDelayThenCallsBackAndDestroys()
    {
        Material material = NewMaterial();
        material.SetColor("_Color", Color.white);
        TweenAlphaComponent tween = null;
        Host.Build(() =>
        {
            var go = new GameObject("Fade");
            WithRenderer(go, material);
            tween = go.AddComponent<TweenAlphaComponent>();
            tween.to = 1;
            tween.duration = 1;
            tween.startDelay = 0.5f;
            tween.playOnAwake = true;
            tween.initialState = TweenAlphaComponent.InitialTweenState.PlayReverse;
            tween.autoDestroy = true;
            tween.transparentShaderName = "Transparent";
        });
        Material own = tween.GetComponent<Renderer>().material;
        bool finished = false;
        // Records whether the transparent shader was still on the material when the callback ran.
        tween.onFinishedTween = () => finished = own.shader.name == "Transparent";
        Host.Wait(0.5f);
        Assert.Equal(1f, own.GetColor("_Color").a);
        Host.Wait(0.5f);
        // During the 0.5 s delay alpha stays 1. Halfway through the one-second fade it is expected
        // at 0.5, and by 1.6 s the callback has run, Standard is back and the component is gone.
        Assert.Equal(0.5f, own.GetColor("_Color").a, 1);
        Host.Wait(0.6f);
        Assert.True(finished);
        Assert.Equal("Standard", own.shader.name);
        Assert.True(tween == null);
    }

    [Fact]
    public void TweenAlphaForwardScalesTheSpriteAlphaByTheLargerEnd()
    {
        TweenAlphaComponent tween = null;
        Host.Build(() =>
        {
            var go = new GameObject("Sprite");
            go.AddComponent<SpriteRenderer>().sharedMaterial = NewMaterial();
            tween = go.AddComponent<TweenAlphaComponent>();
            tween.from = 0.8f;
            tween.to = 0.2f;
            tween.duration = 1;
        });
        tween.PlayForward();
        Host.Wait(0.5f);
        // Plain interpolation from 0.8 to 0.2 gives 0.5 halfway. The expected 0.4 is that times
        // the larger end, 0.8.
        Assert.Equal(0.4f, tween.GetComponent<SpriteRenderer>().color.a, 1);
    }

    [Fact]
    public void HostageIsSavedWhenThePlayerEnters()
    {
        var npc = new GameObject("Npc").AddComponent<Animator>();
        var hostage = Make<HostageNpcAnimation>(null, ("animationTarget", npc.gameObject));
        Host.Frame();
        hostage.SendMessage("OnTriggerEnter", Other("Enemy"));
        // Only a "Player"-tagged collider sets the animator's isSaved flag; an "Enemy" one does
        // not.
        Assert.False(npc.GetBool("isSaved"));
        hostage.SendMessage("OnTriggerEnter", Other("Player"));
        Assert.True(npc.GetBool("isSaved"));
    }

    [Fact]
    public void PlayerDetectionReportsStayAndExitOfRootPlayers()
    {
        var detection = Make<PlayerDetectionComponent>();
        Transform found = null;
        int exits = 0;
        detection.onFoundPlayer = t => found = t;
        detection.onPlayerExit = () => exits++;
        Collider player = Other("Player");
        detection.SendMessage("OnTriggerStay", Other("Player", parent: player.transform));
        detection.SendMessage("OnTriggerExit", Other("Player", parent: player.transform));
        // Player-tagged colliders whose parent is a player are ignored, so only the root player is
        // reported on stay and counted on exit.
        Assert.Null(found);
        detection.SendMessage("OnTriggerStay", player);
        detection.SendMessage("OnTriggerExit", player);
        Assert.Same(player.transform, found);
        Assert.Equal(1, exits);
    }

    [Fact]
    public void GroupsParentFreezeHideAndCleanUp()
    {
        var group = Make<qb_Group>();
        group.transform.position = new Vector3(10, 0, 0);
        var member = new GameObject("Member");
        member.transform.position = new Vector3(1, 1, 1);
        group.AddObject(member);
        Assert.Same(group.transform, member.transform.parent);
        // AddObject reparents the member under the group while keeping its world position (1,1,1),
        // even though the group sits at x 10.
        Near(new Vector3(1, 1, 1), member.transform.position);
        member.Freeze();
        Assert.Equal(HideFlags.NotEditable, member.hideFlags);
        member.Thaw();
        Assert.Equal(HideFlags.None, member.hideFlags);
        member.Hide();
        Assert.False(member.activeSelf);
        member.Show();
        Assert.True(member.activeSelf);
        group.CleanUp();
        // CleanUp destroys the group but keeps its members, moved back to the scene root.
        Assert.True(group == null && member != null && member.transform.parent == null);
    }

    [Fact]
    public void JumpPointDrawsItsCubesWhenSelected()
    {
        var jump = Make<JumpPoint>();
        jump.transform.position = new Vector3(3, 0, 0);
        jump.SendMessage("OnDrawGizmosSelected");
        // Two gizmo draws are expected, both centred on the jump point's position.
        Assert.Equal(new[] { new Vector3(3, 0, 0), new Vector3(3, 0, 0) }, Gizmos.Draws.Select(d => d.center));
    }

    [Fact]
    public void VictoryLineFillsEachRowStyle()
    {
        UILabel Label() => new GameObject("Label").AddComponent<UILabel>();
        UISlider Slider() => new GameObject("Slider").AddComponent<UISlider>();
        GameObject checkMark = new GameObject("Mark");
        checkMark.SetActive(false);
        var line = Make<UIVictoryLine>(null, ("nameLabel", Label()), ("partialXp", Label()), ("checkbox", new GameObject("Box")), ("checkMark", checkMark),
            ("checkboxProgressBar", Slider()), ("fraction", Label()), ("progressBar", Slider()));
        line.AddStatisticLineCheckBoxOnLine("Kills", true, 12345);
        Assert.True(checkMark.activeSelf);
        line.AddStatisticLineCheckBoxOnLine("Kills", false, 12345);
        Assert.False(checkMark.activeSelf);
        // The checkbox style shows the mark only when passed true, and writes the XP with a
        // thousands separator: 12345 becomes "12,345".
        Assert.Equal("12,345", ((UILabel)Host.Get(line, "partialXp")).text);
        line.AddStatisticLineProgressBarOnLine("Time", 3, 4, 0);
        Assert.Equal("3/4", ((UILabel)Host.Get(line, "fraction")).text);
        // The progress bar style writes 3 and 4 as "3/4", sets the bar to 3 divided by 4, 0.75,
        // and shows the XP of 0 as "0".
        Assert.Equal(0.75f, ((UISlider)Host.Get(line, "progressBar")).value);
        Assert.Equal("0", ((UILabel)Host.Get(line, "partialXp")).text);
        line.AddStatisticLineSimpleOnLine("Combo", 7, 70);
        // The simple style writes its count, 7, into the fraction label.
        Assert.Equal("7", ((UILabel)Host.Get(line, "fraction")).text);
    }
}
