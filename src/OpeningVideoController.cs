/*
 * Plays an opening video and a separate audio track together and moves to the Menu scene when the
 * video reaches its end. A mouse press or touch seen in Update takes the same path. Both routes
 * pause video and audio, hide the video object and load the scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class OpeningVideoController : MonoBehaviour {
	#region Sample Controlling
	public VideoPlayer openingVideoPlayer;
	public AudioSource openingAudioPlayer;
	#endregion

	private void PlayOpening()
	{
		openingVideoPlayer.Play();
		openingAudioPlayer.Play();
		// loopPointReached fires when playback reaches the end of the clip and routes to the
		// completion handler.
		openingVideoPlayer.loopPointReached += HandleOnAnimationComplete;
    }

    void OnEnable() { }
    void OnDisable() { }

    void Start()
    {
        PlayOpening();
	}

    void Update()
    {
		if (Input.GetMouseButtonDown(0) || Input.touchCount >= 1)
        {
            HandleOnClickScreen();
        }
    }

    #region Event Handlers
	void HandleOnAnimationComplete(VideoPlayer source)
    {
		openingVideoPlayer.Pause();

		openingAudioPlayer.Pause();

		openingVideoPlayer.gameObject.SetActive(false);

		SceneManager.LoadScene("Menu");
    }
	
	void HandleOnClickScreen()
	{
        Debug.Log("HandleOnClickScreen");

        // The handler never reads its VideoPlayer argument, so null is passed when skipping.
        HandleOnAnimationComplete(null);
	}
	#endregion
}
