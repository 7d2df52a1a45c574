/*
 * After each scene load, moves this object to the position and rotation of the scene's object
 * named SpawnPoint.
 */
using UnityEngine;

public class GoToSpawnPoint : MonoBehaviour {
	void OnLevelWasLoaded() {
		// Find looks the object up by exact name among active objects in the loaded scene.
		GameObject spawnPoint = GameObject.Find ("SpawnPoint");
		var myTransform = GetComponent<Transform>();
		myTransform.position = spawnPoint.transform.position;
		myTransform.rotation = spawnPoint.transform.rotation;
			}
}
