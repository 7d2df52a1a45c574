/*
 * Fills the current location with the game's item views and handles picking them up. When the
 * scene model begins initialization, Initialize requests spawn points. A coroutine then places
 * challenge items, trash and unfound treasures over several frames and tells the scene controller
 * when it is done. Every placed item joins a shared list, and the list's size against the expected
 * count gives LoadingProgress. Tap handling awards coins or crystals, removes items from the list,
 * raises pick-up events and records treasure points as found. Deinitialize stops the coroutine,
 * destroys the tracked objects and drops the crystal-spawn subscription.
 */
using UnityEngine;
using thelab.mvc;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class SceneView : View<App>
{
    [System.Serializable]
    public class LocationsByGameMode
    {
        public GameModeModel.Code GameMode;
        public Location[] Locations;
    }

    /// <summary>
    /// Each event starts with an empty handler, so invoking it or calling GetInvocationList works
    /// even with no subscribers.
    /// </summary>
    public event System.Action<IEnumerable<ItemView>> OnItemsUpdated = a => { };
    public event System.Action<ItemView> OnItemPickedUp = a => { };
    public event System.Action<CrystalItemView, int> OnCrystalPickedUp = (a, b) => { };
    public event System.Action<CoinItemView, int> OnCoinPickedUp = (a, b) => { };


    public GameObject ExplosionEffect;
    private List<ItemView> InstantiatedObjects = new List<ItemView>();

    private int _itemsCount;

    public float LoadingProgress
    {
        get
        {
            // With 10 expected items and 4 placed this gives 0.4; when nothing is expected it
            // reports 0 instead of dividing by zero.
            return _itemsCount == 0 ? 0 : (float)InstantiatedObjects.Count / (float)_itemsCount;
        }
    }
    public Location CurrentLocation
    {
        get
        {
            return CurrentLocationModel.SceneObject;
        }
    }

    public LocationModel CurrentLocationModel
    {
        get
        {
            return app.model.Game.Scene.Locations.CurrentLocation;
        }
    }

    public void DeactivatePreviewMode()
    {
    }

    public void ActivatePreviewMode()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // Subscribed in Awake, so Initialize runs each time the scene model begins initialization.
        app.model.Game.Scene.OnInitializationBegin += Initialize;
    }

    /// <summary>
    /// Kept so that Deinitialize can unsubscribe SpawnCrystal from the same status.
    /// </summary>
    GameModel.GameStatus _status;

    public void Initialize(GameModel.GameStatus gameStatus)
    {
        print("Initialize scene");
        // Without a location scene object, nothing is spawned, no crystal spawning is subscribed
        // and CompleteInitialization is never reached from here.
        if (CurrentLocation == null)
        {
            return;
        }

        _status = gameStatus;

        int challengesCount = gameStatus.ChallengeItems.Count() + gameStatus.TrashItems.Count();
        DifficultyTreasuresData treasuresData = app.model.Data.Treasures.GetDifficultyTreasuresData(gameStatus.GameMode.code, gameStatus.Location.Location, gameStatus.Difficulty.Number);

        var notFoundedIds = treasuresData.GetNotFoundedPoints().Select(p => p.id);
        var treasuresPoints = CurrentLocation.GetTreasuresPoints(notFoundedIds);
        // The expected total is challenge items plus trash plus unfound treasure points; for
        // example 5 + 3 + 2 = 10.
        _itemsCount = challengesCount + treasuresData.GetNotFoundedPoints().Count();
        CurrentLocation.SpawnPoints(challengesCount, (points) =>
        {
            // The callback receives the spawn points, and any instantiation still running is
            // stopped before a new one starts.
            StopAllCoroutines();
            StartCoroutine(ObjectsInstantiateCoroutine(gameStatus, points.ToList(), treasuresPoints.ToList(), treasuresData));
        }, true, notFoundedIds);
        gameStatus.OnCrystalSpawned += SpawnCrystal;
    }

    private IEnumerator ObjectsInstantiateCoroutine(GameModel.GameStatus gameStatus, List<SpawnPointView> objectsPoints, List<SpawnPointView> treasuresPoints, DifficultyTreasuresData treasuresData)
    {
        TimeDebuger.DebugMessage("Start objects instantiation");
        bool coversEnabled = app.model.Data.Configuration.General.IsCoversEnabled;

        // Waiting for the end of the frame between stages spreads the placement over several
        // frames.
        yield return new WaitForEndOfFrame();
      
        // Challenge items take points 0 to n-1 and trash takes the points after them; each loop
        // stops when points run out. With 4 challenge items, 3 trash and 6 points, the third trash
        // item would need point 6, so the loop stops.
        for(int i = 0; i < gameStatus.ChallengeItems.Count; i++)
        {
            var itemView = gameStatus.ChallengeItems[i].GetView();
            if (objectsPoints.Count <= i)
            {
                break;
            }
            var spawnPoint = objectsPoints[i];

            ConfigureItem(itemView, spawnPoint, coversEnabled);
        }
        TimeDebuger.DebugMessage("Objects instantiated");

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < gameStatus.TrashItems.Count; i++)
        {
            var itemView = gameStatus.TrashItems[i].GetView();
            if (objectsPoints.Count <= i + gameStatus.ChallengeItems.Count)
            {
                break;
            }
            var spawnPoint = objectsPoints[i + gameStatus.ChallengeItems.Count];

            ConfigureItem(itemView, spawnPoint, coversEnabled);
        }
        TimeDebuger.DebugMessage("Trash instantiated");

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < treasuresPoints.Count; i++)
        {

            // The i-th unfound treasure record pairs with the i-th treasure point. Coins use a
            // random coin item and other types a crystal of that type.
            PointTreasuresData treasureData = treasuresData.GetNotFoundedPoints().ElementAtOrDefault(i);
            var itemView = treasureData.type == CrystalTypes.Coin ? gameStatus.Coins.GetRandomItemsCount(1).FirstOrDefault().GetView() : gameStatus.Crystals.GetCrystalOfType(treasureData.type).GetView();
            var spawnPoint = treasuresPoints[i];
            var treasureItemView = itemView as GameTreasureItemView;
            // Storing the point id lets a later pick-up mark this point as found through
            // SetTreasureAsFounded.
            treasureItemView.PointId = treasureData.id;
            ConfigureItem(itemView, spawnPoint, coversEnabled);
            if (treasureData.type != CrystalTypes.Coin)
            {
                itemView.gameObject.name = "Crystal" + i;
            }
        }

        OnItemsUpdated(InstantiatedObjects);
        TimeDebuger.DebugMessage("Treasures instantiated");
        TimeDebuger.DebugMessage("End objects instantiation");

        // Reached only after all three stages have placed their items.
        app.controller.Game.Scene.CompleteInitialization();
        yield return new WaitForEndOfFrame();
    }

    private void ConfigureItem(ItemView itemView, SpawnPointView spawnPoint, bool coversEnabled)
    {
        // Moves the item to the spawn point, parents it under the location, links the point,
        // activates the item and optionally adds its cover.
        var tr = itemView.transform;
        tr.position = spawnPoint.cachedTransform.position;
        tr.SetParent(CurrentLocation.transform);
        itemView.SpawnPoint = spawnPoint;
        itemView.gameObject.SetActive(true);
        if (coversEnabled)
        {
            itemView.InitializeCover();
        }

        // An item already in the list is only logged here and is then added a second time.
        if (InstantiatedObjects.Any(o => o == itemView))
        {
            Debug.Log("FUUUU");
        }

        InstantiatedObjects.Add(itemView);
    }

    public void SpawnCrystal(SpawnPointView spawnPoint)
    {
        // Picks one random crystal; if none is available, nothing is spawned. Unlike
        // ConfigureItem, this neither activates the object nor adds a cover, but it does show the
        // spawn point.
        var crystal = app.model.Game.ItemsModelByType(ItemType.Crystals).GetRandomItemsCount(1).FirstOrDefault();
        if (crystal == null) return;
        var crystalView = crystal.GetView() as CrystalItemView;
        var tr = crystalView.transform;
        tr.position = spawnPoint.cachedTransform.position;
        tr.SetParent(CurrentLocation.transform);
        crystalView.SpawnPoint = spawnPoint;
        crystalView.SpawnPoint.Show();
        crystalView.SpawnedOnStart = false;
        // No treasure point holds it, so its pick-up marks none as found.
        crystalView.PointId = -1;
        InstantiatedObjects.Add(crystalView);
    }

    public void Deinitialize()
    {
        // An instantiation still running would go on filling the cleared list.
        StopAllCoroutines();
        foreach (ItemView item in InstantiatedObjects)
        {
            // Entries whose objects were already destroyed compare equal to null in Unity and are
            // skipped.
            if (item == null)
            {
                continue;
            }
            Destroy(item.gameObject);
        }
        InstantiatedObjects.Clear();
        CurrentLocation.Dispose();

        if (_status != null)
        {
            _status.OnCrystalSpawned -= SpawnCrystal;
        }

        _status = null;
    }

    /// <summary>
    /// An item can be picked if it is the next required item, or if it is any crystal or coin. It
    /// also needs a clear line: a ray from the camera toward it, within RaycastRange, must hit the
    /// item's own collider first.
    /// </summary>
    public bool CanPickItem(ItemView item)
    {
        if (item == null || app.model.Game.Status == null) return false;
        if (InstantiatedByModel(app.model.Game.Status.NextFoundedItem) != item)
        {
            if (item.ObjectType != ItemType.Crystals && item.ObjectType != ItemType.Coins) return false;
        }

        // Each mask sets the bit of one layer; the inverted union below makes the ray ignore these
        // three layers.
        int notCheckMask = 1 << LayerMask.NameToLayer("TreasuresCheck");
        int notCheckMask2 = 1 << LayerMask.NameToLayer("PickCollider");
        int notCheckMask3 = 1 << LayerMask.NameToLayer("Dragons");

        Vector3 cameraPosition = app.view.Game.Player.PlayerCamera.transform.position;

        RaycastHit hit;
        if (Physics.Raycast(cameraPosition, item.cachedTransform.position - cameraPosition,
                out hit, app.model.Game.RaycastRange, ~(notCheckMask | notCheckMask2 | notCheckMask3)))
        {
            if (hit.collider != item.cachedCollider)
            {
                return false;
            }

        }
        else
        {
            return false;
        }

        return true;
    }

    public void OnUserTapItem(ItemView item)
    {
        // For the next required item, configured coins are awarded and the next item is generated.
        // The item is then removed from the list, an explosion emits count particles, and the item
        // is hidden and destroyed. The last item ends the game as a win; any other has a crystal
        // spawned at its point. The crystal and coin checks below still run afterwards.
        if (InstantiatedByModel(app.model.Game.Status.NextFoundedItem) == item)
        {
            var count = app.model.Data.Configuration.Objects.GetCoinsForItem(app.model.Game.Status.Difficulty.Number, app.model.Game.CurrentGameMode.code);
            app.controller.Data.Currency.AddCoins(count);
            Extensions.InvokeEventSafely(OnItemPickedUp.GetInvocationList(), new object[] { item });
            app.model.Game.Status.GenerateNextFoundedItem();

            if (InstantiatedObjects.Contains(item))
            {
                InstantiatedObjects.Remove(item);
                OnItemsUpdated(InstantiatedObjects);
            }

            var effect = Instantiate(ExplosionEffect, item.transform.position, Quaternion.identity);
            effect.SetActive(true);
            var itemExplosion = effect.GetComponent<ObjectsExplosionEffect>();
            itemExplosion.Emit(count, 1f);
            item.SpawnPoint.Hide();
            item.Destroy();
            if (app.model.Game.Status.IsLastItem(item.name))
            {
                app.controller.Game.EndGame(GameResult.Win);
                item.AddUnscaledParticle();
            }
            else
            {
                app.controller.Game.Scene.SpawnCrystal(item.SpawnPoint);
            }
        }

        if (item.ObjectType == ItemType.Crystals)
        {
            CrystalItemView crystalItem = item as CrystalItemView;
            if (crystalItem == null)
            {
                throw new System.Exception(string.Format("Cannot convert {0} item to CrystalItemView", item.Name));
            }

            // Crystals collected equal the multiplier rounded up, so a multiplier of 1.5 gives 2.
            var count = Mathf.CeilToInt(app.model.Game.Status.Multiplier);
            app.controller.Game.Scene.CollectCrystal(crystalItem.Type, count);
            Extensions.InvokeEventSafely(OnCrystalPickedUp.GetInvocationList(), new object[] { crystalItem, count });

            // Matching by game object removes every list entry for that object.
            if (InstantiatedObjects.Any(i => i.gameObject == item.gameObject))
            {
                InstantiatedObjects.RemoveAll(i => i.gameObject == item.gameObject);
                OnItemsUpdated(InstantiatedObjects);
            }
            if (item.SpawnPoint != null)
            {
                item.SpawnPoint.Hide();
            }
            item.cachedCollider.enabled = false;
            // Moving the visible part to the Dragons layer puts it in a layer that CanPickItem's
            // raycast ignores.
            crystalItem.ObjectToHide.layer = LayerMask.NameToLayer("Dragons");
            crystalItem.Effect.SetActive(true);
            // Records the point as found in the treasures data for the current mode, location and
            // difficulty.
            SetTreasureAsFounded(crystalItem.PointId);
            return;
        }

        if (item.ObjectType == ItemType.Coins)
        {
            CoinItemView itemView = item as CoinItemView;
            if (itemView == null)
            {
                throw new System.Exception(string.Format("Cannot convert {0} item to CoinItemView", item.Name));
            }
            // Coins are 10 times the multiplier rounded up, so a multiplier of 1.2 gives 20.
            var count = 10 * Mathf.CeilToInt(app.model.Game.Status.Multiplier);
            app.controller.Game.Scene.CollectCoin(count);
            Extensions.InvokeEventSafely(OnCoinPickedUp.GetInvocationList(), new object[] { itemView, count });

            InstantiatedObjects.RemoveAll(i => i.gameObject == item.gameObject);
            OnItemsUpdated(InstantiatedObjects);
            if (item.SpawnPoint != null)
            {
                item.SpawnPoint.Hide();
            }
            item.cachedCollider.enabled = false;
            itemView.ObjectToHide.layer = LayerMask.NameToLayer("Dragons");
            itemView.Effect.SetActive(true);
            SetTreasureAsFounded(itemView.PointId);

            return;
        }
    }

    private void SetTreasureAsFounded(int pointId)
    {
        var gameStatus = app.model.Game.Status;
        // Without a game status, nothing is recorded.
        if (gameStatus == null) return;
        app.model.Data.Treasures.SetPointAsFounded(gameStatus.GameMode.code, gameStatus.Location.Location, gameStatus.Difficulty.Number, pointId);
    }

    public ItemView InstantiatedByModel(IItemResource item)
    {
        if (item == null)
        {
            return null;
        }
        // Returns the first tracked item whose Name equals the resource's identifier, or null if
        // none matches.
        return InstantiatedObjects.FirstOrDefault(o => o.Name == item.GetIdentifier());
    }

    private void Start()
    {
        // Each game start subscribes the handler below to that game's challenge-item generation.
        app.model.Game.OnGameStartEvent += OnGameStartHandler;
    }

    private void OnGameStartHandler(GameModel.GameStatus status)
    {
        status.OnChallengeItemGenerated += OnChallengeItemGeneratedHandler;
    }

    private void OnChallengeItemGeneratedHandler(IItemResource item)
    {
    }
}
