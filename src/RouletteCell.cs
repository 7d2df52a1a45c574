/*
 * Shows one roulette reward in a cell. Initialize stores the cell data, then switches which of
 * four scene objects are active: an empty marker, a skin picture, or a coins/crystals icon with
 * its count. The RoulettePanel on the same object is cached in Awake and exposed to callers.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

[RequireComponent(typeof(RoulettePanel))]
public class RouletteCell : MonoBehaviour
{
    private RoulettePanel _cachedRoulettePanel;

    private RouletteCellData _data;
    
    [SerializeField] [Header("View scene objects:")] private Image _skinImage;

    [SerializeField] private Image _crystalAndCoinsImage;

    [SerializeField] private Text _countText;

    [SerializeField] private Image _emptyImage;

    public RoulettePanel RoulettePanelCached
    {
        get { return _cachedRoulettePanel; }
    }

    public RouletteCellData Data
    {
        get { return _data; }
    }
    
    private void CacheRoulettePanel()
    {
        _cachedRoulettePanel = GetComponent<RoulettePanel>();
    }
    
    private void Awake()
    {
        CacheRoulettePanel();
    }

    public void Initialize(RouletteCellData data)
    {
        _data = data;

        InitializeView();
    }

    private void InitializeView()
    {
        // An empty cell returns here, before Data.Data is read.
        if (Data.IsEmpty)
        {
            ActiveEmptyView();
            return;
        }

        // A reward type not listed here leaves the objects as they were. Each as-cast gives null
        // when the runtime type does not match, and the view method then returns without changing
        // anything.
        switch (Data.Data.Type)
        {
            case RewardResource.RewardType.Coins:
                ActiveCoinsView(Data.Data as CoinsRewardResource); 
                break;
            case RewardResource.RewardType.Skin:
                ActiveSkinView(Data.Data as SkinRewardResource); 
                break;
            case RewardResource.RewardType.Crystals:
                ActiveCrystalView(Data.Data as CrystalsRewardResource);
                break;
        }
    }

    private void ActiveEmptyView()
    {
        // Each view method sets all four objects, so switching from any earlier view leaves
        // nothing stale visible.
        _emptyImage.gameObject.SetActive(true);
        _countText.gameObject.SetActive(false);
        _crystalAndCoinsImage.gameObject.SetActive(false);
        _skinImage.gameObject.SetActive(false);
    }
    
    private void ActiveSkinView(SkinRewardResource res)
    {
        // On null the previous view stays active.
        if (res == null)
        {
            return;
        }

        _emptyImage.gameObject.SetActive(false);
        _countText.gameObject.SetActive(false);
        _crystalAndCoinsImage.gameObject.SetActive(false);
        _skinImage.gameObject.SetActive(true);

        _skinImage.sprite = res.Sprite;
    }

    private void ActiveCrystalView(CrystalsRewardResource res)
    {
        if (res == null)
        {
            return;
        }

        _emptyImage.gameObject.SetActive(false);
        _countText.gameObject.SetActive(true);
        _crystalAndCoinsImage.gameObject.SetActive(true);
        _skinImage.gameObject.SetActive(false);

        _crystalAndCoinsImage.sprite = res.Sprite;
        _countText.text = res.Count.ToString();
    }

    /// <summary>
    /// Same layout as the crystal view; only the resource type differs.
    /// </summary>
    private void ActiveCoinsView(CoinsRewardResource res)
    {
        if (res == null)
        {
            return;
        }

        _emptyImage.gameObject.SetActive(false);
        _countText.gameObject.SetActive(true);
        _crystalAndCoinsImage.gameObject.SetActive(true);
        _skinImage.gameObject.SetActive(false);

        _crystalAndCoinsImage.sprite = res.Sprite;
        _countText.text = res.Count.ToString();
    }
}
