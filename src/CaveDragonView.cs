/*
 * Cave-specific dragon view that picks its scale and water line from a serialized upgrade table.
 * It also exposes its Animator and a lazily cached Collider, and raises OnInteract when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using HutongGames.PlayMaker;
using UnityEngine;

public class CaveDragonView : DragonView {

    public UnityEngine.Transform DragonRoot;

    public float WaterLine { get; private set; }

    /// <summary>
    /// Starts with an empty handler, so Invoke works when there are no subscribers.
    /// </summary>
    public event Action<CaveDragonView> OnInteract = a => { };
    
    public UnityEngine.Animator DragonAnimator {
        get { return _dragonAnimator; }
    }

    [SerializeField] private PlayMakerFSM _dragonFsm;

    [Serializable]
    public class CaveDragonUpgradeInfo {
        public float Scale;
        public float WaterLine;
    }

    [SerializeField]
    private List<CaveDragonUpgradeInfo> _upgrades = new List<CaveDragonUpgradeInfo>();
    
    public override void Initialize(DragonModel dragon) {
        base.Initialize(dragon);

        // Integer division halves the upgrade factor; for example, factor 5 selects table entry 2.
        var upgrade = app.model.Game.Dragons.GetUpgradeFactor(dragon.Resource.GetDragonType()) / 2;
        _dragonAnimator.SetInteger("DragonTypeID", (int) dragon.Resource.GetDragonType());

        SetUpgrade(upgrade);
    }

    public void SetUpgrade(int upgrade) {
        _upgrade = upgrade;
        // An index outside the table returns null and leaves scale and WaterLine unchanged, though
        // GetUpgrade still reports the new value.
        var upgradeInfo = _upgrades.ElementAtOrDefault(upgrade);
        if (upgradeInfo == null) {
            return;
        }
        cachedTransform.localScale = Vector3.one * upgradeInfo.Scale;
        WaterLine = upgradeInfo.WaterLine;
    }

    public int GetUpgrade() {
        return _upgrade;
    }

    public void FixPosition() {
    }

    private int _upgrade;

    private Collider _cachedCollider;
    public Collider cachedCollider {
        get {
            if (_cachedCollider == null) {
                _cachedCollider = gameObject.GetComponent<Collider>();
            }
            return _cachedCollider;
        }
    }

    private void OnDestroy() {
        // Notifies the FSM and stops MasterAudio sounds attached to this transform.
        _dragonFsm.SendEvent("ON_DESTROY");
        MasterAudio.StopAllSoundsOfTransform(cachedTransform);
    }

    public void OnInteractInvoke() {
        OnInteract.Invoke(this);
    }
}
