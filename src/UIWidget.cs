/*
 * Fades a widget in and out by tweening its CanvasGroup alpha. The alpha setter turns each value
 * into side effects, activating or deactivating the GameObject and raising onShow or onHide, so
 * every tween step passes through it. isVisible records the requested state at the start of Show
 * or Hide, not when the fade ends.
 */
using System;
using DG.Tweening;
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup)), ExecuteInEditMode]
public class UIWidget : View<App>
{
	public UnityEvent onShow = new UnityEvent();
	public UnityEvent onHide = new UnityEvent();

	public float fadeTime = 0.35f;
	public bool disableOnHide = true;

	private Tweener visibilityTweener;
	public float alpha{
		get{
			return canvasGroup.alpha;
		}
		set{
			canvasGroup.alpha = value;
			// Below 0.001 the object is deactivated when disableOnHide is set, and onHide fires on
			// each such write.
			if (value < 0.001f){
				if (disableOnHide){
					cachedGameObject.SetActive(false);
				}
				onHide.Invoke();
			}
			// onShow fires on every alpha write of 0.001 or more, so during a fade it is raised once
			// per tween step, not once per show.
			else if (value > 0){
				if (disableOnHide && cachedGameObject.activeSelf == false){
					cachedGameObject.SetActive(true);
				}
				onShow.Invoke();
			}
		}
	}

	/// <summary>
	/// Seeded from alpha in Awake; SetVisibility leaves it unchanged.
	/// </summary>
	public bool isVisible{
		get; private set;
	}

	public override void Awake(){
		base.Awake();
		isVisible = (alpha > 0);
	}
	void OnValidate(){
		fadeTime = Mathf.Max(fadeTime, 0f);
	}

	/// <summary>
	/// Guarded by isVisible, so repeated calls do not restart a running fade.
	/// </summary>
	public void ShowWidget(){
		if (isVisible)
		{
			return;
		}
		Show(fadeTime);
	}

	public void HideWidget(){
		if (!isVisible)
		{
			return;
		}
		Hide(fadeTime);
	}

	public Tweener Show(){
		return Show(fadeTime);
	}

	public Tweener Hide(){
		return Hide(fadeTime);
	}

	/// <summary>
	/// Kills any running fade without completing it, which drops that fade's callback. A target
	/// already reached or a time of zero calls the callback at once; otherwise the tween runs on
	/// scaled time, unlike Show and Hide.
	/// </summary>
	public virtual void SetVisibility (float targetAlpha, float time, Action completeCallback = null){
		time = Mathf.Max(time, 0f);
		completeCallback = completeCallback ?? delegate { };
		if (visibilityTweener != null){
			visibilityTweener.Kill(false);
		}
		if (Mathf.Approximately(alpha, targetAlpha)){
			completeCallback();
		} else if (Mathf.Approximately(time, 0f)){
			alpha = targetAlpha;
			completeCallback();
		} else{
			visibilityTweener = DOTween.To(() => alpha, a => alpha = a, targetAlpha, time);
			visibilityTweener.OnComplete(() => {
				completeCallback();
			});
		}
	}

	public virtual Tweener Show(float time, Action completeCallback = null){
		isVisible = true;
		if (visibilityTweener != null) {
			visibilityTweener.Kill(false);
		}
		// A time of zero sets alpha directly and returns null, so callers must handle a null
		// tweener.
		if (time == 0){
			alpha = 1f;
			if (completeCallback != null)
			{
				completeCallback();
			}
			return null;
		}
		time = Mathf.Max(time, 0f);
		visibilityTweener = DOTween.To(() => alpha, a => alpha = a, 1f, time);
		visibilityTweener.OnComplete(() => {
			if (completeCallback != null)
			{
				completeCallback();
			}
		});
		visibilityTweener.SetUpdate(true);
		return visibilityTweener;
	}

	public virtual Tweener Hide(float time, Action completeCallback = null){
		isVisible = false;
		if (time < 0){
			time = 0f;
		}
		if (visibilityTweener != null){
			visibilityTweener.Kill(false);
		}
		// Hide always tweens, even with a time of 0, and always returns a tweener.
		visibilityTweener = DOTween.To(() => alpha, a => alpha = a, 0f, time);
		visibilityTweener.OnComplete(() => {
			if (completeCallback != null)
			{
				completeCallback();
			}
		});
		visibilityTweener.SetUpdate(true);
		return visibilityTweener;
	}

	private CanvasGroup m_CanvasGroup;
	public CanvasGroup canvasGroup{
		get{
			if (m_CanvasGroup == null){
				m_CanvasGroup = gameObject.AddMissingComponent<CanvasGroup>();
			}
			return m_CanvasGroup;
		}
	}

	private GameObject m_GameObject;
	public GameObject cachedGameObject{
		get{
			if (m_GameObject == null){
				m_GameObject = gameObject;
			}
			return m_GameObject;
		}
	}
}
