// Effects, animation behaviours, debug tools and the remaining scripts (issue 18), on objects built
// as a scene would hold them, where no scene of the game names them.
using System.Linq;
using BeautifulDissolves;
using Host;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// Builds a named object under the given parent (none by default) keeping its local values,
    /// then sets its world position and returns the added component.
    /// </summary>
    static T Make<T>(string name, Vector3 position = default(Vector3), Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Returns an object that starts inactive; Unity runs no Awake or OnEnable for components under
    /// it until the test activates it, so their fields can be set first.
    /// </summary>
    static Transform Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.transform;
    }

    [Fact]
    public void DissolvesStartOnTheirEventAndFollowTheirCurve()
    {
        Engine.Reset();
        // A camera at the origin looks down +z, so the rock at z = 5 is in view for the tap that
        // starts its dissolve.
        Make<Camera>("Camera").tag = "MainCamera";
        var click = Make<DissolveOnClick>("Rock", new Vector3(0, 0, 5));
        click.gameObject.AddComponent<BoxCollider>();
        // This curve reaches 0.9 at half time and 1 at the end, which the checks after 0.5 s and
        // after the full run expect.
        click.dissolveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.9f), new Keyframe(1, 1));
        var key = Make<DissolveOnKeyPress>("Key");
        key.key = KeyCode.G;
        // As a toggle, the second press of G later runs the dissolve back to 0.
        key.isToggle = true;
        var spot = new Vector3(20, 0, 0);
        var trigger = Make<DissolveOnTrigger>("Trigger", spot);
        trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The trigger reacts only to layer 9 while the ball is on layer 8, so it must stay at 0
        // when the ball enters it.
        trigger.collisionLayer = 1 << 9;
        var collision = Make<DissolveOnCollision>("Wall", spot);
        collision.gameObject.AddComponent<BoxCollider>();
        var trigger2D = Make<DissolveOnTrigger2D>("Trigger2D", spot);
        trigger2D.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        var collision2D = Make<DissolveOnCollision2D>("Wall2D", spot);
        collision2D.gameObject.AddComponent<BoxCollider2D>();
        // The ball carries 3D and 2D bodies and colliders, so one move onto the shared spot
        // touches the 3D trigger and wall and their 2D counterparts at once.
        var ball = Make<Rigidbody>("Ball", new Vector3(-20, 0, 0));
        ball.gameObject.layer = 8;
        ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<SphereCollider>();
        ball.gameObject.AddComponent<BoxCollider2D>();
        var spawn = Make<DissolveOnSpawn>("Spawn");
        // Inactive at once, so the spawn dissolve starts only on activation; its linear curve runs
        // from 1 down to 0, reading 0.5 at half a second and 0 at the end.
        spawn.gameObject.SetActive(false);
        spawn.dissolveCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        Play.Frames(1);

        Assert.Null(Commands.Tap("Rock"));
        Assert.Null(Commands.Key("G"));
        ball.transform.position = spot;
        spawn.gameObject.SetActive(true);
        Commands.Wait(0.5f);
        Assert.Equal(0.9f, click.Value, 1);
        // These four keep their default curve and are only expected near half, within 0.1; the
        // message names the one that misses.
        foreach (var d in new Dissolve[] { key, collision, trigger2D, collision2D }) Assert.True(System.Math.Abs(d.Value - 0.5f) < 0.1f, d.name + d.Value);
        Assert.Equal(0.5f, spawn.Value, 1);
        Assert.Equal(0f, trigger.Value);
        Commands.Wait(1f);
        // After 1.5 s in all, the one-second runs are over: the 2D collision dissolve sits at 1
        // and the spawn one at 0.
        Assert.Equal(1f, collision2D.Value);
        Assert.Equal(0f, spawn.Value);
        // The second G press reverses the toggle; 1.1 s later the key dissolve is back at 0 while
        // the click one stays at 1.
        Assert.Null(Commands.Key("G"));
        Commands.Wait(1.1f);
        Assert.Equal(0f, key.Value);
        Assert.Equal(1f, click.Value);

        var original = new GameObject("Original");
        var copy = Make<FragmentumDissolve>("Copy");
        copy.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        // The linear ease makes the fragment value track elapsed time, so it reads 0.5 halfway
        // through a one-second dissolve.
        copy.DissolveEase = DG.Tweening.Ease.Linear;
        // Built under an inactive parent so the original and dissolve objects are assigned before
        // its components wake.
        var fragments = Make<FragmentumWithSwitch>("Fragments", default(Vector3), Inactive("Scene"));
        fragments.OriginalObject = original;
        fragments.DissolveObject = copy;
        fragments.transform.parent.gameObject.SetActive(true);
        var group = Make<FragmentumDissolveGroup>("Group");
        group.DissolveObjects.Add(fragments);
        group.SecondaryObjects.Add(new GameObject("Shadow"));
        bool dissolved = false;
        copy.OnDissolved.AddListener(() => dissolved = true);
        // Half a second in, the original and the secondary object are already hidden; 1.1 s in,
        // the copy has reported its end through OnDissolved.
        group.Dissolve(1f);
        Commands.Wait(0.5f);
        Assert.False(original.activeSelf || group.SecondaryObjects[0].activeSelf);
        Assert.Equal(0.5f, copy.fragmentumValue, 1);
        Commands.Wait(0.6f);
        Assert.True(dissolved);
        // Reset shows the original again, hides the copy and zeroes its value.
        group.Reset();
        Assert.True(original.activeSelf && !copy.gameObject.activeSelf && copy.fragmentumValue == 0f);
        // A reset during a dissolve holds: the cut tween neither writes the value again nor reports its end.
        dissolved = false;
        group.Dissolve(1f);
        Commands.Wait(0.5f);
        group.Reset();
        Commands.Wait(0.6f);
        Assert.True(!dissolved && copy.fragmentumValue == 0f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnimatorStatesRunTheirBehaviours()
    {
        Engine.Reset();
        var dragon = Make<Animator>("Dragon");
        // DragonRoot is the transform whose local height the water states are checked against: -1
        // when down, 0 when up.
        var root = dragon.gameObject.AddComponent<CaveDragonView>().DragonRoot = new GameObject("Root").transform;
        var eyes = new[] { new GameObject("Closed"), new GameObject("Open") };
        dragon.gameObject.AddComponent<DragoEyes>().Set("_eyesStates", eyes);
        // Weights 0 and 1 leave index 1 as the only possible pick, so Mood must be 1 after the
        // first frame.
        dragon.AddState("Idle", new ConfigurableRandomStateMachineBehaviour { ParameterName = "Mood", Weights = new double[] { 0, 1 } },
            new RandomTimeStateBehaviour { Transitions = { new RandomTimeStateBehaviour.TransitionParams { Name = "Yawn" } } },
            new DragonEyesResetBehaviour());
        // Minimum and maximum duration are both 0.5 s, so Walk fires Tired after exactly half a
        // second and moves on to Water.Dive.
        dragon.AddState("Walk", new DragonMovementStateBehaviour { SpeedProperty = "Speed", RotationProperty = "Turn", SpeedSmooth = 30 },
            new RandomDurationAnimationBehaviour { MinDuration = 0.5f, MaxDuration = 0.5f, ExitTrigger = "Tired" });
        dragon.AddStateMachine("Water", new RandomStateMachineBehaviour { ParameterName = "Swim", NodesCount = 2 },
            new CaveDragonPositionFixerStateMachineBehaviuor(), new RandomCountStateBehaviour());
        var dive = new DragonUnderwaterBehaviour { TransitionInterval = 0f, TransitionDuration = 0.5f };
        dragon.AddState("Water.Dive", dive);
        dragon.AddState("Water.Jump", new DragonWaterjumpBehaviour { TransitionDuration = 0.5f });
        dragon.AddTransition("Idle", "Walk", "Go", true);
        dragon.AddTransition("Walk", "Water.Dive", "Tired", true);
        // The open eyes are hidden first; after a frame in Idle they must show and the closed ones
        // hide.
        eyes[1].SetActive(false);
        Play.Frames(1);
        Assert.True(dragon.GetInteger("Mood") == 1 && dragon.GetInteger("IdleID") == 0 && eyes[1].activeSelf && !eyes[0].activeSelf);

        dragon.SetTrigger("Go");
        // The root moves 0.1 units right each frame for five frames; Speed is expected at 0.1 and
        // IdleID at -1 while walking.
        for (int i = 0; i < 5; i++)
        {
            root.position += Vector3.right * 0.1f;
            Play.Frames(1);
        }
        Assert.Equal(-1, dragon.GetInteger("IdleID"));
        Assert.Equal(0.1f, dragon.GetFloat("Speed"), 2);
        // 1.2 s covers Walk's 0.5 s and the dive's 0.5 s; by then Tired is cleared again and the
        // root sits 1 unit down.
        Commands.Wait(1.2f);
        Assert.True(dragon.GetCurrentAnimatorStateInfo(0).IsName("Water.Dive") && !dragon.GetBool("Tired"));
        Assert.Equal(-1f, root.localPosition.y, 2);
        // Kept to check that the two-node state machine later switches Swim: 1 becomes 0, 0
        // becomes 1.
        var swim = dragon.GetInteger("Swim");

        // Idle brings the root back to 0 within 0.6 s; the jump dips it to -1 at half a second and
        // raises it again.
        dragon.Play("Idle");
        Commands.Wait(0.6f);
        Assert.Equal(0f, root.localPosition.y, 2);
        dragon.Play("Water.Jump");
        Commands.Wait(0.5f);
        Assert.Equal(-1f, root.localPosition.y, 1);
        Commands.Wait(0.6f);
        Assert.Equal(0f, root.localPosition.y, 2);
        Assert.Equal(1 - swim, dragon.GetInteger("Swim"));

        // States left early: Walk sets no Tired later, and a dive still in its interval does not sink the dragon.
        dragon.Play("Walk");
        dragon.Play("Idle");
        // A 0.5 s interval means the dive is left before it begins to sink.
        dive.TransitionInterval = 0.5f;
        dragon.Play("Water.Dive");
        dragon.Play("Idle");
        Commands.Wait(1.2f);
        Assert.False(dragon.GetBool("Tired"));
        Assert.Equal(0f, root.localPosition.y, 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ParticlesAndMenuEffectsFollowTheirSettings()
    {
        var app = Play.Start();
        app.controller.Game.SetCurrentItemModel(ItemType.Fruits);
        Assert.Equal("FruitsAtlas", Object.FindObjectOfType<ItemsMenuEffector>().RendererCached.material.mainTexture.name);

        // Scaled time is stopped, so any progress the particles make during the one-second wait
        // comes from unscaled time.
        Time.timeScale = 0f;
        var sparks = Make<ParticleSystem>("Sparks");
        sparks.startDelay = 0.5f;
        var unscaled = sparks.gameObject.AddComponent<UnscaledTimeParticle>();
        var shell = Make<ParticleSystem>("Shell");
        shell.tag = "Shell";
        shell.gameObject.AddComponent<UnscaledTimeParticle>();
        Commands.Wait(1f);
        // The component takes over the 0.5 s start delay as its Delay, zeroes the system's own and
        // turns looping off; the system tagged Shell keeps looping and plays.
        Assert.True(unscaled.Delay == 0.5f && sparks.startDelay == 0f && !sparks.loop && shell.loop && shell.isPlaying);
        // One second less the 0.5 s delay leaves the sparks about 0.5 s into their run.
        Assert.Equal(0.5f, sparks.time, 1);
        // Enabled again, as a pooled effect is, it waits out its delay once more before it is stepped.
        sparks.gameObject.SetActive(false);
        sparks.gameObject.SetActive(true);
        // 0.3 s is still inside the 0.5 s delay, so the time stays 0.
        Commands.Wait(0.3f);
        Assert.Equal(0f, sparks.time);

        var scaler = Make<ParticlesLocalScaler>("Cover");
        var child = Make<ParticleSystem>("Glow", default(Vector3), scaler.transform);
        child.gameObject.AddComponent<ParticleSystemRenderer>();
        // The child switches to local scaling at scale 2; the second call must leave the length
        // scale at 4 rather than compound it.
        scaler.SetLocalScale(2f);
        Assert.True(child.scalingMode == ParticleSystemScalingMode.Local && child.transform.localScale == Vector3.one * 2f);
        Assert.Equal(4f, child.GetComponent<ParticleSystemRenderer>().lengthScale);
        scaler.SetLocalScale(2f);
        Assert.Equal(4f, child.GetComponent<ParticleSystemRenderer>().lengthScale);

        var parent = new GameObject("Parent").transform;
        parent.localScale = Vector3.one * 2f;
        var follower = Make<UIParticlesParentScaler>("Follower");
        var inner = new GameObject("Inner").transform;
        inner.SetParent(follower.transform, false);
        // A parent of scale 2 with multiplier 0.5: the follower is expected to stay at scale one
        // while its child becomes 0.5.
        follower.Parent = parent;
        follower.Multiplier = 0.5f;
        follower.SetChildMultActive();
        var grow = Make<Scale>("Grow");
        grow.StartScale = 0.5f;
        grow.EndScale = 1.5f;
        grow.ScaleEase = DG.Tweening.Ease.Linear;
        // Time scale is restored before the tween, which grows linearly from 0.5 to 1.5 over a
        // second, so it reads 1 halfway.
        Time.timeScale = 1f;
        grow.DoScale(1f);
        Commands.Wait(0.5f);
        Assert.True(follower.transform.localScale == Vector3.one && inner.localScale == Vector3.one * 0.5f);
        Assert.Equal(1f, grow.transform.localScale.x, 1);
        Assert.Empty(Engine.Exceptions);
    }

    class DebugPanel : MonoBehaviour, IOnGUIDebugable
    {
        public void OnGUIDebug() { }
    }

    [Fact]
    public void DebugToolsAndCheatKeysWork()
    {
        var app = Play.Start();
        var console = Make<_Common.Helpers.DebugConsole>("Console");
        // Two cached logs with noise ignored: the console must hold at most two entries, none of
        // them noise or starting with Cannot.
        console.LogsCacheSize = 2;
        console.IgnoredLogs.Add("noise");
        var fps = Make<HUDFPS>("FPS");
        var panel = Make<OnGUIDebugRegistrator>("Panel", default(Vector3), Inactive("Debug"));
        panel.gameObject.AddComponent<DebugPanel>();
        panel.transform.parent.gameObject.SetActive(true);
        // The timer logs one line starting with DEBUGGER: Started Load and carrying the step
        // message.
        TimeDebuger.StartDebug("Load");
        TimeDebuger.DebugMessage("step");
        Debug.Log("noise");
        TimeDebuger.EndDebug();
        // A second of 50 fps frames, after which GUI.color is expected green; the frame time goes
        // back to 1/30 s right after.
        Engine.FrameTime = 1f / 50f;
        Commands.Wait(1f);
        Engine.FrameTime = 1f / 30f;
        Assert.Equal(Color.green, GUI.color);
        Assert.NotNull(panel.GetComponent<DestroyNotifier>());
        Object.Destroy(panel.gameObject);
        Play.Frames(1);
        Assert.True(console.Logs.Count <= 2 && !console.Logs.Any(l => l.LogString == "noise" || l.LogString.StartsWith("Cannot")));
        Assert.Contains(console.Logs, l => l.LogString.StartsWith("DEBUGGER: Started Load") && l.LogString.Contains("step: "));
        Assert.Empty(Engine.Exceptions);

        var game = app.model.Game;
        // A minimal game state built by hand: arcade mode, fruits set, World1 with difficulty 1
        // under it, and a status initialised from them.
        game.CurrentGameMode = Make<GameModeModel>("Arcade");
        game.CurrentItemsFromEnum = ItemType.Fruits;
        var location = Make<LocationModel>("World1");
        location.Location = Locations.World1;
        game.CurrentDifficulty = Make<DifficultyModel>("Difficulty1", default(Vector3), location.transform);
        game.CurrentDifficulty.Number = 1;
        game.Initialize(new GameModel.GameStatus(location, game.CurrentGameMode, game.CurrentItemsModel, game.TrashForLocation(location.Location),
            game.GetCrystalsModel(), game.GetCoinsModel(), game.CurrentDifficulty, game.Timer, 1, 0));
        // The treasure's visibility check needs the level's power-ups; the cheat key does not.
        var treasure = Make<SphereCollider>("Treasure", default(Vector3), Inactive("Level"));
        var mesh = Make<MeshRenderer>("Mesh", default(Vector3), treasure.transform);
        mesh.sharedMaterial = new Material();
        var view = treasure.gameObject.AddComponent<GameTreasureItemView>();
        // Set fills the pointing and tap colliders; ObjectToHide is the mesh the view shows or
        // hides.
        view.Set("_pointing", treasure.gameObject.AddComponent<MeshCollider>()).Set("_tapCollider", Make<BoxCollider>("Tap", default(Vector3), treasure.transform));
        view.ObjectToHide = mesh.gameObject;
        treasure.transform.parent.gameObject.SetActive(true);
        Commands.Wait(0.5f);
        // Half a second after activation the treasure is still hidden; the S+T cheat key shows it
        // at once.
        Assert.False(view.isVisible || mesh.gameObject.activeSelf);
        Assert.Null(Commands.Key("S+T"));
        Assert.True(view.isVisible && mesh.gameObject.activeSelf);

        // No level is loaded here: the result is set, then the game view's end of the level fails.
        Assert.Null(Commands.Key("G"));
        // A plain G leaves the result at None; L+G sets Lose and W+G sets Win.
        Assert.Equal(GameResult.None, game.Status.CurrentResult.Result);
        Assert.Null(Commands.Key("L+G"));
        Assert.Equal(GameResult.Lose, game.Status.CurrentResult.Result);
        Assert.Null(Commands.Key("W+G"));
        Assert.Equal(GameResult.Win, game.Status.CurrentResult.Result);
    }

    [Fact]
    public void SceneHelpersDoWhatTheirCodeSays()
    {
        var app = Play.Start();
        // ResultTime is read before TimeFactor is raised and must read the same later.
        var time = app.model.Data.Configuration.NewConfig.Arcade.Difficulties.Time.Difficulty1;
        var resultTime = time.ResultTime;
        time.TimeFactor += 1f;
        // Its content is hidden on activation, shown within 0.4 s, and hidden again when
        // LazyLoad's object is disabled.
        var lazy = Make<LazyLoad>("Lazy", default(Vector3), Inactive("Menu"));
        lazy.GO = new GameObject("Content");
        // With caching at the start, the group, fitter and element below must stay enabled at the
        // call and be disabled within three frames.
        var layout = Make<LayoutOptimizer>("List", default(Vector3), lazy.transform.parent).Set("_cacheAtTheBeginning", true);
        var group = Make<UnityEngine.UI.HorizontalLayoutGroup>("Row", default(Vector3), layout.transform);
        var fitter = group.gameObject.AddComponent<UnityEngine.UI.ContentSizeFitter>();
        var element = Make<UnityEngine.UI.LayoutElement>("Cell", default(Vector3), group.transform);
        var camera = Make<Camera>("Camera");
        camera.tag = "MainCamera";
        // A spot 50 units to the side at depth 5 is out of view; moved onto the camera's axis it
        // is visible.
        var spots = Make<TargetSpotHelper>("Spots");
        spots.Objects = new[] { new GameObject("Far").transform };
        spots.Objects[0].position = new Vector3(50, 0, 5);
        var notifier = Make<DestroyNotifier>("Notifier");
        GameObject reported = null;
        // The first handler throws; the callback registered through CallOnDestroy must still
        // receive the destroyed object.
        notifier.OnDestroyEvent += g => throw new System.InvalidOperationException();
        notifier.CallOnDestroy(g => reported = g);
        lazy.transform.parent.gameObject.SetActive(true);
        Assert.False(lazy.GO.activeSelf);
        Commands.Wait(0.4f);
        Assert.True(lazy.GO.activeSelf);
        Assert.Equal(resultTime, time.ResultTime);

        layout.SetLayoutsActiveAfterFrames(false, 2);
        Assert.True(group.enabled && fitter.enabled && element.enabled);
        Play.Frames(3);
        Assert.False(group.enabled || fitter.enabled || element.enabled);
        var rect = (RectTransform)Inspector.Object("Viewport", null, true).transform;
        Assert.False(spots.SomeIsVisible(rect, new Rect(0, 0, 1, 1)));
        spots.Objects[0].position = new Vector3(0, 0, 5);
        Assert.True(spots.SomeIsVisible(rect, new Rect(0, 0, 1, 1)));
        lazy.gameObject.SetActive(false);
        Assert.False(lazy.GO.activeSelf);
        Object.Destroy(notifier.gameObject);
        Play.Frames(1);
        Assert.Same(notifier.gameObject, reported);
        Assert.Empty(Engine.Exceptions);
    }
}
