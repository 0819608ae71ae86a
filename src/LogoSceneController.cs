/*
 * Splash scene that removes the debug overlay object if present, then, for each logo in array
 * order, fades it in over 0.5 s, holds it for 1 s and fades it out, before loading the Title
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoSceneController : MonoBehaviour {

	public UITexture[] logos;

	void RemoveDebugOverlay(){
		GameObject debug = GameObject.Find("OnSceneDebug");
		if(debug != null)
			Destroy(debug);
	}

	void Start(){
		RemoveDebugOverlay();
		StartCoroutine(WaitToNextScene(0.5f,1));
	}

	IEnumerator WaitToNextScene(float fadeTime,float stayTime){
		float t = 0f;
		float fadeRate = 1/fadeTime;
		// t is reset after every fade so each logo gets full fades, and Lerp clamps t above 1, so
		// alpha ends exactly at 1 or 0; an empty array goes straight to Title.
		foreach (var logo in logos) {
			while(t < 1){
				t += Time.deltaTime * fadeRate;
				logo.alpha = Mathf.Lerp(0,1,t);
				yield return null;
			}
			yield return new WaitForSeconds(stayTime);
			t = 0f;
			while(t < 1){
				t += Time.deltaTime * fadeRate;
				logo.alpha = 1-Mathf.Lerp(0,1,t);
				yield return null;
			}
			t = 0f;
		}
		GotoNextScene();
	}



	private void GotoNextScene()
    {
		SceneManager.LoadScene("Title");
	}


}
