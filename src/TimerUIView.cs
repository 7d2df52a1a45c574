/*
 * Displays the game timer as whole seconds and plays an alert each time the shown second changes
 * below a threshold for the mode. It follows the timer model's change event and ends the game as a
 * loss when the timer ends. Burn runs a sequence: explosion, a delay, the effects, a duration,
 * then Hide, which turns the text black with a white outline. Show and Reset undo this.
 */
using UnityEngine.UI;
using UnityEngine;
using thelab.mvc;
using System.Collections;
using BeautifulDissolves;

public class TimerUIView : View<App> {

	#region Serialized Fields

	[SerializeField]
	private Text _timerText;

	[SerializeField]
	private Outline _textOutline;

	[HeaderAttribute("Burn animation")]

	public TimerUIEffectsView Effects;

	public GameObject ExplosionEffect;

	public float BurnDuration;

    public float BurnDelay;

    [HeaderAttribute("Sounds")]
    public string AlertSound = "GA-TimerLow";

    #endregion

    #region Fields

    /// <summary>
    /// This starts at 0, so a first value that rounds up to 0 leaves the text unchanged.
    /// </summary>
    private int _currentTimerSeconds;

    private Dissolve _timerDissolve;

    private Animator _cachedAnimator;

    private Color _textColor;

	#endregion

	#region Properties

	private float TimerTime => app.model.Game.Timer.CurrentTimerTime;

	#endregion

	public override void Awake () {
		base.Awake();
		// Kept so that Show and Reset can undo the black text of a burn.
		_textColor = _timerText.color;
		app.model.Game.Timer.OnTimerChanged += SetSeconds;
		app.model.Game.Timer.OnTimerEnded += OnTimerEnded;
	}

	private void OnDestroy () {
        app.model.Game.Timer.OnTimerChanged -= SetSeconds;
		app.model.Game.Timer.OnTimerEnded -= OnTimerEnded;
	}

	#region Public

	public void Initialize () {
		SetSeconds (TimerTime);
	}

	#endregion

	#region Private
	
	private Dissolve TimerDissolve {	
		get {
			if (_timerDissolve == null) {
				_timerDissolve = _timerText.gameObject.GetComponentInChildren<Dissolve> ();
			}
		return _timerDissolve;
		}	
	}

	private Animator cachedAnimator {
		// An Animator is added to this object if it has none, and then it is cached.
		get { return _cachedAnimator == null ? _cachedAnimator = gameObject.AddMissingComponent<Animator>() : _cachedAnimator; }
	}

    private void OnTimerEnded()
    {
		app.controller.Game.EndGame (GameResult.Lose);
	}

	private void Start () {
		Effects.Hide ();
	}

	#endregion
	#region Visual
	
	public void SetSeconds (float seconds) {
	
        // The value is rounded up, so 4.2 shows as 5. In quest mode, 9.4 shows 10 with no alert,
        // while 8.7 shows 9 and plays it. Arcade alerts below 5.
        int sec = Mathf.CeilToInt(seconds);
        GameModeModel.Code mode = app.model.Game.CurrentGameMode.code;
        if (sec != _currentTimerSeconds)
        {
            if (mode == GameModeModel.Code.Quest && sec < 10)
            {
                app.controller.Sounds.PlaySoundAndForget("Game", AlertSound);
            }
            else if (mode == GameModeModel.Code.Arcade && sec < 5)
            {
                app.controller.Sounds.PlaySoundAndForget("Game", AlertSound);
            }
        }
		// Text and animator are updated once per whole-second change. The animator gets the raw
		// float at that moment.
		if (_currentTimerSeconds == sec) {
			return;
		}

		_timerText.text = GetTimerString (seconds);

		cachedAnimator.SetFloat ("seconds", seconds);
        cachedAnimator.SetBool("quest", mode == GameModeModel.Code.Quest);

        _currentTimerSeconds = sec;

		// One effect per shown digit, so "10" gives 2.
		Effects.SetEffectsCount (GetTimerString(seconds).Length);
    }

	string GetTimerString (double seconds)
	{
		return Mathf.CeilToInt((float)seconds).ToString ();
    }

	#endregion

	#region Burn

	public void Burn () {
		// Stopping first means that a repeated Burn restarts the sequence from the explosion.
		StopAllCoroutines ();
		StartCoroutine (HideCoroutine ());
	}

	public void Hide () {
		cachedAnimator.SetBool("burned", true);
		_timerText.color = Color.black;
		_textOutline.effectColor = Color.white;
	}

	public void Show()
    {
        cachedAnimator.SetBool("burned", false);
        _timerText.color = _textColor;
        _textOutline.effectColor = Color.black;
    }
	
	public void Reset () {
		StopAllCoroutines ();

        cachedAnimator.SetBool("burned", false);
		_timerText.color = _textColor;
		_textOutline.effectColor = Color.black;
		ExplosionEffect.SetActive (false);
		
		Effects.Hide ();
	}
	
	public void ShowImmediatly () {
        // Sets only the burned flag, without changing the text or outline colours.
        cachedAnimator.SetBool("burned", true);
	}

	IEnumerator HideCoroutine () {
		ExplosionEffect.SetActive (true);
		yield return new WaitForSeconds (BurnDelay);
		Effects.Show ();
		yield return new WaitForSeconds (BurnDuration);
		Hide ();
		ExplosionEffect.SetActive (false);

		Effects.Hide ();
	}

    #endregion
}
