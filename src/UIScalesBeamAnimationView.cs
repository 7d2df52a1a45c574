/*
 * Tilts a UI beam around its Z axis in proportion to how unequal two counts are. Awake records the
 * starting rotation, UpdateAngle tweens toward a computed angle on unscaled time, and Reset kills
 * that tween and snaps back.
 */
using UnityEngine;
using DG.Tweening;

public class UIScalesBeamAnimationView : MonoBehaviour
{
	public float MaxRotationAngle;
	public Ease RotationEase;
	Vector3 _initialRotation;
	RectTransform _cachedTransform;
	Tweener _tweener;
	RectTransform cachedTransform
	{
		get
		{
			if (_cachedTransform == null) 
			{
				_cachedTransform = gameObject.GetComponent<RectTransform> ();
			}
			return _cachedTransform;
		}
	}
	void Awake()
	{
		_initialRotation = cachedTransform.localRotation.eulerAngles;
	}

	public void Reset()
	{
		// Killing the tween stops it from tilting the beam again after the reset.
		if (_tweener != null)
		{
			_tweener.Kill();
		}
		cachedTransform.localRotation = Quaternion.Euler(_initialRotation);
	}

	/// <summary>
	/// The heavier side sets the sign and the ratio sets the size: with MaxRotationAngle 20, left
	/// 30 and right 10 give 20 × (1 - 10/30) ≈ 13.3, the reverse gives -13.3, and a zero on the
	/// lighter side gives the full angle. Equal counts, both zero included, return the beam to its
	/// start rotation. X and Y keep their start values, and Z is set absolutely.
	/// </summary>
	public void UpdateAngle(int left, int right, float duration)
	{
		if (left == right)
		{
			_tweener = cachedTransform.DOLocalRotate (_initialRotation, duration).SetEase(RotationEase).SetUpdate(true);
			return;
		}
		Vector3 endRotation = Vector3.zero;

		if (left > right)
		{
			endRotation = right == 0 
				? new Vector3 (_initialRotation.x, _initialRotation.y, MaxRotationAngle)
				: new Vector3 (_initialRotation.x, _initialRotation.y, MaxRotationAngle * (1 - (float)right / left));
		}
		else
		{
			endRotation = left == 0
				? new Vector3 (_initialRotation.x, _initialRotation.y, -MaxRotationAngle)
				: new Vector3 (_initialRotation.x, _initialRotation.y, -MaxRotationAngle * (1 - (float)left / right));
		}
			
		_tweener = cachedTransform.DOLocalRotate (endRotation, duration).SetEase(RotationEase).SetUpdate(true);
	}
}
