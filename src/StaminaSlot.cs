/*
 * Shows stamina as a row of heart sprites plus a "+N" label for stamina above
 * GameTimeManager.MaxHeart, and passes taps on its add button to onClickAdd. While enabled it
 * listens to GameSave stamina changes, which redraw the hearts, and to the GameTimeManager stamina
 * timer, which writes into the same label. OnDisable removes all three subscriptions.
 */
using UnityEngine;

public class StaminaSlot : MonoBehaviour
{
	public static int STAMINA_ADD_INTERVAL = 300;
	public System.Action onClickAdd;
	public UISprite[] heartSpriteList;
	public UILabel lb_ex;
	public UIButton btn_add;
	public int currentHeart;

	void OnEnable ()
	{
		if (btn_add != null) {
			EventDelegate.Add (btn_add.onClick, OnClickAdd);	
		}
		GameSave.GetInstance ().OnStaminaValueChange += HandleOnStaminaValueChange;
		GameTimeManager.AddStaminaTimerDelegate (HandleOnStaminaTimerChange);
	}

	void OnDisable ()
	{
		if (btn_add != null) {
			EventDelegate.Remove (btn_add.onClick, OnClickAdd);
		}
		GameSave.GetInstance ().OnStaminaValueChange -= HandleOnStaminaValueChange;
		GameTimeManager.RemoveStaminaTimerDelegate (HandleOnStaminaTimerChange);
	}

	void HandleOnStaminaValueChange (int intValue)
	{
		SetupHearts ();
	}

	void HandleOnStaminaTimerChange (string stringValue)
	{
		lb_ex.text = stringValue;
		// currentHeart is the value cached by the last redraw. Above the cap the surplus replaces
		// the countdown, so MaxHeart 5 and currentHeart 7 show "+2".
		if (currentHeart > GameTimeManager.MaxHeart) {
			lb_ex.text = "+" + (currentHeart - GameTimeManager.MaxHeart);
		}
	}

	public void Setup ()
	{
		if (GameSave.GetInstance ().ExStaminaSlot) {
			heartSpriteList[heartSpriteList.Length - 1].spriteName = "UI_Main_lifebar03";
			heartSpriteList[heartSpriteList.Length - 1].MakePixelPerfect ();
			heartSpriteList[heartSpriteList.Length - 1].enabled = false;
		} else {
			heartSpriteList[heartSpriteList.Length - 1].spriteName = "UI_Main_lifebar04";
			heartSpriteList[heartSpriteList.Length - 1].MakePixelPerfect ();
			heartSpriteList[heartSpriteList.Length - 1].enabled = true;
		}
		SetupHearts ();
	}

	private void SetupHearts ()
	{
		lb_ex.text = string.Empty;
		currentHeart = GameSave.GetInstance ().Stamina;
		// Heart i shows when stamina exceeds i, so stamina 3 shows hearts 0 to 2. The list must
		// hold at least MaxHeart sprites for this loop.
		for (int i = 0; i < GameTimeManager.MaxHeart; i++) {
			heartSpriteList [i].enabled = (currentHeart > i);
		}
		if (currentHeart > GameTimeManager.MaxHeart) {
			lb_ex.text = "+" + (currentHeart - GameTimeManager.MaxHeart);
		}
	}

	private void OnClickAdd ()
	{

		if (onClickAdd != null) {
			onClickAdd ();
		}
	}
}
