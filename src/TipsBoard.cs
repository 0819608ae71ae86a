/*
 * Runs two tutorials: a single start-of-play tip ended by its button, and a menu walkthrough
 * through tipsContainer. Each menu step shows its target object, optionally holding a copy of
 * another scene object, and binds HandleOnClickNext to its trigger's release. A tap performs the
 * step's menu action, then NextTip hides the step and, after an optional delay, prepares the next
 * one. Past the last step it marks the menu tutorial ended in GameSave, unbinds the trigger, hides
 * the board and calls the stored callback once.
 */
using UnityEngine;
using System.Collections;

public class TipsBoard : MonoBehaviour
{
	public enum TipAct
	{
		NONE,
		SIDEKICK,
		SK_SELECT,
		SK_BUY,
		POWERUP,
		EXP,
		STAMINA,
		SIDEMENU_OPEN,
		SIDEMENU_CLOSE
	}

	[System.Serializable]
	public class TipsStep
	{
		public TipAct act;
		public GameObject targetObject;
		public bool findTrigger;
		public UIEventTrigger nextTrigger;

		public bool clone;
		public GameObject cloneObject;
	}

	public GameDelegate.VoidDelegate showTipsEnd;

	public TipsStep tipStartPlay;
	public TipsStep[] tipsContainer;
	public int currentTutorialIdx;
	public UIEventTrigger bgTrigger;
	/// <summary>
	/// The trigger currently bound to HandleOnClickNext. It is kept so a new step's trigger can
	/// replace the old binding.
	/// </summary>
	UIEventTrigger nextTrigger;

	public void ShowPlayTips (GameDelegate.VoidDelegate callback)
	{
		if (tipStartPlay.clone) {
			CloneStepObject (tipStartPlay);
		}
		EventDelegate.Add (tipStartPlay.nextTrigger.onClick, HandleOnClickStart);

		showTipsEnd = callback;
		gameObject.SetActive (true);
		tipStartPlay.targetObject.SetActive (true);
		UISprite sprite = tipStartPlay.nextTrigger.gameObject.GetComponent<UILableButton> ().icon;
		sprite.spriteName = Localization.Get (MenuButtonBorad.GetButtonSPName ((int)MenuButtonBorad.ButtonID.START), true);
		sprite.MakePixelPerfect ();
	}

	public void HandleOnClickStart ()
	{
		AudioManager.PlayInGameSFX (AudioManager.SFXClips.BUTTON_CLICK);
		// Without a stored callback the tap only plays the sound, and the handler stays bound with
		// the board still visible.
		if (showTipsEnd != null) {
			EventDelegate.Remove (tipStartPlay.nextTrigger.onClick, HandleOnClickStart);
			showTipsEnd ();
			showTipsEnd = null;
			gameObject.SetActive (false);
		}
	}

	public void ShowMenuTips (GameDelegate.VoidDelegate callback)
	{
		GameSave.GetInstance ().MenuTutorialProcess = GameSave.MenuTutorialState.MENU;
		showTipsEnd = callback;
		gameObject.SetActive (true);
		currentTutorialIdx = 0;
		PrepareTips (tipsContainer [currentTutorialIdx]);
	}

	public void HandleOnClickNext ()
	{
		// NextTip hides the step's object while it waits; the step then takes no second tap.
		if (!tipsContainer [currentTutorialIdx].targetObject.activeSelf)
			return;
		if (tipsContainer [currentTutorialIdx].act == TipAct.POWERUP) {
			AudioManager.PlayInGameSFX (AudioManager.SFXClips.BUTTON_CLICK);
		} else if (tipsContainer [currentTutorialIdx].act == TipAct.SK_BUY) {
			AudioManager.PlayInGameSFX (AudioManager.SFXClips.BUTTON_CLICK);
		}
		Debug.Log ("TipsBoard HandleOnClickNext");
		HandleTipAct (tipsContainer [currentTutorialIdx]);
	}

	void PrepareTips (TipsStep step)
	{
		if (step.clone) {
			CloneStepObject (step);
		}
		step.targetObject.SetActive (true); 
		// Steps that share one trigger keep a single binding, so one release never runs the
		// handler twice.
		if (nextTrigger != step.nextTrigger) {
			if (nextTrigger != null) {
				EventDelegate.Remove (nextTrigger.onRelease, HandleOnClickNext);	
			}
			EventDelegate.Add (step.nextTrigger.onRelease, HandleOnClickNext);
			nextTrigger = step.nextTrigger;
		}
		switch (step.act) {
		case TipAct.STAMINA:
			step.targetObject.GetComponent<StaminaSlot> ().Setup ();
			break;
		case TipAct.SIDEMENU_OPEN:
			GamePrepareManager.Instance.MenuUIController.board_sideMenu.OnClickOpen ();
			break;
		}
	}

	void CloneStepObject (TipsStep step)
	{
		// The target moves to the source object's position, and the copy is centered inside it at
		// unit scale, so it appears over the original.
		step.targetObject.transform.position = step.cloneObject.transform.position;
		GameObject clone = Instantiate (step.cloneObject);
		clone.transform.SetParent (step.targetObject.transform);
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		// With findTrigger the copy itself becomes the tap target, and a UIEventTrigger is added
		// if it has none.
		if (step.findTrigger) {
			step.nextTrigger = clone.GetComponent<UIEventTrigger> ();
			if (step.nextTrigger == null) {
				step.nextTrigger = clone.AddComponent<UIEventTrigger> ();
			}
		} else if (step.nextTrigger == null) {
			// With no trigger set, the copy's buttons and colliders are disabled so it only
			// displays, and the background trigger advances the step. The chosen trigger is stored
			// on the step, so later runs reuse it.
			UIButton[] btns = clone.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < btns.Length; i++) {
				btns [i].enabled = false;
			}
			Collider[] cols = clone.GetComponentsInChildren<Collider> ();
			for (int i = 0; i < cols.Length; i++) {
				cols [i].enabled = false;
			}
			step.nextTrigger = bgTrigger;
		}
	}

	void NextTip (float waitTime = 0)
	{
		Debug.Log ("TipsBoard NextTip:" + currentTutorialIdx);
		if (currentTutorialIdx < tipsContainer.Length - 1) {
			tipsContainer [currentTutorialIdx].targetObject.SetActive (false);
			StartCoroutine (WaitForNext (waitTime, () => {
				currentTutorialIdx++;
				// If sidekick "sk01" already has a level, the SIDEKICK step and the two steps
				// after it are skipped. For example, finishing step 1 when step 2 is SIDEKICK
				// prepares step 5, which must exist in the container.
				if(tipsContainer [currentTutorialIdx].act == TipAct.SIDEKICK && GameSave.GetInstance().GetSidekickLevel("sk01")!=0)
				{
					currentTutorialIdx+=3;
				}
				PrepareTips (tipsContainer [currentTutorialIdx]);
			}));
		} else {
			GameSave.GetInstance().MenuTutorialProcess = GameSave.MenuTutorialState.END;
			EventDelegate.Remove (nextTrigger.onRelease, HandleOnClickNext);	
			nextTrigger = null;
			currentTutorialIdx = 0;
			gameObject.SetActive (false);
			if (showTipsEnd != null) {
				showTipsEnd ();
				showTipsEnd = null;
				gameObject.SetActive (false);
			}
		}
	}

	void HandleTipAct (TipsStep step)
	{
		switch (step.act) {
		case TipAct.NONE:
			NextTip ();
		break;
		case TipAct.SIDEKICK:
			GamePrepareManager.Instance.CharacterManager.ShowSideKickPopup (true, null);
			NextTip (0.5f);
		break;
		case TipAct.SK_SELECT:
			GamePrepareManager.Instance.CharacterManager.ShowSideKickUpgradePopup (0);
			NextTip (0.5f);
		break;
		case TipAct.SK_BUY: 
			// NextTip runs only from the upgrade callback, after the sidekick is selected, saved,
			// applied to the menu and its popup closed. The callback's bool is not read.
			GamePrepareManager.Instance.CharacterManager.UpgradeSideKick ("sk01", false, (boolVal) => {
				GameSave.GetInstance().SelectedSidekick = "sk01";
				GameSave.GetInstance().SaveSidekickData();
				GamePrepareManager.Instance.MenuUIController.ChangeSidekick (GamePrepareManager.Instance.CharacterManager.GetSelectedSideKickStatsRow ().Skin,true);
				GamePrepareManager.Instance.CharacterManager.CloseSideKickPopup ();
				NextTip ();
			});
		break;
		case TipAct.POWERUP:
			GamePrepareManager.Instance.MenuUIController.UpdateMenuBoards (MenuUIController.MenuState.Upgrade);
			NextTip (0.5f);
		break;
		case TipAct.SIDEMENU_CLOSE:
			GamePrepareManager.Instance.MenuUIController.board_sideMenu.OnClickClose ();
			NextTip ();
		break;
		default:
			NextTip ();
		break;
		}
	}

	IEnumerator WaitForNext (float waitTime, GameDelegate.VoidDelegate callback)
	{
		// A zero or negative wait runs the callback in the same frame, without yielding.
		if (waitTime <= 0) {
			callback ();
			yield break;
		}
		yield return new WaitForSeconds (waitTime);
		callback ();
	}
}
