// The _entry scene: the App root with its model, view and controller objects and the inspector
// references the code reads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        public const string Name = "_entry";

        /// <summary>
        /// Builds the whole _entry hierarchy under one App object: the model tree first, then the
        /// controller tree, then the view tree, and last each issue's part builder. All of them
        /// receive the same App, so a part can reach anything the three trees attached. A partial
        /// part with no implementing declaration has no effect when called.
        /// </summary>
        public static void Build()
        {
            var app = Object("App").AddComponent<App>();
            BuildModel(Add<AppModel>(app, "Model"));
            BuildController(Add<AppController>(app, "Controller"));
            BuildView(Add<AppView>(app, "View"));
            BuildLevelParts(app);
            BuildPlayParts(app);
            BuildControlParts(app);
            BuildShopParts(app);
            BuildMailParts(app);
            BuildDragonParts(app);
            BuildRouletteParts(app);
            BuildCaveParts(app);
            BuildTutorialParts(app);
            BuildSettingsParts(app);
            BuildEffectParts(app);
            BuildBuffParts(app);
        }

        // Each issue's additions to _entry, in a file of its own (EntryScene.<Part>.cs).
        static partial void BuildLevelParts(App app);
        static partial void BuildPlayParts(App app);
        static partial void BuildControlParts(App app);
        static partial void BuildShopParts(App app);
        static partial void BuildMailParts(App app);
        static partial void BuildDragonParts(App app);
        static partial void BuildRouletteParts(App app);
        static partial void BuildCaveParts(App app);
        static partial void BuildTutorialParts(App app);
        static partial void BuildSettingsParts(App app);
        static partial void BuildEffectParts(App app);
        static partial void BuildBuffParts(App app);

        /// <summary>
        /// Builds two subtrees, Data and Game, followed by a flat set of service models and a
        /// Platform subtree. Every config model shares the single Configuration loaded on the next
        /// line.
        /// </summary>
        static void BuildModel(AppModel model)
        {
            // Unity's Resources.Load returns null when no asset named Configuration lies under a
            // Resources folder. That null is then handed to every config model in BuildConfig.
            var config = Resources.Load<Configuration>("Configuration");

            var data = Add<DataModel>(model, "Data");
            data.GameProgress = Add<GameProgressDataModel>(data);
            data.Currency = Add<CurrencyDataModel>(data);
            data.Gallery = Add<GalleryDataModel>(data);
            data.Settings = Add<SettingsDataModel>(data);
            // The same "mouse_dragon" id is passed both as the DragonsData's first argument and as
            // the only DragonData's id. Likewise "mouse_skin_1" appears in the skin array and as
            // the last argument. These strings have to stay in step.
            data.Dragons = Add<DragonsDataModel>(data).Set("_testData", new DragonsData("mouse_dragon",
                new List<DragonData> { new DragonData("mouse_dragon", new[] { "mouse_skin_1" }, "mouse_skin_1") }));
            data.Buffs = Add<PowerUpsDataModel>(data);
            data.Covers = Add<ItemsCoversDataModel>(data);
            data.Treasures = Add<TreasuresDataModel>(data);
            data.Cave = Add<CaveDataModel>(data);
            data.Tutorial = Add<TutorialDataModel>(data);
            data.EasterEggs = Add<EasterEggsDataModel>(data);
            // BuildConfig returns the ConfigModel it was given, so its result can be assigned here
            // directly.
            data.Configuration = BuildConfig(Add<ConfigModel>(data), config);
            data.Mail = Add<SmtpMailModel>(data);

            var game = Add<GameModel>(model, "Game");
            var scene = Add<SceneModel>(game);
            scene.Locations = Add<LocationsModel>(scene);
            // The members are named by plain strings, so they must match what GameModel declares;
            // type checking will not catch a rename. The game-mode list is an empty array with
            // zero modes, not null.
            game.Set("m_SceneModel", scene)
                .Set("m_Player", Add<PlayerModel>(game))
                .Set("gameModes", new GameModeModel[0])
                .Set("itemsModels", BuildItems(game))
                .Set("_powerUps", Add<PowerUpsModel>(game))
                .Set("_timer", Add<GameTimerModel>(game))
                .Set("_rewards", Add<RewardsModel>(game).Set("_path", "Rewards"))
                .Set("_roulette", Add<RouletteModel>(game));
            // Dragons and Covers get a "_path" in the same way as the Rewards model above, but
            // they are assigned through public members instead of Set.
            game.Dragons = Add<DragonsModel>(game).Set("_path", "Dragons");
            game.Covers = Add<ItemsCoversModel>(game).Set("_path", "Covers");

            Add<CaveModel>(model);
            Add<PanelsModel>(model);
            // ScenesModel is told which scene is the UI scene through UIScene.Name.
            Add<ScenesModel>(model).Set("_uiScene", UIScene.Name);
            // The FPS HUD component is created under the model object and handed to SettingsModel,
            // which holds it.
            Add<SettingsModel>(model).Set("_fpsHUD", Add<HUDFPS>(model));
            Add<SoundsModel>(model);
            // The ads, analytics, notifications and purchases models hang under PlatformModel, not
            // directly under the app model.
            var platform = Add<PlatformModel>(model);
            Add<AdsModel>(platform);
            Add<AnalyticsModel>(platform);
            Add<NotificationsModel>(platform);
            Add<PurchasesModel>(platform);
            Add<TutorialModel>(model);
        }

        /// <summary>One item set per ItemType, catalogues under Resources/Items; trash comes last.</summary>
        static ItemsModel[] BuildItems(GameModel game)
        {
            // Alphabet items take their letters per language from LettersPath, so their single
            // resources path is null. English and Russian each map to their own folder.
            var alphabet = Items<AlphabetItemsModel>(game, ItemType.Alphabet, null, ResourceModel.ResourceType.AlphabetItem, "Alphabet");
            alphabet.ViewPrefab = Resources.Load<AlphabetItemView>("Views/AlphabetItem");
            alphabet.LettersPath.Add(new AlphabetItemsModel.LettersPathInfo { Localization = Localization.English, Path = "Items/Alphabet/English" });
            alphabet.LettersPath.Add(new AlphabetItemsModel.LettersPathInfo { Localization = Localization.Russian, Path = "Items/Alphabet/Russian" });
            // Trash gets no localize key because its name is null, and it is tied to
            // Locations.World1.
            var trash = Items<TrashItemsModel>(game, ItemType.Alphabet, "Items/Trash", ResourceModel.ResourceType.Trash, null);
            trash.ViewPrefab = Resources.Load<TrashItemView>("Views/TrashItem");
            trash.Location = Locations.World1;
            // The array order is alphabet first, then the five sprite sets, crystals and coins,
            // with trash last.
            return new ItemsModel[] {
                alphabet,
                Sprites(game, ItemType.Animals, ResourceModel.ResourceType.AnimalsItem, "Digits"),
                Sprites(game, ItemType.Fruits, ResourceModel.ResourceType.FruitsItem, "Fruits"),
                Sprites(game, ItemType.Sweets, ResourceModel.ResourceType.CandiesItem, "Candies"),
                Sprites(game, ItemType.Flowers, ResourceModel.ResourceType.FlowersItem, "Flowers"),
                Sprites(game, ItemType.Cars, ResourceModel.ResourceType.CarsItem, "Cars"),
                Items<CrystalsItemsModel>(game, ItemType.Crystals, "Items/Crystals", ResourceModel.ResourceType.Crystall, null),
                Items<ObjectsItemsModel>(game, ItemType.Coins, "Items/Coins", ResourceModel.ResourceType.Coin, null),
                trash
            };
        }

        /// <summary>
        /// The resources path is "Items/" plus the enum name, and all sprite sets share the
        /// ItemSprite view prefab. For example, ItemType.Cars gives "Items/Cars" with the key
        /// "Game/Objects types/Cars".
        /// </summary>
        static SpriteItemsModel Sprites(GameModel game, ItemType code, ResourceModel.ResourceType type, string name)
        {
            var items = Items<SpriteItemsModel>(game, code, "Items/" + code, type, name);
            items.ViewPrefab = Resources.Load<ItemSpriteView>("Views/ItemSprite");
            return items;
        }

        /// <summary>
        /// The child object is named from the code, so ItemType.Crystals gives "Crystals items". A
        /// null name leaves the localize key null; otherwise the key is the name under
        /// "Game/Objects types/".
        /// </summary>
        static T Items<T>(GameModel game, ItemType code, string path, ResourceModel.ResourceType type, string name) where T : ItemsModel
        {
            var items = Add<T>(game, code + " items");
            items.code = code;
            return items.Set("_resourcesPath", path).Set("_resourceType", type)
                .Set("_localizeKey", name == null ? null : "Game/Objects types/" + name);
        }

        /// <summary>
        /// Each section is a child of configModel and holds the same Configuration. Objects and
        /// game modes first get their own sub-sections and are then hung on configModel. Cave and
        /// roulette receive the config as "_newConfig" rather than "_configFile", and configModel
        /// itself holds it as "_newConfig" too.
        /// </summary>
        static ConfigModel BuildConfig(ConfigModel configModel, Configuration config)
        {
            var objects = Add<ObjectsConfigModel>(configModel).Set("_configFile", config)
                .Set("_shells", Add<ShellsConfigModel>(configModel).Set("_configFile", config))
                .Set("_crystals", Add<CrystalsConfigModel>(configModel).Set("_configFile", config));
            var gameModes = Add<GameModesConfigModel>(configModel).Set("_configFile", config)
                .Set("_arcade", Add<ArcadeConfigModel>(configModel).Set("_configFile", config))
                .Set("_quest", Add<QuestConfigModel>(configModel).Set("_configFile", config));
            return configModel
                .Set("_general", Add<GeneralConfigModel>(configModel).Set("_configFile", config))
                .Set("_objects", objects)
                .Set("_buffs", Add<PowerUpsConfigModel>(configModel).Set("_configFile", config))
                .Set("_dragons", Add<DragonsConfigModel>(configModel).Set("_configFile", config))
                .Set("_locations", Add<LocationsConfigModel>(configModel).Set("_configFile", config))
                .Set("_time", Add<TimeConfigModel>(configModel).Set("_configFile", config))
                .Set("_gameModes", gameModes)
                .Set("_cave", Add<CaveConfigModel>(configModel).Set("_newConfig", config))
                .Set("_roulette", Add<RouletteConfigModel>(configModel).Set("_newConfig", config))
                .Set("_newConfig", config);
        }

        /// <summary>
        /// Mirrors the model: a Game subtree, a Platform subtree, the service controllers,
        /// DataController with its per-data controllers, and last PanelsController.
        /// </summary>
        static void BuildController(AppController controller)
        {
            var game = Add<GameController>(controller, "Game");
            game.Set("m_SceneController", Add<SceneController>(game))
                .Set("m_PlayerController", Add<PlayerController>(game))
                .Set("_roulette", Add<RouletteController>(game));
            // Timer and Covers are set through public members; the other game controllers above
            // are set by member name.
            game.Timer = Add<GameTimerController>(game);
            game.Covers = Add<ItemsCoversController>(game);

            var platform = Add<PlatformController>(controller);
            platform.Notifications = Add<NotificationsController>(platform);
            platform.Purchases = Add<PurchasesController>(platform);
            platform.Ads = Add<AdsController>(platform);
            platform.Analytics = Add<AnalyticsController>(platform);

            Add<ScenesController>(controller);
            Add<SettingsController>(controller);
            Add<SoundsController>(controller);
            Add<TutorialController>(controller);
            Add<CaveController>(controller);
            Add<PowerUpsController>(controller);
            var data = Add<DataController>(controller);
            Add<CurrencyController>(data);
            Add<ProgressController>(data);
            Add<GalleryController>(data);
            Add<DragonsController>(data);
            Add<PowerUpsDataController>(data);
            Add<CaveDataController>(data);
            // The preload panel is parented to the controller root, not to the PanelsController,
            // which only holds a reference to it.
            Add<PanelsController>(controller).Set("_preloadPanel", BuildPreloadPanel(controller.transform));
        }

        /// <summary>
        /// Builds the game view with its player, and the panels view with its canvas and UI camera.
        /// </summary>
        static void BuildView(AppView view)
        {
            var game = Add<GameView>(view, "Game");
            // The player waits inactive until GameView starts a game.
            var player = Add<PlayerView>(game, "Player");
            // The player is deactivated before the character controller and camera are added, so
            // it is built up while inactive.
            player.gameObject.SetActive(false);
            var controller = player.gameObject.AddComponent<PlayerCharacterController>();
            // The Head camera is a child of the player and serves as the character controller's
            // camera.
            controller.cam = Add<Camera>(player, "Head");
            player.Set("_firstPersonController", controller);
            // TurnedAroundSphere is not added here, so the lookup depends on it already being on
            // the player object. If it is missing, rotator is null and the next line throws.
            var rotator = player.GetComponent<TurnedAroundSphere>();
            rotator.SphereCenter = player.transform;
            // Both rotation axes turn the head camera, while the sphere's centre is the player
            // itself.
            rotator.XRotationTransform = rotator.YRotationTransform = controller.cam.transform;
            // GameView receives its scene, player, power-ups and dragon factory through member
            // names.
            game.Set("m_SceneView", Add<SceneView>(game))
                .Set("m_PlayerView", player)
                .Set("m_PowerUps", Add<PowerUpsView>(game))
                .Set("m_Dragons", Add<DragonsViewFactory>(game));

            // The Canvas and its RectTransform sit on the Panels object itself, and the UI camera
            // is a child of it.
            var panels = Add<PanelsView>(view, "Panels");
            panels.Canvas = panels.gameObject.AddComponent<Canvas>();
            panels.CanvasRect = panels.gameObject.AddComponent<RectTransform>();
            panels.UICamera = Add<Camera>(panels, "UICamera");
        }

        /// <summary>The loading screen, held by PanelsController: a fading panel with a progress bar.</summary>
        static PreloadPanel BuildPreloadPanel(Transform parent)
        {
            // Both widgets rely on UIWidget bringing a CanvasGroup. With alpha 0 they start
            // invisible, and the progress bar, a child of the panel widget, is hidden with it.
            var preload = Add<PreloadPanel>(parent);
            preload.PanelWidget = Add<UIWidget>(preload, "Panel");
            preload.PanelWidget.GetComponent<CanvasGroup>().alpha = 0;
            preload.Proggressbar = Add<Slider>(preload.PanelWidget, "Progressbar");
            preload.BlockWidget = Add<UIWidget>(preload, "Block");
            preload.BlockWidget.GetComponent<CanvasGroup>().alpha = 0;
            preload.SceneLoading = 1;
            return preload;
        }
    }
}
