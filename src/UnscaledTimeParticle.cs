/*
 * Runs a ParticleSystem independently of Time.timeScale. Awake makes the system loop for the
 * "Shell" tag, turns off play-on-awake for the "Explosion" tag, and moves the start delay into
 * Delay. When enabled, a system not tagged "Shell" is stopped, waits Delay real seconds and plays.
 * After that, Update steps it by hand using unscaled delta time. A "Shell" system is instead
 * restarted by Update whenever it is not playing.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UnscaledTimeParticle : MonoBehaviour
{
    private ParticleSystem _particleSystem;
    public ParticleSystem ParticleSystemCached
    {
        get
        {
            if (_particleSystem == null) { _particleSystem = GetComponent<ParticleSystem>(); }
            return _particleSystem;
        }
    }
    public float Delay { get; private set; }

    private bool _isSimulateDelayEnded;
    private bool _isPlayingDelayEnded;

    private void Awake()
    {
        _isSimulateDelayEnded = false;
        _isPlayingDelayEnded = false;
        ParticleSystemCached.playOnAwake = IsPlayOnAwake;
        ParticleSystemCached.loop = IsLoop;
        // Awake runs before the first OnEnable, so Delay is already set when the coroutine reads
        // it.
        SetDelay();
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (IsSimulated)
        {
            // With restart false, Simulate advances from the current state by real time, so the
            // effect keeps moving while timeScale is 0.
            ParticleSystemCached.Simulate(Time.unscaledDeltaTime, false, false);
        }
        else
        {
            if (IsPlaying && (ParticleSystemCached.isPlaying == false))
            {
                ParticleSystemCached.Play(true);
            }
        }
    }

    private void OnEnable()
    {
        // Start simulate if it is not playing
        if (IsPlaying == false)
        {
            StartCoroutine(SimulateCoroutine());
        }
    }

    private bool IsLoop
    {
        get
        {
            return gameObject.tag == "Shell";
        }
    }

    private bool IsPlayOnAwake
    {
        get
        {
            return gameObject.tag != "Explosion";
        }
    }

    private bool IsSimulated
    {
        get
        {
            return _isSimulateDelayEnded;
        }
    }

    private bool IsGamePaused
    {
        get
        {
            return Mathf.Abs(Time.timeScale) <= float.Epsilon;
        }
    }

    private bool IsPlaying
    {
        get
        {
            return gameObject.tag == "Shell";
        }
    }

    private IEnumerator SimulateCoroutine()
    {
        // Cleared on each start, so Update does not step the system during a new delay.
        _isSimulateDelayEnded = false;
        ParticleSystemCached.Stop(true);

        yield return new WaitForSecondsRealtime(Delay);

        ParticleSystemCached.Play(true);

        _isSimulateDelayEnded = true;
    }

    private void SetDelay()
    {
        Delay = ParticleSystemCached.startDelay;
        // The system's own delay is zeroed so it does not also wait; SimulateCoroutine applies the
        // delay once, in real time.
        ParticleSystemCached.startDelay = 0.0f;
    }
}
