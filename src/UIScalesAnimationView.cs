/*
 * Runs a two-stage balance-scale reward animation. Initialize loads the counters and lowers the
 * displayed coin total by the coins about to be earned. Animate then starts a coroutine that tips
 * the left jug and pours the timer value into the left cup as trash while the timer counts down.
 * Only if that value beats the stored best result does it tip the right jug and pour the
 * difference into the right cup as coins. Every wait and number tween here runs on unscaled time,
 * so the sequence plays while Time.timeScale is 0. Reset, CompleteTotalCoinsTween and
 * SetParticlesActive let callers cut the sequence short, skip the total count, or hide the
 * particles and mute the sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine.UI;
using System;
using DG.Tweening;
using BeautifulDissolves;
using System.Linq;
using DarkTonic.MasterAudio;

public class UIScalesAnimationView : View<App>
{
	[Header("UI")]
	public Text TimerText;
	public Text CoinsCountText;
	public Text TrashCountText;
	public UICoinsWidget TotalCoinsWidget;
	public UIRewardCell RewardCell;
	public Dissolve CenterImage;

	[Header("Scales")]
	public UIScalesBeamAnimationView Beam;

	[Header("Jugs")]
	public UIScalesJugAnimationView LeftJug;
	public UIScalesJugAnimationView RightJug;

	[Header("Cups")]
	public UIScalesCupAnimationView LeftCup;
	public UIScalesCupAnimationView RightCup;

	[Header("Durations")]
	public List<ParticlesDurationInfo> Durations = new List<ParticlesDurationInfo>();

	[Serializable]
	public class ParticlesDurationInfo
	{
		public int MinParticles;
		public int MaxParticles;
		public float Duration;

		/// <summary>
		/// The range is half-open: with MinParticles 0 and MaxParticles 10, counts 0 to 9 match and
		/// 10 does not, so neighbouring bands can share a bound without overlapping.
		/// </summary>
		public bool Contains(int count)
		{
			return MinParticles <= count && MaxParticles > count;
		}
	}

	[Header("Debug")]
	public bool AnimateOnStart;
	public int DebugCount;
	public int DebugBestResult;

	/// <summary>
	/// The best result from Initialize decides whether the right stage runs and how many coins it
	/// earns; Reset sets it back to 0.
	/// </summary>
	int _bestResult;
	int _timer;
	/// <summary>
	/// Each counter setter writes through to its label, so a DOTween animating the property updates
	/// the on-screen number on every step.
	/// </summary>
	int timer
	{
		get
		{
			return _timer;
		}
		set
		{
			_timer = value;
			TimerText.text = value.ToString();
		}
	}

	int _coins;
	int coins
	{
		get
		{
			return _coins;
		}
		set
		{
			_coins = value;
			if (CoinsCountText != null)
			{
				CoinsCountText.text = value.ToString();
			}
		}
	}

	int _trash;
	int trash
	{
		get
		{
			return _trash;
		}
		set
		{
			_trash = value;
			TrashCountText.text = value.ToString();
		}
	}

	int _totalCoins;
	/// <summary>
	/// Every change goes through SetCoinsCount with true, while Initialize calls it once with false
	/// and then writes _totalCoins directly.
	/// </summary>
	int totalCoins
	{
		get
		{
			return _totalCoins;
		}
		set
		{
			_totalCoins = value;
			if (TotalCoinsWidget != null)
			{
				TotalCoinsWidget.SetCoinsCount(value, true);
			}
		}
	}

	void Start()
	{
		if (!AnimateOnStart)
		{
			return;
		}
		Initialize(DebugCount, DebugBestResult);
		Animate(() => { });
	}

	/// <summary>
	/// Adds each emitted batch to both the shown coin count and the total.
	/// </summary>
	void OnRightJugEmit(int count)
	{
		coins += count;
		totalCoins += count;
	}

	/// <summary>
	/// Each batch moves count units from the timer to trash, so timer plus trash stays at the
	/// starting timer value.
	/// </summary>
	void OnLeftJugEmit(int count)
	{
		timer -= count;
		trash += count;
	}


	/// <summary>
	/// Must run before Animate, which reads the timer set here. Example: with 100 coins owned,
	/// timerSeconds 30 and bestResult 10, the widget shows 100 - max(30 - 10, 0) = 80, and the
	/// right stage later tweens it up by 20 back to 100. The beam is set with duration 0 from trash
	/// 0 against bestResult, so a positive best result tilts it fully to that side at once.
	/// </summary>
	public void Initialize(int timerSeconds, int bestResult)
	{
		timer = timerSeconds;
		trash = 0;
		coins = bestResult;
		_bestResult = bestResult;
		RightCup.ObjectsCount = bestResult;
		int coinsCount = app.model.Data.Currency.GetCoins() - Mathf.Max(timerSeconds - bestResult, 0);
		TotalCoinsWidget.SetCoinsCount(coinsCount, false);
		_totalCoins = coinsCount;
		if (RewardCell != null && RewardCell.RewardDissolve != null)
		{
			if (RewardCell.IsPrize)
			{
				RewardCell.RewardDissolve.Value = 1f;
			}
			else
			{
				RewardCell.RewardDissolve.Value = 0f;
			}
		}
	
		CenterImage.Value = _bestResult > 0 ? 0f : 1f;
		Beam.UpdateAngle (trash, bestResult, 0f);
	}

	/// <summary>
	/// Stopping the coroutine means a pending callback is never called. Subviews return to their
	/// start, and the number tweens are completed so the counters jump to their targets; the
	/// counters themselves are reloaded only by Initialize.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		_bestResult = 0;
		_isForceStopped = false;
		Beam.Reset();
		LeftCup.Reset();
		RightCup.Reset();
		LeftJug.Reset();
		RightJug.Reset();
		CompleteNumberTweens();
	}

	/// <summary>
	/// Stops whichever sounds the last run started. Each handle holds only its most recent play, so
	/// _scalesMoveResult refers to the right-stage move sound once that stage has begun.
	/// </summary>
	void OnDisable()
	{
		if (_scalesCenterResult != null)
		{
			_scalesCenterResult.ActingVariation.Stop(false, false);
		}
		if (_scalesLeftResult != null)
		{
			_scalesLeftResult.ActingVariation.Stop(false, false);
		}
		if (_scalesMoveResult != null)
		{
			_scalesMoveResult.ActingVariation.Stop(false, false);
		}
		if (_scalesRightResult != null)
		{
			_scalesRightResult.ActingVariation.Stop(false, false);
		}
	}

	/// <summary>
	/// Mutes whole sound groups rather than single variations, and only for handles the coroutine
	/// has already set.
	/// </summary>
	void MuteSounds()
	{
		if (_scalesCenterResult != null)
		{
			MasterAudio.MuteGroup(_scalesCenterResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesLeftResult != null)
		{
			MasterAudio.MuteGroup(_scalesLeftResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesMoveResult != null)
		{
			MasterAudio.MuteGroup(_scalesMoveResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesRightResult != null)
		{
			MasterAudio.MuteGroup(_scalesRightResult.ActingVariation.SoundGroupName, true);
		}
	}

	void UnmuteSounds()
	{
		if (_scalesCenterResult != null)
		{
			MasterAudio.UnmuteGroup(_scalesCenterResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesLeftResult != null)
		{
			MasterAudio.UnmuteGroup(_scalesLeftResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesMoveResult != null)
		{
			MasterAudio.UnmuteGroup(_scalesMoveResult.ActingVariation.SoundGroupName, true);
		}
		if (_scalesRightResult != null)
		{
			MasterAudio.UnmuteGroup(_scalesRightResult.ActingVariation.SoundGroupName, true);
		}
	}

	PlaySoundResult _scalesCenterResult;
	PlaySoundResult _scalesLeftResult;
	PlaySoundResult _scalesMoveResult;
	PlaySoundResult _scalesRightResult;

	/// <summary>
	/// The current timer value, set by Initialize, is the amount the left jug pours.
	/// </summary>
	public void Animate(Action callback)
	{
		StartCoroutine(AnimationCoroutine(timer, callback));
	}

	IEnumerator AnimationCoroutine(int timerSeconds, Action callback)
	{
		yield return StartCoroutine(EmissionCoroutine(timerSeconds, callback));
	}

	IEnumerator EmissionCoroutine(int timerSeconds, Action callback)
	{
		ParticlesDurationInfo leftDurationInfo = Durations.FirstOrDefault(d => d.Contains(timerSeconds));
		float leftDuration = leftDurationInfo != null ? leftDurationInfo.Duration : 5f;
		yield return new WaitForSecondsRealtime(1f);

		// As in Initialize, the reward cell and its dissolve may be missing.
		bool hasRewardDissolve = RewardCell != null && RewardCell.RewardDissolve != null;
		// The center sound plays only when either dissolve value is above 0, that is, when there
		// is something to reverse-dissolve.
		if ((hasRewardDissolve && RewardCell.RewardDissolve.Value > 0f) || CenterImage.Value > 0f)
		{
			_scalesCenterResult = app.controller.Sounds.PlaySound("Game", "GA-ScalesCenter");
		}
		if (hasRewardDissolve)
		{
			RewardCell.RewardDissolve.TriggerReverseDissolve();
		}
		CenterImage.TriggerReverseDissolve();

		LeftJug.RotateDown(3f);
		yield return new WaitForSecondsRealtime(1f);
		LeftJug.Emit(timerSeconds, leftDuration);

		_scalesLeftResult = app.controller.Sounds.PlaySoundForTime("Game", "GA-ScalesLeft", leftDuration + 0.5f);
		yield return new WaitForSecondsRealtime(0.5f);
		// The overlapping animations are scaled off leftDuration: with 5 seconds the cup fills in
		// 4, the timer runs to 0 over 5.5 and the beam settles over 6, while the coroutine waits
		// 5.5 before tipping the jug back.
		TweenTimer(timerSeconds, leftDuration * 1.1f);
		Beam.UpdateAngle (timerSeconds, _bestResult, leftDuration * 1.2f);
		_scalesMoveResult = app.controller.Sounds.PlaySound("Game", "GA-ScalesMove");
		LeftCup.AnimateFilling (timerSeconds, leftDuration * 0.8f);
		yield return new WaitForSecondsRealtime(leftDuration + 0.5f);

		LeftJug.RotateUp(3f);
		yield return new WaitForSecondsRealtime(2f);

		// With no improvement on the best result, the right jug never pours and the callback is
		// called here.
		if (timerSeconds <= _bestResult)
		{
			callback();
			yield break;
		}

		// Example: a timer of 30 against a best of 10 earns 20 coins, and that count also picks
		// the right-stage duration band.
		int earnedCoins = timerSeconds - _bestResult;
		ParticlesDurationInfo rightDurationInfo = Durations.FirstOrDefault(d => d.Contains(earnedCoins));
		float rightDuration = rightDurationInfo != null ? rightDurationInfo.Duration : 5f;

		RightJug.RotateDown(3f);
		if (TotalCoinsWidget != null)
		{
			TotalCoinsWidget.ScaleIn();
		}
		yield return new WaitForSecondsRealtime(1f);
		RightJug.Emit(earnedCoins, rightDuration);

		_scalesRightResult = app.controller.Sounds.PlaySoundForTime("Game", "GA-ScalesRight", rightDuration + 0.5f);
		yield return new WaitForSecondsRealtime(0.5f);

		// The right-side tweens and waits follow rightDuration, as the particles and sound do.
		TweenCoins (Mathf.Max (timerSeconds - _bestResult, 0), rightDuration * 1.1f);
		// Passing the timer value for both sides levels the beam, since UpdateAngle treats equal
		// counts as the start rotation.
		Beam.UpdateAngle (timerSeconds, timerSeconds, rightDuration);
		_scalesMoveResult = app.controller.Sounds.PlaySound("Game", "GA-ScalesMove");
		RightCup.AnimateFilling (timerSeconds, rightDuration * 0.8f);
		yield return new WaitForSecondsRealtime(rightDuration + 0.5f);

		if (TotalCoinsWidget != null)
		{
			TotalCoinsWidget.ScaleOut();
		}

		RightJug.RotateUp(3f);
		// The callback fires before the trailing 3-second wait, so callers are not held up by it.
		callback();

		yield return new WaitForSecondsRealtime(3f);
	}

	void TweenTimer(int timerSeconds, float duration)
	{
		// Both tweens start together over the same duration: the timer falls to 0 while trash
		// climbs to timerSeconds.
		_timerTween = DOTween.To(() => timer, t => timer = t, 0, duration).SetUpdate(true);
		_trashTween = DOTween.To(() => trash, t => trash = t, timerSeconds, duration).SetUpdate(true);
	}

	Tween _timerTween;
	Tween _trashTween;

	/// <summary>
	/// Example: a best of 10 and 20 earned coins send coins from 10 to 30, and the total rises by
	/// 20 from its current value unless CompleteTotalCoinsTween was called this round.
	/// </summary>
	void TweenCoins(int earnedCoins, float duration)
	{
		// The total is captured once, so the tween's target is fixed when it starts.
		int totalBefore = totalCoins;
		_coinsTween = DOTween.To(() => coins, t => coins = t, _bestResult + earnedCoins, duration).SetUpdate(true);
		if (!_isForceStopped)
		{
			_totalCoinsTween = DOTween.To(() => totalCoins, t => totalCoins = t, totalBefore + earnedCoins, duration).SetUpdate(true);
		}
	}

	Tween _coinsTween;
	Tween _totalCoinsTween;

	/// <summary>
	/// Complete jumps each tween to its end value, so the counters show their final numbers instead
	/// of freezing mid-count.
	/// </summary>
	void CompleteNumberTweens()
	{
		if (_timerTween != null)
		{
			_timerTween.Complete();
		}
		if (_trashTween != null)
		{
			_trashTween.Complete();
		}
		if (_coinsTween != null)
		{
			_coinsTween.Complete();
		}
		if (_totalCoinsTween != null)
		{
			_totalCoinsTween.Complete();
		}
	}

	bool _isForceStopped;
	public void CompleteTotalCoinsTween()
	{
		if (_totalCoinsTween != null)
		{
			_totalCoinsTween.Complete();
		}
		// Reset clears this flag, so only the current round skips the total tween.
		_isForceStopped = true;
	}

	/// <summary>
	/// Toggles both jugs' particle objects together with muting or unmuting the groups of the
	/// sounds played so far.
	/// </summary>
	public void SetParticlesActive(bool isActive)
	{
		if (!isActive)
		{
			LeftJug.Particles.gameObject.SetActive(false);
			RightJug.Particles.gameObject.SetActive(false);
			MuteSounds();
		}
		else
		{
			LeftJug.Particles.gameObject.SetActive(true);
			RightJug.Particles.gameObject.SetActive(true);
			UnmuteSounds();
		}
	}

}
