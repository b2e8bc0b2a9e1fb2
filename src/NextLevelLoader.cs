/*
 * Starts loading the game scene in the background and each frame sets the bar's x scale to the
 * load progress whenever that progress grows.
 */
using UnityEngine;

public class NextLevelLoader : MonoBehaviour {
	
	private AsyncOperation async;
	public GameObject bar;
	
	private float lastProgress;
	private bool loading = false;
	
	public void startLoading() {
		async = Application.LoadLevelAsync(Scenes.GAME);
		loading = true;
	}
	
	void Update() {
		// async stays null until startLoading runs, so loading is checked first.
		if(loading && !async.isDone && async.progress > lastProgress) {
			bar.transform.localScale = new Vector3(async.progress,1.0f,1.0f);
			lastProgress = async.progress;
		}
	}
}
