/*
 * Plays sound effects and background music through one static AudioManager instance that every
 * static call goes through. The first instance to wake builds a pool of twenty child AudioSources;
 * PlaySound claims a free slot, plays the clip and starts a timer that frees the slot once the
 * clip's length has passed. Music uses one looping source created on demand: PlayMuisc starts a
 * track, ChangeBGM fades between tracks in a coroutine, and Pause/Resume toggle playingMusic while
 * keeping the source. Ad events pause music and cut effects while an ad runs, and resume music
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using Google2u;

/// <summary>
/// One pooled sound slot; inUse marks it as taken until its clip length has elapsed or StopAllSFX
/// clears it. clearing is the timer of its latest sound.
/// </summary>
[Serializable]
public class AudioObject
{
	/// <summary>
	/// Pooled source, created as a child of the manager in Awake with minDistance taken from
	/// minFallOffRange.
	/// </summary>
	public AudioSource source;
	public bool inUse;
	/// <summary>
	/// Transform of the source's GameObject. Only the positional PlaySound overload moves it, so
	/// the other overload plays from wherever the slot was last placed.
	/// </summary>
	public Transform thisT;
	public Coroutine clearing;

	public AudioObject (AudioSource src, Transform t)
	{
		source = src;
		thisT = t;
	}
}

public class AudioManager : MonoBehaviour
{
	public enum MenuSFXIdx
	{
		NEXT,
		BACK,
		MAX,
		MIN,
		SCORE,
		COIN,
		PURCHASE,
		LEVELUP,
		GOT_REWARD
	}

	public static class SFXClips
	{
		/// <summary>
		/// Aliases of MenuSFXIdx values as int constants: BUTTON_CLICK is 0, BUTTON_CLOSE is 1 and
		/// SHOP_BUY is 6.
		/// </summary>
		public const int BUTTON_CLICK = (int)MenuSFXIdx.NEXT, BUTTON_CLOSE = (int)MenuSFXIdx.BACK, SHOP_BUY = (int)MenuSFXIdx.PURCHASE;
	}

	public  enum InGameSFXIdx
	{
		JUMP,
		SLIDE,
		COIN,
		GOLD,
		SEED,
		ITEM,
		DASH,
		MAGNET,
		COLLISION,
		DESTROY_OBS,
		PIT,
		DEATH,
		REVIVE,
		TIME,
		TUNNEL,
		PET,
		KT_TRANS,
		KT_ROAR,
		KT_SHRINK,
		KT_SHAKE,
		KT_CAPTURE,
		KT_GRAB,
		KT_EAT,
		KT_CROWD,
		KT_COLLAPSE,
		KT_FOOTSTEPS,
		KT_STAMP,
		KT_SPECIAL_CHARACTER,
		ROCKET,
		MISSION
	}

	/// <summary>
	/// Twenty-slot pool shared by all static sound calls; it stays null until the first instance
	/// wakes.
	/// </summary>
	private static AudioObject[] audioObject;
	public static AudioManager audioManager;
	private static Transform cam;
	public AudioClip[] musicList;
	/// <summary>
	/// Copied into each pooled source's minDistance only in Awake, so later changes do not reach
	/// existing slots.
	/// </summary>
	public float minFallOffRange = 10;

	public enum GameBGM
	{
		THEME01,
		THEME02,
		THEME03,
		KATA,
		BONUS
	}

	private int currentTrackID;
	private AudioSource musicSource;
	/// <summary>
	/// Handle of the running cross-fade, kept so AddMusicSource can stop it.
	/// </summary>
	private Coroutine musicFade;
	public AudioClip[] sfxList;
	private GameObject thisObj;
	/// <summary>
	/// True while music is meant to be audible. PauseMuisc clears it but keeps the source, which is
	/// what lets ResumeMuisc continue the same track.
	/// </summary>
	private bool playingMusic;
	public bool playSFX;

	public static bool PlaySFX {
		get {
			return audioManager.playSFX;
		}
		set {
			audioManager.playSFX = value;
		}
	}

	/// <summary>
	/// Plays sfxList[idx] through the pool when effects are enabled. Returns null when effects are
	/// off, idx is past the end of the list, or the entry is empty.
	/// </summary>
	public static AudioObject PlayInGameSFX (int idx)
	{
		if (audioManager.playSFX && audioManager.sfxList.Length > idx && audioManager.sfxList [idx] != null) {
			return PlaySound (audioManager.sfxList [idx]);
		}
		return null;
	}

	#region setup

	void OnEnable ()
	{
		// Starting an ad pauses music and cuts all effects; either the stop event or the reward
		// event resumes music.
		Singleton <AdManager>.Instance.onStartCallbeck += HandleOnADStartCallbeck;
		Singleton <AdManager>.Instance.onStopCallbeck += HandleOnADStopCallbeck;
		Singleton <AdManager>.Instance.onRewardCallbeck += HandleOnADRewardCallbeck;
	}

	void OnDisable ()
	{
		Singleton <AdManager>.Instance.onStartCallbeck -= HandleOnADStartCallbeck;
		Singleton <AdManager>.Instance.onStopCallbeck -= HandleOnADStopCallbeck;
		Singleton <AdManager>.Instance.onRewardCallbeck -= HandleOnADRewardCallbeck;
	}

	void HandleOnADRewardCallbeck (string obj)
	{
		ResumeMuisc ();
	}

	void HandleOnADStartCallbeck ()
	{
		PauseMuisc ();
		StopAllSFX ();
	}

	void HandleOnADStopCallbeck ()
	{
		ResumeMuisc ();
	}

	void Awake ()
	{
		thisObj = gameObject;
		// Only the first instance to wake builds the static pool; a later one leaves it in place.
		if (audioManager != null)
			return;
		audioObject = new AudioObject[20];

		// Each slot is its own child GameObject, so its position can be set independently.
		for (int i = 0; i < audioObject.Length; i++) {
			GameObject tempObj = new GameObject ();
			tempObj.name = "AudioSource";
			AudioSource tempSource = tempObj.AddComponent<AudioSource> ();
			tempSource.playOnAwake = false;
			tempSource.loop = false;
			tempSource.minDistance = minFallOffRange;
			Transform tempTransform = tempObj.transform;
			tempTransform.parent = thisObj.transform;
			audioObject [i] = new AudioObject (tempSource, tempTransform);
		}

		// Listener volume scales the pooled effect sources but not the music source, which ignores
		// it (see AddMusicSource). SetSFXVolume later changes this value.
		AudioListener.volume = 0.8f;


		// The first instance to wake becomes the static instance; later instances are never used
		// through the static calls.
		if (audioManager == null) {
			audioManager = this;
		}
	}

	/// <summary>
	/// Builds a manager on a new GameObject when none exists. Its Awake runs during AddComponent,
	/// so the pool exists before the instance is returned.
	/// </summary>
	public static void Init ()
	{
		if (audioManager == null) {
			GameObject go = new GameObject ();
			go.name = "AudioManager";
			audioManager = go.AddComponent <AudioManager> ();
		}
	}

	#endregion

	#region Music

	public static void PlayMuisc ()
	{
		PlayMuisc (0);
	}

	/// <summary>
	/// Does nothing while music is already playing, so switching tracks then has to go through
	/// ChangeBGM. trackId indexes musicList directly.
	/// </summary>
	public static void PlayMuisc (int trackId)
	{
		if (!audioManager.playingMusic && audioManager.musicList != null && audioManager.musicList.Length > 0) {
			audioManager.currentTrackID = trackId;
			audioManager.playingMusic = true;
			audioManager.AddMusicSource ();
		}
	}

	public static void StopMuisc ()
	{
		if (audioManager.playingMusic && audioManager.musicSource != null) {
			audioManager.playingMusic = false;
			audioManager.DestroyMusicSource ();
		}
	}

	public static void PauseMuisc ()
	{
		if (audioManager.playingMusic && audioManager.musicSource != null) {
			audioManager.playingMusic = false;
			audioManager.musicSource.Pause ();
		}
	}

	/// <summary>
	/// Unpauses whenever a source exists, even if music was not paused, and marks music as playing
	/// again.
	/// </summary>
	public static void ResumeMuisc ()
	{
		if (audioManager.musicSource != null) {
			audioManager.playingMusic = true;
			audioManager.musicSource.UnPause ();
		}
	}

	/// <summary>
	/// Stops the sources still marked in use, then frees every slot at once.
	/// </summary>
	public static void StopAllSFX ()
	{
		if (audioManager == null)
			return;
		foreach (AudioObject ao in audioObject) {
			if (ao.inUse)
				ao.source.Stop ();
			ao.inUse = false;
		}
	}

	public void AddMusicSource ()
	{
		// Stops any fade in progress so it does not keep changing the volume of the new track; the
		// sound slots' timers run on.
		if (musicFade != null)
			StopCoroutine (musicFade);
		if (musicSource == null) {
			GameObject go = new GameObject ();
			go.name = "MusicSource";
			musicSource = go.AddComponent<AudioSource> ();
		}
		// These settings are applied on every call, so a reused source gets the same setup as a
		// newly created one.
		musicSource.loop = true;
		musicSource.playOnAwake = false;
		musicSource.ignoreListenerVolume = true;

		musicSource.clip = musicList [currentTrackID];
		musicSource.Play ();
	}

	/// <summary>
	/// With no music running, trackId starts at once without a fade; otherwise the switch happens
	/// between a fade-out and a fade-in.
	/// </summary>
	public static void ChangeBGM (int trackId, float fadeTime)
	{
		if (audioManager.musicList != null && audioManager.musicList.Length > 0) {
			if (!audioManager.playingMusic || audioManager.musicSource == null) {
				PlayMuisc (trackId);
			} else {
				audioManager.playingMusic = true;
				audioManager.musicFade = audioManager.StartCoroutine (audioManager.ChangeMusicSource (trackId, fadeTime));
			}
		}
		
	}

	/// <summary>
	/// Fades out over fadeTime seconds, swaps the clip at silence, then fades in over the same
	/// time. With fadeTime 2 the rate is 0.5 per second, so each half takes about 2 seconds and the
	/// whole change about 4. Lerp clamps t, so the volume ends at exactly 1, replacing any value
	/// set by SetMusicVolume.
	/// </summary>
	public IEnumerator ChangeMusicSource (int trackId, float fadeTime)
	{
		float t = 0;
		float rate = 1.0f / fadeTime;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			audioManager.musicSource.volume = Mathf.Lerp (1.0f, 0.0f, t);
			yield return null;
		}
		musicSource.Stop ();
		currentTrackID = trackId;
		musicSource.clip = musicList [currentTrackID];
		musicSource.Play ();

		t = 0;
		while (t < 1.0f) {
			t += Time.deltaTime * rate;
			audioManager.musicSource.volume = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
	}

	public void DestroyMusicSource ()
	{
		Destroy (musicSource.gameObject);
	}
	#endregion

	#region Sound

	/// <summary>
	/// Returns the first free slot. When all twenty are busy it returns 0, so slot 0's sound is cut
	/// off and the slot is reused.
	/// </summary>
	private static int GetUnusedAudioObject ()
	{
		for (int i = 0; i < audioObject.Length; i++) {
			if (!audioObject [i].inUse) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// The returned object lets the caller reach the slot while it plays. Its timer is based on the
	/// clip's length in seconds.
	/// </summary>
	public static AudioObject PlaySound (AudioClip clip, Vector3 pos)
	{
		if (audioManager == null) {
			Init ();
		}
		int id = GetUnusedAudioObject ();

		audioObject [id].inUse = true;
		audioObject [id].thisT.position = pos;
		audioObject [id].source.clip = clip;
		audioObject [id].source.Play ();

		float duration = audioObject [id].source.clip.length;
		// A reused slot's earlier timer is stopped, so it does not free the slot under this sound.
		if (audioObject [id].clearing != null)
			audioManager.StopCoroutine (audioObject [id].clearing);
		audioObject [id].clearing = audioManager.StartCoroutine (audioManager.ClearAudioObject (id, duration));

		return audioObject [id];
	}

	/// <summary>
	/// Same as the positional overload, but the slot stays where it was last placed.
	/// </summary>
	public static AudioObject PlaySound (AudioClip clip)
	{		
		if (audioManager == null) {
			Init ();
		}
		int id = GetUnusedAudioObject ();

		audioObject [id].inUse = true;
		audioObject [id].source.clip = clip;
		audioObject [id].source.Play ();

		float duration = audioObject [id].source.clip.length;
		// A reused slot's earlier timer is stopped, so it does not free the slot under this sound.
		if (audioObject [id].clearing != null)
			audioManager.StopCoroutine (audioObject [id].clearing);
		audioObject [id].clearing = audioManager.StartCoroutine (audioManager.ClearAudioObject (id, duration));

		return audioObject [id];
	}

	static IEnumerator SoundRoutine2D (int ID, float duration)
	{
		while (duration > 0) {
			yield return null;
		}

		audioManager.StartCoroutine (audioManager.ClearAudioObject (ID, 0));
	}

	/// <summary>
	/// Only marks the slot free; the source is not stopped, since by then the clip has normally
	/// ended.
	/// </summary>
	IEnumerator ClearAudioObject (int ID, float duration)
	{
		yield return new WaitForSeconds (duration);
		audioObject [ID].inUse = false;
	}
	#endregion

	public static void SetSFXVolume (float val)
	{
		AudioListener.volume = val;
	}

	/// <summary>
	/// Changes only the music source, and only if one exists; a running ChangeBGM fade overwrites
	/// the value every frame.
	/// </summary>
	public static void SetMusicVolume (float val)
	{
		if (audioManager && audioManager.musicSource) {
			audioManager.musicSource.volume = val;
		}
	}
}
