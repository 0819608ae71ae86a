/*
 * Plays a Spine storyboard with background music and passes Spine's completion and the skip
 * request on through its own events. StartAnimation waits half a second before enabling the
 * skeleton and starting the music. Pausing sets the Spine time scale to 0 and pauses the music,
 * resuming restores both, and stopping does what pausing does and then deactivates the GameObject.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;
using System.Collections;

public class StoryboardController : MonoBehaviour
{
    public event GameDelegate.VoidDelegate onAnimationComplete;
    public event GameDelegate.VoidDelegate onSkipAnimation;

    [SerializeField]
    private SkeletonAnimation animation;
    [SerializeField]
    private AudioSource bgm;
    public bool animationPaused;

    /// <summary>
    /// Subscribes once however often it is called, so each Spine completion fires
    /// onAnimationComplete once.
    /// </summary>
    public void StartAnimation()
    {
        animation.state.Complete -= HandleSpineAnimationComplete;
        animation.state.Complete += HandleSpineAnimationComplete;
        StartCoroutine(PlayStoryboardAnimation());
    }

    public void SkipAnimation()
    {
        if (onSkipAnimation != null)
        {
            onSkipAnimation();
        }
    }

    public void PauseAnimation()
    {
        animationPaused = true;
        animation.state.TimeScale = 0.0f;
        bgm.Pause();
    }

    public void ResumeAnimation()
    {
        animationPaused = false;
        animation.state.TimeScale = 1.0f;
        bgm.Play();
    }

    public void StopAnimation()
    {
        animationPaused = true;
        animation.state.TimeScale = 0.0f;
        bgm.Pause();
        // Deactivating the GameObject also stops the start coroutine if it is still in its
        // half-second wait.
        this.gameObject.SetActive(false);
    }

    void HandleSpineAnimationComplete(TrackEntry trackEntry)
    {
        if (onAnimationComplete != null)
        {
            onAnimationComplete();
        }
    }

    IEnumerator PlayStoryboardAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        this.animation.enabled = true;
        bgm.Play();
    }
}
