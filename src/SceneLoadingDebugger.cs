/*
 * Times an additive asynchronous load of the scene named Scene, logging through TimeDebuger; Start
 * is empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoadingDebugger : MonoBehaviour
{
	public string Scene;
	void Start()
	{
	}

	IEnumerator LoadingCoroutine()
	{
		TimeDebuger.StartDebug("Start loading scene " + Scene);
		AsyncOperation async = SceneManager.LoadSceneAsync(Scene, LoadSceneMode.Additive);

		// Polls each frame end, so EndDebug spans the whole load.
		while(!async.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		TimeDebuger.DebugMessage("Loading complete");
		TimeDebuger.EndDebug();
	}
}
