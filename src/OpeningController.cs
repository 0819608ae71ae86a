/*
 * Loads a storyboard prefab from Resources at openingPath, starts its animation on Start, and
 * switches to the Menu scene when the storyboard reports completion. A mouse press or any touch
 * seen in Update also skips straight to the menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class OpeningController : MonoBehaviour {
	#region Sample Controlling
	private StoryboardController openingController;
	public string openingPath = "Prefabs/Opening";
	#endregion

	private void PlayOpening()
	{
        openingController = Instantiate(Resources.Load(openingPath, typeof(StoryboardController))) as StoryboardController;
        // The handler is subscribed before StartAnimation is called.
        openingController.onAnimationComplete += HandleOnAnimationComplete;
        openingController.StartAnimation();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
        PlayOpening();
	}

    void Update()
    {
        // Checked every frame, so any press or a finger held on the screen skips the opening.
        if (Input.GetMouseButtonDown(0) || Input.touchCount >= 1)
        {
            HandleOnClickScreen();
        }
    }

    #region Event Handlers
    void HandleOnAnimationComplete()
    {
        SceneManager.LoadScene("Menu");
    }
	
	void HandleOnClickScreen()
	{
        Debug.Log("HandleOnClickScreen");

        // Skipping reuses the completion path, so both routes end in the same scene load.
        HandleOnAnimationComplete();
	}
	#endregion
}
