/*
 * Drives the title scene. The opening video is prepared at Start and plays once preparation
 * completes, with a full-screen button that skips it. When the video ends or is skipped, both
 * players pause and the screen fades in from black. Then the logo sound plays and the Spine
 * animation is set to normal speed, and its completion shows the loading bar and starts loading.
 * Loading waits for AdManager to initialize, then GameSave reports progress that fills the bar.
 * Progress 1 fades to black and loads the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class TitleUIController : MonoBehaviour
{
	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	public UIEventListener startBtn;

	public UISprite spFade;

	public GameObject loadingBarGO;
	public UISprite loadingBar;
	public int loadingBarW = 300;
	bool playingOpening = false;

	public string openingPath = "Prefabs/Opening";

    public UnityEngine.Video.VideoPlayer openingVideoPlayer;
	public AudioSource openingAudioPlayer;
	public AudioSource logoAudioPlayer;


	void OnEnable()
	{
		startBtn.onClick += HandleOnClickScreen;
		skeletonAnimation.state.Complete += HandleSpineAnimationComplete;
	}

	void OnDisable()
	{
		startBtn.onClick -= HandleOnClickScreen;
		skeletonAnimation.state.Complete -= HandleSpineAnimationComplete;
	}

	void Start()
	{
        openingVideoPlayer.prepareCompleted += OpeningVideoPlayer_PrepareCompleted;
        openingVideoPlayer.Prepare();
        openingVideoPlayer.loopPointReached += HandleOnAnimationComplete;
	}

	void LoginComplete(MonoBehaviour sender, System.EventArgs args)
	{
		// Runs only once ads are initialized.
		if (Singleton<AdManager>.Instance.IsInitialized)
		{
			Singleton<AdManager>.Instance.PreloadEvent("rating");
			Singleton<AdManager>.Instance.PreloadEvent("moregames");
			GameSave.GetInstance ().LoadGameSetting ();
			GameSave.GetInstance ().Initialize ((process) => {
				// process is a 0 to 1 fraction: 0.5 fills 150 of the default 300 pixels. A
				// negative value is logged as a load error, and exactly 1 leaves for the menu.
				loadingBar.width = (int)(loadingBarW * process);
				if (process == 1) {
					LoadMenu ();
				} else if (process < 0) {
					OnSceneDebug.Log ("Load Data error:" + process);
				} else {
					OnSceneDebug.Log ("Load Process :" + process);
				}
			});
		}
		else  
		{
			// Until then this method only subscribes, and runs again from the top through
			// Instance_OnInitializedCallbeck.
			Singleton<AdManager>.Instance.onInitializedCallbeck += Instance_OnInitializedCallbeck;
		}
	}

	private void Instance_OnInitializedCallbeck()
	{
		LoginComplete(null, null);

	}

	static GameDelegate.VoidDelegate ow;

	public void FadeIn (GameDelegate.VoidDelegate callback)
	{
		// Stopping every coroutine cancels a running fade, whose callback then never runs.
		StopAllCoroutines ();
		spFade.color = Color.black;
		StartCoroutine (UpdateFade (1, 0, 0.2f, callback));
	}

	public void FadeOut (GameDelegate.VoidDelegate callback)
	{
		StopAllCoroutines ();
		spFade.color = Color.clear;
		StartCoroutine (UpdateFade (0, 1, 0.2f, callback));
	}

	IEnumerator UpdateFade (float startVal, float endVal, float time, GameDelegate.VoidDelegate fadeDelegate)
	{
		float t = 0.0f;
		// t grows by elapsed time over the duration, so 0.2 seconds at 60 fps takes about 12
		// frames. Overshoot past 1 is clamped by Mathf.Lerp.
		float rate = 1.0f/time;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			spFade.color = Color.black * Mathf.Lerp (startVal, endVal, t);
			yield return null;
		}
		fadeDelegate ();
	}

	void PlayOpening ()
	{
		startBtn.gameObject.SetActive (true);
		playingOpening = true;
		openingVideoPlayer.Play ();
		openingAudioPlayer.Play ();
	}

	void LoadMenu ()
	{
		StopAllCoroutines ();
		FadeOut (() => {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
		});
	}

	void HandleSpineAnimationComplete (Spine.TrackEntry trackEntry)
	{
		string currentAni = skeletonAnimation.state.GetCurrent (trackEntry.trackIndex).ToString ();
		Debug.Log ("HandleSpineAnimationComplete:" + currentAni);
		loadingBarGO.SetActive (true);
		LoginComplete (null, null);
	}

    void HandleOnAnimationComplete(UnityEngine.Video.VideoPlayer source)
	{
		startBtn.gameObject.SetActive (false);
        openingVideoPlayer.Pause ();
		openingAudioPlayer.Pause ();
        openingVideoPlayer.gameObject.SetActive (false);
		FadeIn (() => {
			logoAudioPlayer.Play ();
			skeletonAnimation.timeScale = 1;
		});
	}

	void HandleOnClickScreen (GameObject go)
	{
		startBtn.gameObject.SetActive (false);
		HandleOnAnimationComplete(null);
	}

    private void OpeningVideoPlayer_PrepareCompleted(UnityEngine.Video.VideoPlayer source)
    {
        PlayOpening();
    }
}
