using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Cave treasures: every SpawnIntervalHours a new set of coins and crystals is placed on random
/// award points and saved, so uncollected ones are back on the next visit. A tapped treasure pays
/// its coins or crystals and raises OnCoinPickedUp or OnCrystallPickedUp.
/// </summary>
public class CaveAwardsView : View<App>
{
    public event Action<TreasureItemView, int> OnCrystallPickedUp = (a, b) => { };
    public event Action<TreasureItemView, int> OnCoinPickedUp = (a, b) => { };

    [SerializeField] private SpawnPointView[] _points;

    public int AwardsCount = 3;
    public float SpawnIntervalHours = 24f;
    public int CoinsCount = 10;
    public int CrystalsCount = 1;

    private Dictionary<TreasureItemView, CaveAwardPointData> _treasures = new Dictionary<TreasureItemView, CaveAwardPointData>();

    private void Start()
    {
        if (DateTime.Now >= app.model.Data.Cave.GetNextAwardSpawnTime())
        {
            GenerateAwards();
        }

        foreach (var award in app.model.Data.Cave.GetAwardsPointsIndexes())
        {
            SpawnAward(award);
        }
    }

    private void OnEnable()
    {
        LeanTouch.OnFingerTap += OnUserTapHandler;
    }

    private void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnUserTapHandler;
    }

    /// <summary>
    /// Replaces the saved awards with a new set and schedules the next one with a notification.
    /// </summary>
    private void GenerateAwards()
    {
        var types = new[] { CrystalTypes.Coin, CrystalTypes.Red, CrystalTypes.Blue, CrystalTypes.Green };
        var awards = Enumerable.Range(0, _points.Length)
            .OrderBy(i => UnityEngine.Random.value)
            .Take(AwardsCount)
            .Select(i => new CaveAwardPointData(i, types.GetRandomElement()))
            .ToList();
        app.model.Data.Cave.SetAwardsPointsIndexes(awards);

        DateTime nextTime = DateTime.Now.AddHours(SpawnIntervalHours);
        app.model.Data.Cave.SetNextAwardSpawnTime(nextTime);
        app.controller.Platform.Notifications.ScheduleCaveTreasuresNotification(nextTime);
    }

    private void SpawnAward(CaveAwardPointData award)
    {
        IItemResource resource = award.type == CrystalTypes.Coin
            ? app.model.Game.ItemsModelByType(ItemType.Coins).GetRandomItem()
            : ((CrystalsItemsModel)app.model.Game.ItemsModelByType(ItemType.Crystals)).GetCrystalOfType(award.type);

        TreasureItemView treasure = ((TreasureItemResource)resource).GetCaveTreasureView();
        treasure.cachedTransform.SetParent(_points[award.id].cachedTransform);
        treasure.cachedTransform.localPosition = Vector3.zero;
        treasure.cachedTransform.localRotation = Quaternion.identity;
        treasure.ObjectToHide.SetActive(true);

        _treasures.Add(treasure, award);
    }

    /// <summary>
    /// Taps are ignored while the altar menu is open, like the HUD's own tap handling.
    /// </summary>
    private void OnUserTapHandler(LeanFinger finger)
    {
        if (app.view.Cave.AltarView.MenuOpener.IsMenuShowed) return;

        Ray ray = Camera.main.ScreenPointToRay(finger.ScreenPosition);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        TreasureItemView treasure = hit.collider.GetComponentInParent<TreasureItemView>();
        if (treasure != null && _treasures.ContainsKey(treasure))
        {
            PickUp(treasure);
        }
    }

    private void PickUp(TreasureItemView treasure)
    {
        CaveAwardPointData award = _treasures[treasure];
        _treasures.Remove(treasure);
        app.model.Data.Cave.SetAwardsPointsIndexes(app.model.Data.Cave.GetAwardsPointsIndexes().Where(a => a.id != award.id));

        if (award.type == CrystalTypes.Coin)
        {
            app.controller.Data.Currency.AddCoins(CoinsCount);
            OnCoinPickedUp(treasure, CoinsCount);
        }
        else
        {
            app.controller.Data.Currency.AddCrystals(award.type, CrystalsCount);
            OnCrystallPickedUp(treasure, CrystalsCount);
        }

        treasure.DoDestroy();
    }
}
