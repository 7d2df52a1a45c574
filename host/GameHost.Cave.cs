// The cave scenes: the cave (the player at the portal, the altar, the dragon's arena and element areas, the treasures'
// points, the sign quest and the tooltips) and the cave UI (UIScene.BuildCaveUI). The player stands and looks along +z;
// what can be tapped lies in front of it, out of each other's line of sight. Positions given are world positions.
using HutongGames.PlayMaker;
using SWS;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        /// <summary>
        /// Scene name under which BuildCave is registered.
        /// </summary>
        public const string CaveScene = "Cave";
        /// <summary>
        /// Scene name under which UIScene.BuildCaveUI is registered.
        /// </summary>
        public const string CaveUIScene = "CaveUI";

        /// <summary>
        /// Maps each cave scene name to the method that builds it.
        /// </summary>
        static partial void RegisterCaveScenes()
        {
            UnityEngine.SceneManagement.SceneManager.Register(CaveScene, BuildCave);
            UnityEngine.SceneManagement.SceneManager.Register(CaveUIScene, UIScene.BuildCaveUI);
        }

        /// <summary>
        /// Builds the cave in this order: the root and player, the control-release hook, the
        /// portal, the altar, the arena, the nav agent, the element areas, the treasure points, the
        /// sign quest, and last the inactive dragon template that the arena spawns from.
        /// </summary>
        static void BuildCave()
        {
            var cave = Object("Cave").AddComponent<CaveView>();
            // Every tappable object goes on this layer: the altar, the tooltips, the element
            // markers and the signs.
            int interactable = LayerMask.NameToLayer("CaveInteractable");

            // The spawn point is at the same height as the portal, 3 units in front of it.
            var spawn = At(Object("PortalSpawn", cave.transform), 0, 1.5f, 0);
            var player = Add<CavePlayerView>(cave, "Player");
            player.gameObject.tag = "Player";
            // Unity raises trigger events only when one of the two colliders has a Rigidbody. The
            // kinematic body lets the portal and arena triggers see the player without physics
            // moving it.
            player.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            player.gameObject.AddComponent<BoxCollider>();
            var head = Add<Camera>(player, "Head");
            head.tag = "MainCamera";
            // The head sits 0.8 above the player's origin.
            head.transform.localPosition = new Vector3(0, 0.8f, 0);
            var look = player.gameObject.AddComponent<FirstPersonController>();
            look.PlayerCamera = head;
            player.PortalSpawnPoint = spawn;
            player.Set("_firstPersonController", look).Set("_head", head.gameObject.AddComponent<GvrHead>());
            // The scene's event on CaveModel.OnCaveLoaded (once per load): control, frozen since CavePlayerView.Start, is
            // released, unless the cave tutorial's tooltip (the CloseTooltip task) holds it until it is closed.
            var app = UnityEngine.Object.FindObjectOfType<App>();
            // The delegate is declared before it is assigned so the lambda can refer to itself to
            // unsubscribe.
            System.Action release = null;
            release = () =>
            {
                // Unsubscribing first makes the release run once, even if OnCaveLoaded is raised
                // again later.
                app.model.Cave.OnCaveLoaded -= release;
                var tooltip = app.model.Tutorial.GetTaskEntity(TutorialTaskCode.CloseTooltip);
                // Control is released when there is no CloseTooltip task, or when the task exists
                // but is not running.
                if (tooltip == null || !tooltip.IsRunning) app.controller.Game.Player.ReleaseControl();
            };
            // FindObjectOfType returns null when no App exists, so the App from _entry must be
            // loaded before the cave is built; otherwise this line throws.
            app.model.Cave.OnCaveLoaded += release;

            // The portal lies at z -3, behind the player, which faces +z. Its 2×3×1 trigger box
            // checks the Player tag, and with Once false it reacts to every entry.
            var portal = At(Add<CaveExitAreaCollisionTrigger>(cave, "Portal"), 0, 1.5f, -3);
            var portalBox = portal.gameObject.AddComponent<BoxCollider>();
            portalBox.isTrigger = true;
            portalBox.size = new Vector3(2, 3, 1);
            portal.CollisionObjectTag = "Player";
            portal.Once = false;
            portal.PortalSpinEffect = Object("Spin", portal.transform);
            Tooltip(portal.transform, CaveInteractableElement.Portal, interactable);

            // The altar is an interactable 2×2×2 box ahead and to the left, with the menu opener
            // and tooltip on the same object.
            var altar = At(Add<CaveAltarView>(cave, "Altar"), -6, 2, 15);
            altar.gameObject.layer = interactable;
            altar.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            altar.MenuOpener = altar.gameObject.AddComponent<CaveAltarMenuOpener>();
            altar.AltarTooltip = Tooltip(altar.transform, CaveInteractableElement.Altar, interactable);

            // The dragon point is placed at world (0, 1, 25), the arena's own position raised by
            // 1.
            var arena = At(Add<CaveArenaView>(cave, "Arena"), 0, 0, 25);
            var dragonPoint = At(Object("DragonPoint", arena.transform), 0, 1, 25);
            arena.DragonTooltip = Tooltip(arena.transform, CaveInteractableElement.Arena, interactable);
            // The 4×3×2 trigger to the arena's left feeds its collision event straight into the
            // dragon tooltip's SetActive.
            var arenaArea = At(Add<CaveAreaCollisionTrigger>(arena, "ArenaArea"), -4, 1, 28);
            var arenaBox = arenaArea.gameObject.AddComponent<BoxCollider>();
            arenaBox.isTrigger = true;
            arenaBox.size = new Vector3(4, 3, 2);
            arenaArea.CollisionObjectTag = "Player";
            arenaArea.OnCollisionEvent.AddListener(arena.DragonTooltip.SetActive);

            // The nav agent starts at the dragon point and moves at 4 units per second.
            var agent = At(Add<CaveNavMeshAgent>(cave, "NavAgent"), 0, 1, 25);
            agent.gameObject.AddComponent<NavMeshAgent>().speed = 4;

            var elements = Add<CaveElementsView>(cave, "Elements");
            // Every element is left inactive by Element. The arena is the only one also marked
            // ActiveOnStart and switched back on here.
            var arenaElement = Element<CaveElementView>(elements, CaveElement.Arena, dragonPoint, 0, 0.5f, 21, interactable);
            arenaElement.ActiveOnStart = true;
            arenaElement.gameObject.SetActive(true);
            Element<CaveFoodElementView>(elements, CaveElement.Food, At(Object("FoodPoint", elements.transform), 6, 1, 15), 6, 1, 12, interactable);
            var lair = Element<CaveElementView>(elements, CaveElement.Lair, At(Object("LairPoint", elements.transform), 10, 1, 24), 10, 3, 20, interactable);
            // The lair path starts at the lair's start point (10, 1, 24) and runs 5 units per
            // second through two more points.
            Path(lair, 5, new Vector3(10, 1, 24), new Vector3(12, 1, 27), new Vector3(14, 0.5f, 30));
            var pool = Element<CaveElementView>(elements, CaveElement.Pool, At(Object("PoolPoint", elements.transform), 5, 0, 9), 5, 0, 7, interactable);
            // The pool's four points end close to where they began, at speed 3.
            Path(pool, 3, new Vector3(5, 0, 9), new Vector3(7, 0, 10), new Vector3(6, 0, 12), new Vector3(4, 0, 10));
            var ring = Element<CaveRingElementView>(elements, CaveElement.Circle, At(Object("CirclePoint", elements.transform), -12, 6, 26), -12, 8, 22, interactable);
            Path(ring, 6, new Vector3(-12, 6, 26), new Vector3(-14, 7, 28), new Vector3(-16, 6, 26));
            // The centre and both entries lie at y 6, z 30. The left path runs left entry, centre,
            // right entry, and the right path runs the reverse. The fly mover starts on the left
            // path.
            ring.CenterPoint = At(Object("Center", ring.transform), -14, 6, 30);
            ring.LeftPathEntry = At(Object("LeftEntry", ring.transform), -16, 6, 30);
            ring.RightPathEntry = At(Object("RightEntry", ring.transform), -12, 6, 30);
            ring.LeftPath = Waypoints(ring.transform, "LeftPath", ring.LeftPathEntry.position, new Vector3(-14, 6, 30), ring.RightPathEntry.position);
            ring.RightPath = Waypoints(ring.transform, "RightPath", ring.RightPathEntry.position, new Vector3(-14, 6, 30), ring.LeftPathEntry.position);
            ring.FlyMover = Add<splineMove>(ring, "FlyMover");
            ring.FlyMover.pathContainer = ring.LeftPath;
            // The rotation trigger starts disabled, so it reports no collisions until something
            // enables it.
            var rotation = Object("RotationTrigger", ring.transform).AddComponent<BoxCollider>();
            rotation.isTrigger = true;
            rotation.enabled = false;
            ring.RotationTriggerCollider = rotation;

            // The four treasure points sit in front of the player, between z 5 and 10.
            var awards = Add<CaveAwardsView>(cave, "Awards");
            awards.Set("_points", new[]
            {
                At(Add<SpawnPointView>(awards, "Point1"), -3, 1, 6), At(Add<SpawnPointView>(awards, "Point2"), -1.5f, 0.5f, 5),
                At(Add<SpawnPointView>(awards, "Point3"), -2, 3, 10), At(Add<SpawnPointView>(awards, "Point4"), 1, 3.5f, 10),
            });

            var quest = Add<CaveQuestView>(cave, "Quest");
            quest.ItemsRoot = Object("Signs", quest.transform);
            // The three signs stand in a row at z 18. The stone just behind the middle one is
            // hidden when the quest finishes.
            Sign(quest.ItemsRoot.transform, "Sign1", -4, 6, 18, interactable);
            Sign(quest.ItemsRoot.transform, "Sign2", -1, 7, 18, interactable);
            Sign(quest.ItemsRoot.transform, "Sign3", 2, 6, 18, interactable);
            var stone = At(Object("Stone", quest.transform), -1, 6, 19);
            quest.OnQuestFinished.AddListener(() => stone.gameObject.SetActive(false));

            // Templates that Instantiate copies (an inactive holder keeps them asleep, as prefabs are).
            var prefabs = Object("Prefabs", cave.transform);
            prefabs.SetActive(false);
            var dragon = Dragon(prefabs.transform);
            // Every DragonType maps to the same single template built above.
            arena.Set("_dragonPoint", dragonPoint).Set("_dragons", System.Array.ConvertAll((DragonType[])System.Enum.GetValues(typeof(DragonType)),
                type => new CaveArenaView.DragonFromType { Type = type, Prefab = dragon }));
        }

        /// <summary>
        /// Sets the world position, not the local one, and returns the component for chaining.
        /// </summary>
        static T At<T>(T component, float x, float y, float z) where T : Component
        {
            component.transform.position = new Vector3(x, y, z);
            return component;
        }

        /// <summary>
        /// The GameObject overload returns the object's Transform, not the object.
        /// </summary>
        static Transform At(GameObject go, float x, float y, float z) => At(go.transform, x, y, z);

        /// <summary>An element's area, locked (inactive) until it is unlocked; its marker shows while the dragon is
        /// elsewhere, and tapping it calls the dragon there.</summary>
        static T Element<T>(CaveElementsView elements, CaveElement id, Transform start, float x, float y, float z, int layer) where T : CaveElementView
        {
            // The element object is named after its id and locked by being made inactive. Its
            // marker is a child placed at the given world point, and a tap on the marker calls the
            // element's SetActive(true).
            var element = Add<T>(elements, id.ToString());
            element.gameObject.SetActive(false);
            element.Id = id;
            element.Set("_areaStartPoint", start);
            var marker = At(Add<CaveInteractableEventTrigger>(element, id + "Marker"), x, y, z);
            marker.gameObject.layer = layer;
            marker.gameObject.AddComponent<BoxCollider>();
            marker.OnInteract.AddListener(() => element.SetActive(true));
            element.AreaActivationObject = marker.gameObject;
            return element;
        }

        /// <summary>The element's path and the mover that carries the dragon along it.</summary>
        static void Path(CaveElementView element, float speed, params Vector3[] points)
        {
            // The mover is a child "PathMover", and its waypoints sit under the element's child
            // "Path".
            var mover = Add<splineMove>(element, "PathMover");
            mover.pathContainer = Waypoints(element.transform, "Path", points);
            mover.speed = speed;
            element.PathMover = mover;
        }

        static PathManager Waypoints(Transform parent, string name, params Vector3[] points)
        {
            // Creates one "Waypoint" child per point, in the order given, at world positions.
            // Passing no points gives an empty waypoint array.
            var path = Add<PathManager>(parent, name);
            path.waypoints = System.Array.ConvertAll(points, p => At(Object("Waypoint", path.transform), p.x, p.y, p.z));
            return path;
        }

        /// <summary>A floating label (one per language) over an object; tapping it dismisses it for good.</summary>
        static CaveInteractableTooltip Tooltip(Transform parent, CaveInteractableElement id, int layer)
        {
            // The tooltip hangs 2.5 local units above its parent. A thin 2×1×0.2 collider on the
            // interactable layer takes the tap, which calls the tooltip's own SetActive.
            var tooltip = Add<CaveInteractableTooltip>(parent, id + "Tooltip");
            tooltip.transform.localPosition = new Vector3(0, 2.5f, 0);
            tooltip.Id = id;
            tooltip.gameObject.layer = layer;
            tooltip.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.2f);
            tooltip.gameObject.AddComponent<CaveInteractableEventTrigger>().OnInteract.AddListener(tooltip.SetActive);
            tooltip.TextObjects = new[]
            {
                new CaveInteractableTooltip.WorldTextObjects { Language = Localization.English, Object = Add<FragmentumDissolveGroup>(tooltip, "English") },
                new CaveInteractableTooltip.WorldTextObjects { Language = Localization.Russian, Object = Add<FragmentumDissolveGroup>(tooltip, "Russian") },
            };
            return tooltip;
        }

        static void Sign(Transform parent, string name, float x, float y, float z, int layer)
        {
            // Each sign starts active, fades both in and out over 0.2, and has a glow particle
            // child.
            var sign = At(Add<CaveQuestItem>(parent, name), x, y, z);
            sign.Active = true;
            sign.gameObject.layer = layer;
            sign.gameObject.AddComponent<BoxCollider>();
            sign.ParticleSystem = Add<ParticleSystem>(sign, "Glow");
            sign.ParticleSystem.gameObject.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material();
            sign.FadeColor = Color.white;
            sign.FadeOutTime = sign.FadeInTime = 0.2f;
        }

        /// <summary>The cave dragon: its view, animator, body and eyes (that take a skin's materials) and state machine, the
        /// navigation that eases it toward its target, and one behaviour per area.</summary>
        static CaveDragonView Dragon(Transform parent)
        {
            // The FSM is added first because the view and every area behaviour hold this same
            // component.
            var dragon = Add<CaveDragonView>(parent, "Dragon");
            var fsm = dragon.gameObject.AddComponent<PlayMakerFSM>();
            // The three upgrade levels grow the scale from 1 to 1.3 to 1.6 and raise the water
            // line from 0.3 to 0.5.
            dragon.Set("_dragonAnimator", dragon.gameObject.AddComponent<Animator>()).Set("_dragonFsm", fsm)
                .Set("_bodyRenderers", new Renderer[] { Add<MeshRenderer>(dragon, "Body") })
                .Set("_eyesRenderers", new Renderer[] { Add<MeshRenderer>(dragon, "Eyes") })
                .Set("_upgrades", new System.Collections.Generic.List<CaveDragonView.CaveDragonUpgradeInfo>
                {
                    new CaveDragonView.CaveDragonUpgradeInfo { Scale = 1, WaterLine = 0.3f },
                    new CaveDragonView.CaveDragonUpgradeInfo { Scale = 1.3f, WaterLine = 0.4f },
                    new CaveDragonView.CaveDragonUpgradeInfo { Scale = 1.6f, WaterLine = 0.5f },
                });
            // The collider starts disabled. Taps reach OnInteractInvoke through the interact
            // trigger only once it is enabled.
            dragon.gameObject.AddComponent<BoxCollider>().enabled = false;
            dragon.gameObject.AddComponent<CaveInteractableEventTrigger>().OnInteract.AddListener(dragon.OnInteractInvoke);
            var navigation = dragon.gameObject.AddComponent<CaveDragonNavigationView>();
            navigation.Dragon = dragon;
            navigation.MovementSmooth = navigation.RotationSmooth = 3;

            var areas = Add<CaveDragonAreasView>(dragon, "Areas");
            // Adds one behaviour per CaveElement, each named by its id and holding the dragon's
            // FSM.
            Behaviour<ArenaDragonBehaviour>(areas, CaveElement.Arena, fsm);
            Behaviour<FoodDragonBehaviour>(areas, CaveElement.Food, fsm);
            Behaviour<LairDragonBehaviour>(areas, CaveElement.Lair, fsm).PathSpeed = 5;
            var pool = Behaviour<PoolDragonBehaviour>(areas, CaveElement.Pool, fsm);
            // The pool behaviour's jump delays, underwater delays and underwater times each range
            // from 2 to 4.
            pool.MinJumpDelay = pool.MinUnderwaterDelay = pool.MinUnderwaterTime = 2;
            pool.MaxJumpDelay = pool.MaxUnderwaterDelay = pool.MaxUnderwaterTime = 4;
            var ring = Behaviour<RingDragonBehaviour>(areas, CaveElement.Circle, fsm);
            ring.PathSpeed = ring.RingFlySpeed = 6;
            ring.MovementSmooth = ring.RotationSmooth = 5;
            ring.gameObject.AddComponent<BoxCollider>().enabled = false;

            // The dragon's state machine: it settles in the area that CurrentAreaID names; when the player picks another
            // area it leaves the current one, walks there on the cave's nav agent and enters it.
            fsm.Fsm.States.Add(new FsmState("Start").With(new TakeArea()).On("FINISHED", "Entering"));
            fsm.Fsm.States.Add(new FsmState("Entering").With(new CallArea((areas, id) => areas.AreaStart(id))).On("ENTERED", "InArea"));
            fsm.Fsm.States.Add(new FsmState("InArea").With(new CallArea((areas, id) => areas.AreaActions(id)), new WatchArea()).On("AREA_CHANGED", "Exiting"));
            fsm.Fsm.States.Add(new FsmState("Exiting").With(new CallArea((areas, id) => areas.AreaExit(id))).On("ENDED", "Moving"));
            // Moving takes CurrentAreaID again before walking, so the dragon heads for the newest
            // choice. The state raises FINISHED only once both actions have finished.
            fsm.Fsm.States.Add(new FsmState("Moving").With(new TakeArea(), new WalkToArea()).On("FINISHED", "Entering"));
            return dragon;
        }

        static T Behaviour<T>(CaveDragonAreasView areas, CaveElement id, PlayMakerFSM fsm) where T : AbstractDragonAreaBehaviour
        {
            // Gives each behaviour its area id and the FSM it reports to.
            return Add<T>(areas, id.ToString()).Set("_id", id).Set("_dragonFsm", fsm);
        }

        // The dragon FSM's actions, as its inspector sets them up (PlayMaker's get/compare variable and call-method actions).
        static int CurrentArea => FsmVariables.GlobalVariables.FindFsmInt("CurrentAreaID").Value;

        /// <summary>The area the dragon heads for becomes its own AreaID.</summary>
        class TakeArea : FsmStateAction
        {
            /// <summary>
            /// Copies the global choice into the FSM's own AreaID and finishes at once.
            /// </summary>
            public override void OnEnter()
            {
                Fsm.Variables.FindFsmInt("AreaID").Value = CurrentArea;
                Finish();
            }
        }

        /// <summary>Calls a CaveDragonAreasView method (AreaStart, AreaActions, AreaExit) with the dragon's AreaID.</summary>
        class CallArea : FsmStateAction
        {
            /// <summary>
            /// The CaveDragonAreasView method to call, given the dragon's AreaID.
            /// </summary>
            readonly System.Action<CaveDragonAreasView, int> _call;

            public CallArea(System.Action<CaveDragonAreasView, int> call)
            {
                _call = call;
            }

            /// <summary>
            /// Looks up the areas view among the dragon's children on every entry, then finishes
            /// straight away.
            /// </summary>
            public override void OnEnter()
            {
                _call(Fsm.GameObject.GetComponentInChildren<CaveDragonAreasView>(), Fsm.Variables.FindFsmInt("AreaID").Value);
                Finish();
            }
        }

        /// <summary>Sends AREA_CHANGED once CurrentAreaID differs from the dragon's AreaID.</summary>
        class WatchArea : FsmStateAction
        {
            /// <summary>
            /// Runs every frame while InArea is active. The event fires as soon as the global
            /// choice differs from AreaID.
            /// </summary>
            public override void OnUpdate()
            {
                if (CurrentArea != Fsm.Variables.FindFsmInt("AreaID").Value)
                    Fsm.Event(new FsmEvent("AREA_CHANGED"));
            }
        }

        /// <summary>Walks the dragon to its AreaID's start point and finishes when the nav agent has arrived.</summary>
        class WalkToArea : FsmStateAction
        {
            /// <summary>
            /// Kept from OnEnter so that OnUpdate can poll it.
            /// </summary>
            CaveDragonNavigationView _navigation;

            public override void OnEnter()
            {
                _navigation = Fsm.GameObject.GetComponent<CaveDragonNavigationView>();
                // Sends the dragon toward the start point of the area stored in AreaID.
                _navigation.MoveToArea(Fsm.Variables.FindFsmInt("AreaID").Value);
            }

            public override void OnUpdate()
            {
                // The action finishes as soon as the navigation reports no movement.
                if (!_navigation.IsNavMoving)
                    Finish();
            }
        }
    }
}
