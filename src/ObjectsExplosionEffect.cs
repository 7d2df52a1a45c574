/*
 * Bursts a number of prefab coins out of this object's position after a delay. Each coin gets a
 * random rotation, a random target inside the min/max box and a random duration. Once its tween is
 * 80% done, it is handed to ExplosionCoin.Pickup. All timing uses unscaled time, so the effect
 * runs while the game is paused.
 */
using System.Collections;
using DG.Tweening;
using thelab.mvc;
using UnityEngine;


public class ObjectsExplosionEffect : View<App> {
    public GameObject Prefab;
    public int TestCount;
    public Vector3 MinMovementVector;
    public Vector3 MaxMovementVector;
    public float MinMovementDuration;
    public float MaxMovementDuration;
    public Ease ExplosionEase;

    [ContextMenu("Test")]
    public void Test()
    {
        Emit(TestCount, 0);
    }

    public void Emit(int count, float delay)
    {
        StartCoroutine(DelayedEmit(count, delay));
    }

    private IEnumerator DelayedEmit(int count, float delay)
    {
        // Realtime wait, so a zero time scale cannot stall the burst.
        yield return new WaitForSecondsRealtime(delay);

        // The sound plays once per burst, not once per coin.
        app.controller.Sounds.PlaySoundAndForget("Game", "GA-CoinsBlow");
        for (var i = 0; i < count; i++)
        {
            // Only the first coin keeps its particle effect, so a burst shows one effect however
            // many coins it has.
            Instantiate(i == 0);
        }
    }

    private void Instantiate(bool effectEnabled)
    {
        // This call resolves to Unity's Object.Instantiate, not the bool overload, and parents the
        // copy to this transform so local coordinates are relative to the emitter.
        var go = Instantiate(Prefab, transform);
        var tr = go.transform;
        tr.localPosition = Vector3.zero;
        tr.localRotation = Random.rotation;
        go.SetActive(true);
        var coin = go.GetComponent<ExplosionCoin>();
        if (coin)
        {
            coin.Effect.SetActive(effectEnabled);
        }

        // Each axis is drawn on its own. For example, min (-1,0,-1) and max (1,2,1) gives a target
        // anywhere in that box.
        var finishMovement = new Vector3(
            Random.Range(MinMovementVector.x, MaxMovementVector.x),
            Random.Range(MinMovementVector.y, MaxMovementVector.y),
            Random.Range(MinMovementVector.z, MaxMovementVector.z));

        var duration = Random.Range(MinMovementDuration, MaxMovementDuration);

        // SetUpdate(true) makes the tween ignore the time scale.
        var tweener = tr.DOLocalMove(finishMovement, duration)
            .SetUpdate(true)
            .SetEase(ExplosionEase);

        tweener.OnUpdate(() =>
        {
            // Fires partway through the move. With duration 1.5 the handoff happens at 1.2 s, and
            // Kill(false) stops the tween where it is instead of snapping it to its end.
            if (tweener.fullPosition >= duration * 0.8f)
            {
                if (coin)
                {
                    coin.Pickup();
                }

                tweener.Kill(false);
            }
        });
    }
}
