/*
 * Keeps a canvas spot pointing toward the current world target. It fades in while shown and fades
 * out when hidden or when there is no target. At game start it subscribes to the status's
 * challenge-item event, and each generated item's scene object becomes the target. At game end it
 * unsubscribes and hides. Each frame, Update projects the target through the main camera into
 * viewport coordinates, clamps it inside a margin and scales it to this rect, then moves and
 * rotates the spot there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

/// <summary>
/// Унаследованные от мирового вьюхи классы не должны взаимодействовать ни с кем извне.
/// Подписка на события, взаимодействие с контроллерами и моделью поддерживается только из мирового вьюхи.
/// Для взаимодействия с нестандартными классами, вывести из вьюхи публичные методы, а из них взаимодействуем с не вью классами.
/// При необходимости, спрашивать у разработчиков.
/// </summary>
public class TargetSpot : View<App>
{
    /// <summary>
    /// Read by Update every frame; while it is null the spot fades out.
    /// </summary>
    public Transform CurrentTarget;
    public RectTransform SpotTransform;
    public float spotOffset;


    /// <summary>
    /// Distance in anchored units at or above which the spot jumps straight to its target instead
    /// of gliding.
    /// </summary>
    public float TeleportThreshold = 25;

    private bool showed;


    Vector3 spotPosition;
    Vector2 spotDirection;
    RectTransform rectTransform;
    Image spotImage;
    Color spotImageColor;
    Rect viewportRect;

    Vector2 targetPosition;

    public override void Awake()
    {
        base.Awake();
        app.model.Game.OnGameStartEvent += OnGameStart;

        app.model.Game.OnGameEndEvent += OnGameEnd;
    }

    private void OnGameStart(GameModel.GameStatus gameStatus)
    {
        gameStatus.OnChallengeItemGenerated += OnNextTargetActivated;
    }

    private void OnGameEnd(GameModel.GameStatus obj)
    {

        app.model.Game.Status.OnChallengeItemGenerated -= OnNextTargetActivated;
        Hide();
    }
   

    /// <summary>
    /// Changes only the target; whether the spot is drawn still depends on Show and Hide. Throws
    /// when the model item has no instantiated scene object.
    /// </summary>
    private void OnNextTargetActivated(IItemResource item)
    {
        var instantiatedItem = app.view.Game.Scene.InstantiatedByModel(item);
        if (instantiatedItem == null)
            throw new System.Exception("Cannot find instantiated scene object of " + item.GetIdentifier());
        UpdateTarget(instantiatedItem.cachedTransform);

    }

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        spotImage = SpotTransform.GetComponent<Image>();
        spotImageColor = spotImage.color;

        viewportRect = new Rect(0, 0, 1, 1);
        // The spot therefore starts hidden and stays invisible until Show is called.
        Hide();
    }

    public void Show()
    {
        showed = true;
    }

    public void Show(Transform target)
    {
        Show();
        UpdateTarget(target);
    }

    public void Hide()
    {
        showed = false;
    }

    public void UpdateTarget(Transform target)
    {
        CurrentTarget = target;
    }

    void Update()
    {
        // Nothing below runs while hidden or untargeted, so the spot keeps its last position and
        // only its alpha falls.
        if (!showed || CurrentTarget == null)
        {
            setImageAlpha(0f);
            return;
        }

        spotPosition = getViewportPos(CurrentTarget.position);
        print(spotPosition);
        // A point behind the camera has negative z and a mirrored viewport x. Mirroring x back
        // about the middle keeps the spot on the target's real side.
        if (spotPosition.z < 0) spotPosition.x = 1f - spotPosition.x;

        setImageAlpha(1f);

        // Clamping to 0.1–0.9 keeps the spot inside a 10% margin, so an off-screen target pins it
        // to the matching edge of that margin.
        spotPosition.x = Mathf.Clamp(spotPosition.x, 0.1f, 0.9f);
        spotPosition.y = Mathf.Clamp(spotPosition.y, 0.1f, 0.9f);

        var rectSize = new Vector2(rectTransform.rect.width, rectTransform.rect.height);

        // Maps viewport space onto a centre-origin frame: for a rect of 800×600 and a clamped
        // point (0.9, 0.5), (720, 300) − (400, 300) = (320, 0).
        targetPosition = Vector2.Scale(spotPosition, rectSize) - rectSize / 2f;
        // spotDirection still holds the previous frame's spot position, so the offset pulls the
        // spot back toward the centre along last frame's direction. On the first frame it is zero,
        // and normalizing zero adds no offset.
        targetPosition -= spotDirection.normalized * spotOffset;

        // Large changes snap at once; smaller ones are left to the glide below.
        if (Vector2.Distance(SpotTransform.anchoredPosition, targetPosition) >= TeleportThreshold)
        {
            SpotTransform.anchoredPosition = targetPosition;
        }
        spotDirection = getSpotDirection();
        // Glides at most 200 anchored units per second, so a 100-unit gap closes in half a second.
        SpotTransform.anchoredPosition = Vector2.MoveTowards(SpotTransform.anchoredPosition, targetPosition, Time.deltaTime * 200f);
        // Turns the spot's local up axis away from the centre: at (320, 0), Atan2 gives 0°, and
        // minus 90° leaves up pointing along +x toward the edge.
        SpotTransform.localEulerAngles = Vector3.forward * (Mathf.Atan2(SpotTransform.anchoredPosition.y, SpotTransform.anchoredPosition.x) * Mathf.Rad2Deg - 90f);
    }

    float getToTargetDot()
    {
        return Vector3.Dot(getToTargetDirection(), Camera.main.transform.forward);
    }

    float getToTargetAngle()
    {
        return Vector3.Angle(getToTargetDirection(), Camera.main.transform.forward);
    }

    Vector3 getToTargetDirection()
    {
        return (CurrentTarget.position - Camera.main.transform.position).normalized;
    }

    void setImageAlpha(float targetValue)
    {
        spotImageColor = spotImage.color;
        // Alpha moves 4 per second, so a full fade takes a quarter of a second. The colour is
        // re-read each call, so changes made elsewhere to its other channels are kept.
        spotImageColor.a = Mathf.MoveTowards(spotImageColor.a, targetValue, Time.deltaTime * 4f);
        spotImage.color = spotImageColor;
    }

    bool isTargetVisible(Vector2 viewportPos)
    {
        return viewportRect.Contains(viewportPos);
    }

    Vector3 getViewportPos(Vector3 worldPos)
    {
        return Camera.main.WorldToViewportPoint(worldPos);
    }

    Vector2 getSpotDirection()
    {
        return SpotTransform.anchoredPosition;
    }
}
