/*
 * Rotates a slider about z each frame by how close the player is to the next item to find, and is
 * shown only in quest mode. The distance is reduced by the configured minimum blink distance and
 * divided by the blink range. The result is clamped to 0..1, then inverted, so nearer means closer
 * to _maxAngle. With no game status or no target, the distance is float.MaxValue, which gives
 * _minAngle.
 */
using UnityEngine;
using thelab.mvc;

public class UIObjectsSliderIndicator : View<App> {
	
	#region Serialized Fields
	
	[SerializeField]
	private float _minAngle;

	[SerializeField]
	private float _maxAngle;

	[SerializeField]
	private RectTransform _slider;

	[SerializeField]
	private RectTransform _rainbow;

	#endregion

	#region Properties

	private IItemResource _currentItemResource {
		get {
			// Without game status there is no target.
			if (app.model.Game.Status == null) {
				return null;
			}
			return app.model.Game.Status.NextFoundedItem;
		}
	}
	
	private ItemView _currentQuestObject {
		get { return _currentItemResource == null ? null : app.view.Game.Scene.InstantiatedByModel(_currentItemResource); }
	}
	
	private float _distanceToTarget {
		get { return _currentQuestObject == null ? float.MaxValue : Vector3.Distance(app.view.Game.Player.cachedTransform.position, _currentQuestObject.cachedTransform.position); }
	}
	
	private float _minDistance {
		get { return app.model.Data.Configuration.GameModes.Quest.GetBlinkDist(Limit.Min); }
	}
	
	private float _maxDistance {
		get { return app.model.Data.Configuration.GameModes.Quest.GetBlinkDist(Limit.Max); }
	}
	
	#endregion
	
	#region Unity methods

	private void Update () {
		// Example: min 2, max 12, distance 7. That gives 5 / 10 = 0.5, so the angle is midway. At
		// a distance of 2 or less the factor is 0, which turns into 1 and so _maxAngle.
		var normalizedDistance = Mathf.Max (0, _distanceToTarget - _minDistance);
		var factor = Mathf.Clamp01 (normalizedDistance / (_maxDistance - _minDistance));

		// The tilt about x and y is kept; only z varies.
		_slider.rotation = Quaternion.Euler (_slider.eulerAngles.x, _slider.eulerAngles.y, GetAngleFromFactor(1 - factor));
	}

	private float GetAngleFromFactor (float factor) {
		return Mathf.Lerp (_minAngle, _maxAngle, factor);
	}

	public void Initialize (bool isQuest) {
		// Both the slider and the rainbow are shown only in quest mode.
		_slider.gameObject.SetActive (isQuest);
		_rainbow.gameObject.SetActive (isQuest);
	}

	#endregion

}
