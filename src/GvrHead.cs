/*
 * Drives this object's local rotation from the GvrViewer head pose, with pitch and yaw doubled and
 * pitch clamped; LateUpdate eases toward that target each frame while Reset snaps to it at once.
 */
using UnityEngine;

[AddComponentMenu("GoogleVR/GvrHead")]
public class GvrHead : MonoBehaviour {
	public bool Debug;
	public float MinVerticalAngle;
	public float MaxVerticalAngle;
	public float CameraSmooth = 1;

	void LateUpdate () {
		// Avoid the glitch when unpausing in the editor. Time.timeScale would be 0 when paused,
		// and this bypasses it
		if(Mathf.Abs(Time.timeScale) < float.Epsilon) {
			return;
		}

		GvrViewer.Instance.UpdateState();
		Vector3 vector = SystemInfo.supportsGyroscope ? GvrViewer.Instance.HeadPose.Orientation.eulerAngles : Vector3.zero;
		vector.x *= 2;
		vector.y *= 2;
		// Doubled pitch lies in 0..720; for example, a 350° pitch becomes 700 and, with
		// MinVerticalAngle -30, is held within 690..720.
		if(vector.x <= 360) {
			vector.x = Mathf.Clamp(vector.x, 0, MaxVerticalAngle);
		}
		else {
			vector.x = Mathf.Clamp(vector.x, 360 * 2 + MinVerticalAngle, 360 * 2);
		}
		
		// Lerp clamps its factor to 1, so when CameraSmooth times deltaTime reaches 1 the rotation
		// jumps straight to the target.
		transform.localRotation = Quaternion.Lerp (transform.localRotation, Quaternion.Euler(vector), CameraSmooth * Time.deltaTime);
	}

	public void Reset()
	{
		GvrViewer.Instance.UpdateState();
		Vector3 vector = SystemInfo.supportsGyroscope ? GvrViewer.Instance.HeadPose.Orientation.eulerAngles : Vector3.zero;
		vector.x *= 2;
		vector.y *= 2;
		if(vector.x <= 360) {
			vector.x = Mathf.Clamp(vector.x, 0, MaxVerticalAngle);
		}
		else {
			vector.x = Mathf.Clamp(vector.x, 360 * 2 + MinVerticalAngle, 360 * 2);
		}
		transform.localRotation = Quaternion.Euler(vector);
	}
}
