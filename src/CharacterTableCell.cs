/*
 * A character list row shows a name, a level, a portrait, a grade badge and a price label. It also
 * has a level-up button, which doubles as the select button. The Selectable flag chooses the mode.
 * When it is true, the button uses the active sprite and Select toggles the highlight. When it is
 * false, Lock and UnLock write a gem, coin or coupon price. Clicks pass the row index to
 * OnClickLevelUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterTableCell :UIPopupTableCell
{

	/// <summary>
	/// Receives the row index from HandleOnClickLevelUp; left null, a click only plays the sound.
	/// </summary>
	public GameDelegate.IntDelegate OnClickLevelUp;
	
	public UILabel lb_name;
	public UISpriteNumber spn_level;
	public UILabel lb_time;
	public UILabel lb_desc;
	public UILabel lb_price;
	public UISprite sp_pic;
	public UISprite sp_grade;
	public UISprite sp_selectEffect;
	public UISprite sp_selectBG;
	public UIButton btn_lvup;

	public string lvUpBtnSpName;
	public string lvUpBtnDisSpName;

	public bool selectable;
	/// <summary>
	/// The setter also turns the level-up button's collider on or off, so a non-selectable cell
	/// ignores clicks.
	/// </summary>
	public bool Selectable{
		get{
			return selectable;
		}
		set{
			btn_lvup.GetComponent<Collider>().enabled = value;
            OnSceneDebug.Log("characterTableCell.Selectable");
            Debug.Log("characterTableCell.Selectable");
			if(value){
				btn_lvup.normalSprite = lvUpBtnSpName;
				lb_price.SetTextAndLocalizeFont(Localization.Get("SELECT"));
			}
			else{
				btn_lvup.normalSprite = lvUpBtnDisSpName;
                OnSceneDebug.Log("characterTableCell.Selectable = false");
                Debug.Log("characterTableCell.Selectable = false");
            }
			selectable = value;
		}
	}

	/// <summary>
	/// Zero-pads the grade to two digits, so grade 3 gives "UI_Icon_Badge03" and grade 12 gives
	/// "UI_Icon_Badge12".
	/// </summary>
	public virtual string GetGradeSpriteName(int grade)
	{
		return "UI_Icon_Badge"+grade.ToString("00");
	}
	public override void SetupCell(int idx)
	{
		base.SetupCell(idx);
		lb_name.bitmapFont = Localization.GetFont();
	}
	/// <summary>
	/// Writes the gem price only when the cell is not selectable; a gem cost of 0 shows the FREE
	/// text instead.
	/// </summary>
	public virtual void Lock(int gem)
	{
		if(Selectable == false){
			if(gem == 0){
				lb_price.SetTextAndLocalizeFont(Localization.Get("FREE"));
			}
			else{
				lb_price.SetTextAndLocalizeFont("<GEM> "+gem.ToString("N0"));
			}
		}
	}
	/// <summary>
	/// The price label is enabled only when the cell is not selectable. In that case a value of 0
	/// shows FREE whatever the currency, and 1500 coins shows "&lt;COIN&gt; " plus 1500 with group
	/// separators.
	/// </summary>
	public virtual void UnLock(GameCurrency type, int val) 
	{
		lb_price.enabled = !Selectable;
		if(Selectable){
			lb_price.SetTextAndLocalizeFont(Localization.Get("SELECT"));
			sp_selectBG.spriteName = "UI_btn_generic";
		}else{
			sp_selectBG.spriteName = "UI_btn_generic";
			
			if(val == 0){
				lb_price.SetTextAndLocalizeFont(Localization.Get("FREE"));
			}
			else if(type == GameCurrency.COIN){
				lb_price.SetTextAndLocalizeFont("<COIN> "+val.ToString("N0"));
			}
			else{
				lb_price.SetTextAndLocalizeFont("<COUPON> "+val.ToString("N0"));
			}
		}
	}
	/// <summary>
	/// Does nothing and returns false on a non-selectable cell; otherwise it swaps the label and
	/// sprites between the SELECTED grey look and the SELECT look.
	/// </summary>
	public virtual bool Select(bool state)
	{
		if(Selectable){
			sp_selectEffect.enabled = state;
			if(state){
				lb_price.SetTextAndLocalizeFont(Localization.Get("SELECTED"));
				btn_select.normalSprite = "UI_btn_generic_grey";
				sp_selectBG.spriteName = "UI_btn_generic_grey";
			}else{
				lb_price.SetTextAndLocalizeFont(Localization.Get("SELECT"));
				btn_select.normalSprite = "UI_btn_generic";
				sp_selectBG.spriteName = "UI_btn_generic";
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Registration here and removal in OnDisable are paired, so the handler stays attached only
	/// while the cell is enabled.
	/// </summary>
	protected  override void OnEnable ()
	{
		base.OnEnable ();
		EventDelegate.Add(btn_lvup.onClick, HandleOnClickLevelUp);
	}
	protected override void OnDisable()
	{
		base.OnDisable ();
		EventDelegate.Remove(btn_lvup.onClick, HandleOnClickLevelUp);
	}

	protected virtual void HandleOnClickLevelUp()
	{
		AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		if(OnClickLevelUp != null){
			OnClickLevelUp(index);
		}
	}
}
