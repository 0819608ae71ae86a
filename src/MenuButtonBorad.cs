/*
 * Runs the menu's three icon buttons (play, mission, and a second button that means power-up or
 * back depending on mode) and reports presses as ButtonID ints through OnClickButton. ChangeMode
 * flips powerUpMode and runs a DOTween sequence that squashes the icons to zero height, swaps
 * their sprites, then grows them back to their new natural size. While that runs, changing blocks
 * further mode changes and the play and back handlers. A static instance set in Awake lets other
 * code read the sprite key table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MenuButtonBorad : UIBoard
{
	/// <summary>
	/// Each value is both an index into buttonSPName and the int sent through OnClickButton.
	/// </summary>
	public enum ButtonID
	{
		START,
		MISSION,
		FREEGEM,
		NEXT,
		BACK,
		POWERUP
	}

	/// <summary>
	/// Sprite keys passed through Localization.Get, by ButtonID; START, MISSION, BACK and POWERUP
	/// are read, so the array needs at least six entries.
	/// </summary>
	[SerializeField]
	string[] buttonSPName;

	#region 静态成员
	
	/// <summary>
	/// Assigned in Awake, so Instance is null and GetButtonSPName throws before any board has
	/// woken; with several boards the last to wake wins.
	/// </summary>
	private static MenuButtonBorad _inst=null;
	
	public static MenuButtonBorad Instance{
		get{return _inst;}
	}

	#endregion

	[SerializeField] 
	UILableButton btn_play;
	[SerializeField]
	UILableButton btn_mission;
	[SerializeField]
	UILableButton btn_powerUp;
	[SerializeField]
	TweenScale btnStartTweener;

    [SerializeField]
    UISprite sp_playBtnBG;

	bool powerUpMode = false;
	/// <summary>
	/// True from the start of a mode animation until its OnComplete; while it is set, ChangeMode,
	/// the play handlers and the back handler return early.
	/// </summary>
	bool changing = false;


	#region Unity Events

	void Awake ()
	{		
		_inst = this;		
	}

	#endregion


	#region Public APIs

	/// <summary>
	/// Enabling the TweenScale component is what starts NGUI's tween; nothing in this class
	/// disables it again.
	/// </summary>
	public void StartTweenBtn()
	{
		btnStartTweener.enabled = true;
	}

	/// <summary>
	/// Passing true enters power-up mode; calls made while an animation runs are dropped, not
	/// queued.
	/// </summary>
	public void ChangeMode(bool play)
	{
		if (changing)
			return;

		powerUpMode = play;
		PlayChangeModeAnimation (0.2f);
	}

	Sequence changeModeSequence = null;
	/// <summary>
	/// The sequence runs two tweens of time seconds each, 0.4 seconds in total from ChangeMode. The
	/// first scales each icon from its captured height toward zero, so an 80 pixel icon is 40 at x
	/// 0.5. Its OnStepComplete swaps the sprites, lets MakePixelPerfect set their natural heights,
	/// stores those heights in the same captured locals and zeroes the icons. The second tween's
	/// lambda shares those locals, so it grows the icons from 0 to the new heights.
	/// </summary>
	void PlayChangeModeAnimation(float time)
	{
		if (changeModeSequence != null)
			changeModeSequence.Kill (false);
		changing = true;

		float play_from = btn_play.icon.height;
		float powerUp_from = btn_powerUp.icon.height;
		float mission_from = btn_mission.icon.height;

        changeModeSequence = DOTween.Sequence().Append(DOTween.To(x =>
		                             	{btn_play.icon.height = (int)(play_from * x);
														   btn_powerUp.icon.height = (int)(powerUp_from * x);
														   btn_mission.icon.height = (int)(mission_from * x);
										    }, 1f, 0f, time).OnStepComplete(()=>{		                             	
			if(powerUpMode) {
				btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
				btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
				btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
			} else {
				btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
				btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.POWERUP]);
				btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
			}
			btn_play.icon.MakePixelPerfect();
			btn_powerUp.icon.MakePixelPerfect();
			btn_mission.icon.MakePixelPerfect();
			play_from = btn_play.icon.height;
			powerUp_from = btn_powerUp.icon.height;
			mission_from = btn_mission.icon.height;
			btn_play.icon.height = 0;
			btn_powerUp.icon.height = 0;
			btn_mission.icon.height = 0;
		}))
		                           .Append(DOTween.To(x=>{btn_play.icon.height = (int)(play_from * x);
															   btn_powerUp.icon.height = (int)(powerUp_from * x);
															   btn_mission.icon.height = (int)(mission_from * x);}, 0f, 1f, time))
														 .OnComplete(()=>{
															btn_play.icon.MakePixelPerfect();
															btn_powerUp.icon.MakePixelPerfect();
															btn_mission.icon.MakePixelPerfect();
															changing = false;   
														 	changeModeSequence = null;} );
	}

	IEnumerator IEnumeratorChangeMode(float time, GameDelegate.VoidDelegate callback)
	{
		changing = true;
		float t = 0;
		float rate = 1f / time;
		float play_from = btn_play.icon.height;
		float powerUp_from = btn_powerUp.icon.height;
		float mission_from = btn_mission.icon.height;
		while (t < 1f) {
			t += Time.deltaTime * rate;
			btn_play.icon.height = (int)Mathf.Lerp (play_from, 0f, t);
			btn_powerUp.icon.height = (int)Mathf.Lerp (powerUp_from, 0f, t);
			btn_mission.icon.height = (int)Mathf.Lerp (mission_from, 0f, t);
			yield return null;
		}		
		if(powerUpMode) {
			btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
			btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
		} else {
			btn_play.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.POWERUP]);
			btn_mission.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.MISSION]);
		}
		btn_play.icon.MakePixelPerfect();
		btn_powerUp.icon.MakePixelPerfect();
		btn_mission.icon.MakePixelPerfect();
		play_from = btn_play.icon.height;
		powerUp_from = btn_powerUp.icon.height;
		mission_from = btn_mission.icon.height;
		btn_play.icon.height = 0;
		btn_powerUp.icon.height = 0;
		btn_mission.icon.height = 0;
		t = 0;
		while(t<1f)
		{
			t += Time.deltaTime * rate;
			btn_play.icon.height = (int)Mathf.Lerp (0, play_from, t);
			btn_powerUp.icon.height = (int)Mathf.Lerp (0, powerUp_from, t);
			btn_mission.icon.height = (int)Mathf.Lerp (0, mission_from, t);
			yield return null;
		}
		changing = false;
		callback ();
	}

	/// <summary>
	/// Re-reads the localized sprite keys for the current mode when the language changes, so the
	/// icons match both without replaying the animation.
	/// </summary>
	void OnLocalize()
	{
		if (powerUpMode) {
			btn_play.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.BACK]);
			btn_mission.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.MISSION]);
		} else {
			btn_play.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.START]);
			btn_powerUp.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.POWERUP]);
			btn_mission.icon.spriteName = Localization.Get (buttonSPName [(int)ButtonID.MISSION]);
		}
		btn_play.icon.MakePixelPerfect ();
		btn_powerUp.icon.MakePixelPerfect ();
		btn_mission.icon.MakePixelPerfect ();
	}

	#endregion
	public event GameDelegate.IntDelegate OnClickButton;


	/// <summary>
	/// Reads through the static instance, so it needs a woken board and an index below
	/// buttonSPName's length.
	/// </summary>
	public static string GetButtonSPName (int buttonID)
	{
		return _inst.buttonSPName [buttonID];
	}
	
	void HandleOnClickNext(GameObject go)
	{
		if (changing)
			return;

		if(OnClickButton!=null)
			OnClickButton((int)ButtonID.START);
	}

	/// <summary>
	/// Press-down only plays the click sound; the START report comes separately from NGUI's onClick
	/// through HandleOnClickNext.
	/// </summary>
	void HandleOnPressNext(GameObject go, bool state)
	{
		if (changing)
			return;

		if (state)
		{
			AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		}
	}

	/// <summary>
	/// Unlike the play and back handlers it does not check changing, so MISSION can be reported
	/// during a mode animation.
	/// </summary>
	void HandleOnPressMission(GameObject go,bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);			
		}
		else
		{
			if(OnClickButton!=null)
				OnClickButton((int)ButtonID.MISSION);			

		}
	}	

	/// <summary>
	/// The button's role follows powerUpMode. In power-up mode a press plays the close sound and
	/// release reports BACK; otherwise it plays the click sound and reports NEXT.
	/// </summary>
	void HandleOnPressBack(GameObject go,bool state)
	{
		if (changing)
			return;

		if (state)
		{
			if(powerUpMode)
			AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLOSE);
			else
				AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		}
		else
		{
			if(OnClickButton!=null) {
				if(powerUpMode)
					OnClickButton((int)ButtonID.BACK);
				else
					OnClickButton((int)ButtonID.NEXT);
			}
		}
	}

	#region UIBoard Events

	/// <summary>
	/// GetComponent fetches the listener on each call; removing the same handlers in OnDisable
	/// keeps enable cycles from adding duplicates.
	/// </summary>
	public override void OnEnable ()
	{
		btn_play.GetComponent<UIEventListener>().onClick += HandleOnClickNext;
		btn_play.GetComponent<UIEventListener>().onPress += HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress += HandleOnPressMission;
		btn_powerUp.GetComponent<UIEventListener>().onPress += HandleOnPressBack;		

	}

	public override void OnDisable ()
	{

		btn_play.GetComponent<UIEventListener>().onClick -= HandleOnClickNext;
		btn_play.GetComponent<UIEventListener>().onPress -= HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress -= HandleOnPressMission;
		btn_powerUp.GetComponent<UIEventListener>().onPress -= HandleOnPressBack;		
		
	}
	#endregion
}
