/*
 * Runs the in-game HUD. Initialize connects the panel to the game status and scene pickup events,
 * resets the buff, timer, coin and crystal widgets, and loads quest or arcade buffs from the
 * selected dragon; Dispose removes those connections. OnEnable and OnDisable separately attach the
 * power-up and tap handlers. A tap is raycast into the scene to reach items or interactable
 * objects. An activated power-up has its cost taken off the crystal and coin displays after a
 * delay, and a failed payment briefly shows a warning widget. VictoryTransition waits for the win
 * sound and pickup animations, then hides HUD widgets and opens the victory panel.
 */
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using ObreMex.SuperInvoke;
using Lean.Touch;
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class MainHUDPanel : PanelView
{
    

    [Header("HUD elements")] public UIFoundItemsPanel ItemsPanel;
    public UIMenuCrystalsIndicator CrystalsPanelAll;
    public UICoinsWidget CoinsWidget;
    public BuffsUIView BuffsView;

    public TimerUIView TimerView;
    public UIMainHudControls Contols;

    public UIObjectsSliderIndicator SliderIndicator;
    
    public UIButton PauseButton;
    public UIControlModeButton ControlModeButton;

    [Header("Widgets")]
    public UIWidget NotEnoughCrystalsWidget;

    public List<RectTransform> WidgetsToHide = new List<RectTransform>(); 
    
    private IItemResource _quest;
    
    public IItemResource Quest
    {
        get { return _quest; }
        // Ignores a repeated value and ignores null. Clearing Quest therefore leaves ItemsPanel
        // showing its last item, and only a new non-null item is pushed to the panel.
        set
        {
            if (_quest == value)
            {
                return;
            }

            _quest = value;
            if (_quest == null)
            {
                return;
            }

            ItemsPanel.SetCurrentItem(_quest);
        }
    }

    private bool _touchInput
    {
        get { return app.model.Game.Player.ControlMode == ControlMode.Joystic; }
    }

    /// <summary>
    /// Stops Initialize from subscribing its events twice; Dispose clears it so the next Initialize
    /// runs in full.
    /// </summary>
    bool _isInitialized;
    
    /// <summary>
    /// The power-up and tap handlers follow the object's enabled state, unlike the status and scene
    /// handlers, which Initialize and Dispose attach and remove.
    /// </summary>
    void OnEnable()
    {
        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivated;
        app.model.Game.PowerUps.OnPowerUpCantBePaid += OnPowerUpCantBePaid;
        LeanTouch.OnFingerTap += OnUserTapHandler;
    }

    void OnDisable()
    {
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivated;
        app.model.Game.PowerUps.OnPowerUpCantBePaid -= OnPowerUpCantBePaid;
        LeanTouch.OnFingerTap -= OnUserTapHandler;
    }

    private void OnPowerUpActivated(IPowerUp powerUp)
    {
        // The cost is read when the delayed action runs, 1.5 s later, and applied as negative
        // amounts. For example, a cost of 3 blue and 10 coins lowers the blue display by 3 and the
        // coins by 10.
        SuperInvoke.Run(() =>
        {
            var cost = app.model.Game.PowerUps.GetPowerUpCost(powerUp.Id, app.model.Game.CurrentDifficulty);
            CrystalsPanelAll.AddCrystals(CrystalTypes.Blue, -cost.Blue);
            CrystalsPanelAll.AddCrystals(CrystalTypes.Red, -cost.Red);
            CrystalsPanelAll.AddCrystals(CrystalTypes.Green, -cost.Green);
            CoinsWidget.AddCoinsCount(-cost.Coins);
        }, 1.5f);
    }

    private void OnPowerUpCantBePaid(IPowerUp powerUp)
    {
        // Killing the tagged job first restarts the 2 s hide timer. Repeated failures therefore
        // keep the widget up until 2 s after the last one, instead of hiding it early.
        SuperInvoke.Kill("not enough crystals");
        NotEnoughCrystalsWidget.ShowWidget();
        SuperInvoke.Run(() =>
        {
            NotEnoughCrystalsWidget.HideWidget();
        }, 2f, "not enough crystals");
    }

    public void OnPauseBtnClick()
    {
        UIManager.ShowUiElement("PauseMenu");
    }

    public void OnGyroClickHandler()
    {
        app.controller.Game.Player.SwitchControlMode();
        ReinitializeGyroButton();
    }

    void ReinitializeGyroButton()
    {
        ControlModeButton.Reinitialize();
    }

    private void OnUserTapHandler(LeanFinger finger)
    {
        Ray ray = Camera.main.ScreenPointToRay(finger.ScreenPosition);
        RaycastHit hit;

        var treasuresLayer = 1 << LayerMask.NameToLayer("TreasuresTap");
        var itemsLayer = 1 << LayerMask.NameToLayer("Items");
        var burningLayer = 1 << LayerMask.NameToLayer("BurningItems");
        
        
        //collider with tap interface
        int layerMask = treasuresLayer | itemsLayer | burningLayer;
        // This ray only reaches the three tap layers and only as far as RaycastRange; the first
        // collider it hits decides what happens.
        if (Physics.Raycast(ray, out hit, app.model.Game.RaycastRange, layerMask))
        {
            var item = hit.collider.gameObject.GetComponentInParent<ItemView>();
            if (item != null)
            {
                print(item.cachedCollider);
            }
            // Only a hit on the item's own cachedCollider counts as a tap. A hit on any other
            // collider ends the handler here, so the interactable check below is skipped too.
            if (item == null || hit.collider != item.cachedCollider)
            {
                return;
            }
            app.view.Game.Scene.OnUserTapItem(item);
        }
        //collider with IInteractable
        int defaultMask = 1 << LayerMask.NameToLayer("Default");
        // After an item tap, a second ray of unlimited range on the Default layer calls Interact
        // on the first object it hits that implements IGameInteractable.
        if(Physics.Raycast(ray, out hit, float.MaxValue, defaultMask))
        {
            var interaction = hit.collider.gameObject.GetInterface<IGameInteractable>();
            if (interaction != null)
            {
                interaction.Interact();
            }
        }
    }

    public void OnShowPanelHandler()
    {
    }

    public override void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;

        // Subscribed once per Initialize; Dispose removes these same three handlers.
        app.model.Game.Status.OnChallengeItemGenerated += OnItemGenerated;
        
        // Shows an item that was already generated before the panel was initialized.
        if (app.model.Game.Status.NextFoundedItem != null)
        {
            ItemsPanel.SetCurrentItem(app.model.Game.Status.NextFoundedItem);
        }

        app.view.Game.Scene.OnCrystalPickedUp += OnCrystallPickedUp;
        app.view.Game.Scene.OnCoinPickedUp += OnCoinPickedUp;

        SetPauseButtonEnabled(true);

        // Setting null leaves ItemsPanel as it is but clears _quest. The next generated item then
        // can't be rejected by the setter as a repeat.
        Quest = null;

        // Visibility of the buff buttons and the slider's mode depends on CurrentGameMode being
        // Quest, while the buff list below is chosen from Status.GameMode.
        var showBuffButtons = app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest;
        
        IEnumerable<PowerUpId> powerUpIds;
        if (app.model.Game.Status.GameMode.code == GameModeModel.Code.Quest)
        {
            powerUpIds = app.model.Game.Dragons.SelectedDragon.Resource.GetQuestBuffs();
        }
        else
        {
            powerUpIds = app.model.Game.Dragons.SelectedDragon.Resource.GetArcadeBuffs();
        }
        
        BuffsView.Initialize(powerUpIds);
        BuffsView.gameObject.SetActive(showBuffButtons);

        TimerView.Initialize();

        CoinsWidget.UpdateCoins();
        CrystalsPanelAll.UpdateAllCrystalsWithoutAnimation();

        SliderIndicator.Initialize(showBuffButtons);

        // Runs after the OnChallengeItemGenerated subscription above, so a newly generated item
        // can reach Quest through OnItemGenerated.
        app.model.Game.Status.GenerateNextFoundedItem();

        // Turns back on the widgets that VictoryTransition or HideWidgets switched off in an
        // earlier round.
        foreach (var widget in WidgetsToHide)
        {
            widget.gameObject.SetActive(true);
        }
        CrystalsPanelAll.gameObject.SetActive(true);

        ReinitializeGyroButton();

        // Hides the crystal warning at once, in case it was still showing from the last round.
        NotEnoughCrystalsWidget.Hide(0f);
    }

    /// <summary>
    /// Can run without a prior Initialize, for example from OnDestroy. Removing a handler that was
    /// never added has no effect on a C# event.
    /// </summary>
    public void Dispose()
    {
        _isInitialized = false;

        TimerView.ShowImmediatly();

        app.controller.Game.Timer.StopTimer();

        // Clearing _quest lets the first item of the next round pass the setter's repeat check.
        Quest = null;

        ItemsPanel.Dispose();

        if (app.model.Game.Status != null)
        {
            app.model.Game.Status.OnChallengeItemGenerated -= OnItemGenerated;
        }
        app.view.Game.Scene.OnCrystalPickedUp -= OnCrystallPickedUp;
        app.view.Game.Scene.OnCoinPickedUp -= OnCoinPickedUp;
        NotEnoughCrystalsWidget.Hide(0f);
    }

    public void VictoryTransition()
    {
        SetPauseButtonEnabled(false);
        StartCoroutine(VictoryCoroutine());
    }
    
    public void UpdateCrystals()
    {
        CrystalsPanelAll.UpdateAllCrystalsWithoutAnimation();
    }

    /// <summary>
    /// Uses realtime waits throughout, so the sequence still moves on when the time scale is 0.
    /// After a 3 s pause it waits for the items, crystal and coin animations in turn, checking each
    /// once per frame-length wait. It then waits 1.5 s more before hiding the HUD widgets.
    /// </summary>
    IEnumerator VictoryCoroutine()
    {
        app.controller.Sounds.PlaySoundAndForget("LevelWin");
        
        yield return new WaitForSecondsRealtime(3f);
        
        while (ItemsPanel.coinsAnimationPlaying)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        while (CrystalsPanelAll.isAnimationPlaying)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        while (CoinsWidget.isAnimationPlaying)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        
        //wait before start animation
        yield return new WaitForSecondsRealtime(1.5f);
        
        foreach (var widget in WidgetsToHide)
        {
            widget.gameObject.SetActive(false);
        }

        // The victory panel is opened first and then given the current game status to display.
        var victoryScreen = app.view.Panels.GetPanel<VictoryResultPanel>();
        app.controller.Panels.OpenPanel(victoryScreen);
        victoryScreen.Initialize(app.model.Game.Status);
    }

    public void HideWidgets()
    {
        foreach (var widget in WidgetsToHide)
        {
            widget.gameObject.SetActive(false);
        }

        CrystalsPanelAll.gameObject.SetActive(false);
    }
    
    public void ShowWidgets()
    {
        foreach (var widget in WidgetsToHide)
        {
            widget.gameObject.SetActive(true);
        }

        CrystalsPanelAll.gameObject.SetActive(true);
    }

    void OnItemGenerated(IItemResource item)
    {
        Quest = item;
    }
    
    private void OnCrystallPickedUp(CrystalItemView itemView, int count)
    {
        // Converts the pickup's world position to a canvas point with the main camera, so the
        // counter animation starts where the item was on screen.
        var position = itemView.cachedTransform.position.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        CrystalsPanelAll.SetCrystalCountAnimated(itemView, count, position);
    }
    
    private void OnCoinPickedUp(CoinItemView itemView, int count)
    {
        var position = itemView.cachedTransform.position.ToCanvasPoint(Camera.main, app.view.Panels.CanvasRect);
        CoinsWidget.PickUpCoinsAnimation(itemView.transform, count, position, () => { });
    }

    public void SetPauseButtonEnabled(bool isEnabled)
    {
        // Pause is turned on and off through the contents of showElements, not by disabling the
        // button: when pause is off, the list stays empty.
        PauseButton.showElements.Clear();
        if (isEnabled)
        {
            PauseButton.showElements.Add("PauseMenu");
        }
    }

    /// <summary>
    /// Runs Dispose when the panel is destroyed; the power-up and tap handlers were already removed
    /// in OnDisable.
    /// </summary>
    private void OnDestroy()
    {
        Dispose();
    }
}
