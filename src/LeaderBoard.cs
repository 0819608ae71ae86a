/*
 * Drives a side board that switches, behind a gate animation, among an info panel, a score panel
 * and a login panel, and turns presses on its buttons into one int event. Each button handler
 * plays a sound on press-down and raises OnClickButton with its ButtonID on release, leaving the
 * action to whoever subscribes. The Show methods fill the shared info labels for an upgrade or a
 * consumable. currentShowConsumable remembers which consumable is shown, so quantity changes from
 * GameSave can refresh its count while the info panel is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LeaderBoard : UIBoard
{
	/// <summary>
	/// Subscribers receive these values cast to int, so inserting or reordering members changes the
	/// numbers they compare against; DAILYBONUS is 0 and ADD_FRIEND is 9.
	/// </summary>
	public enum ButtonID
	{
		DAILYBONUS,//daily bonus Button
		COLLECTION,//Collection Button
		SETTING,//Setting Button
		NEWS,
		LOGIN,
		BUY,
		RELOAD,
		G_PLUS,
        G_PLAY,
        ADD_FRIEND
	}

	/// <summary>
	/// Reads and writes the score label directly, so the value is whatever text was last shown, not
	/// a number.
	/// </summary>
	public string LocalScore
	{
		get{return lb_score.text;}
		set{lb_score.text = value;}
	}

	List<object> scoreList = new List<object>();

	public UIGate gate;
	[SerializeField]
	UIPanel infoPanel;
	[SerializeField] UIScorePanel scorePanel;
    [SerializeField] UIPanel loginPanel;
	[SerializeField] UILabel lb_name;
	[SerializeField] UISprite sp_icon;
	[SerializeField] UILabel lb_desc;
	[SerializeField] UISprite sp_btnIcon;
	[SerializeField] UILabel lb_price;

	[SerializeField] UILabel lb_score;
	[SerializeField] UILabel lb_qty;

	[SerializeField] UILabel lb_title;

	[SerializeField] UIEventListener btn_buy;
	[SerializeField] UIEventListener btn_login;
	[SerializeField] UIEventListener btn_dailyBonus;
	[SerializeField] UIEventListener btn_collection;
	[SerializeField] UIEventListener btn_setting;
	[SerializeField] UIEventListener btn_news;
    [SerializeField] UIEventListener btn_g_plus;
    [SerializeField] UIEventListener btn_g_play;
    [SerializeField] GameObject facebookCoinRewardSprite;

	/// <summary>
	/// Sends the ButtonID of the button as an int; RELOAD when the language changes.
	/// </summary>
	public event GameDelegate.IntDelegate OnClickButton;

	/// <summary>
	/// Every handler added here is removed in OnDisable, so repeated enable and disable cycles
	/// never stack duplicate subscriptions; the GameSave event is released too, so a disabled board
	/// stops updating its quantity label.
	/// </summary>
	public override void OnEnable ()
	{
		OnSceneDebug.Log ("LeaderBoard OnEnable()");
		btn_buy.onPress += HandleOnClickBuyBtn;
		btn_dailyBonus.onPress += HandleOnClickDailyBonus;
		btn_collection.onPress += HandleOnClickCollection;
		btn_setting.onPress += HandleOnClickSetting;
		btn_news.onPress += HandleOnClickNews;
		btn_login.onPress += HandleOnClickLoginBtn;
        btn_g_plus.onPress += HandleOnClickGPlusBtn;
        btn_g_play.onPress += HandleOnClickGPlayBtn;

		scorePanel.onClickAddFriend += HandleonClickAddFriend;
		GameSave.GetInstance().OnConsumableQtyChange += HandleOnConsumableQtyChange;
	}

	public override void OnDisable ()
	{
		btn_buy.onPress -= HandleOnClickBuyBtn;
		btn_dailyBonus.onPress -= HandleOnClickDailyBonus;
		btn_collection.onPress -= HandleOnClickCollection;
		btn_setting.onPress -= HandleOnClickSetting;
		btn_news.onPress -= HandleOnClickNews;
		btn_login.onPress -= HandleOnClickLoginBtn;
        btn_g_plus.onPress -= HandleOnClickGPlusBtn;
        btn_g_play.onPress -= HandleOnClickGPlayBtn;

		scorePanel.onClickAddFriend -= HandleonClickAddFriend;
		GameSave.GetInstance().OnConsumableQtyChange -= HandleOnConsumableQtyChange;
	}

	/// <summary>
	/// NGUI onPress passes true on press-down and false on release; this button plays the shop
	/// sound on press and reports BUY only on release. The other button handlers follow the same
	/// two steps with the plain click sound.
	/// </summary>
	void HandleOnClickBuyBtn (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX(AudioManager.SFXClips.SHOP_BUY);	
		} else {
			if(OnClickButton!=null)
				OnClickButton((int)ButtonID.BUY);
		}
	}
	void HandleOnClickLoginBtn (GameObject go, bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if(OnClickButton!=null)
                OnClickButton((int)ButtonID.LOGIN);
        }
	}
	void HandleOnClickDailyBonus (GameObject go, bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if(OnClickButton!=null)
                OnClickButton((int)ButtonID.DAILYBONUS);
        }
	}
	void HandleOnClickCollection (GameObject go, bool state)
	{
		OnSceneDebug.Log("LeaderBoard.HandleOnClickCollection()");
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if(OnClickButton!=null)
                OnClickButton((int)ButtonID.COLLECTION);
        }
	}
	void HandleOnClickSetting (GameObject go, bool state)
	{
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if(OnClickButton!=null)
                OnClickButton((int)ButtonID.SETTING);
        }
	}

	bool newsClickedRecently = false;

	void HandleOnClickNews(GameObject go, bool state)
	{
		if (newsClickedRecently == true)
			return;

		newsClickedRecently = true;


		OnSceneDebug.Log("LeaderBoard.HandleOnClickNews()");
		if (state)
		{
			AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);					
		}
		else
		{		
			if(OnClickButton!=null)
				OnClickButton((int)ButtonID.NEWS);

		}
		
		for (float t = 0; t < 1f; t += Time.unscaledDeltaTime)
		{
		}
		newsClickedRecently = false;
	}

    void HandleOnClickGPlusBtn(GameObject go, bool state)
    {
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.G_PLUS);
        }
    }

    void HandleOnClickGPlayBtn(GameObject go, bool state)
    {
        if (state)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
        }
        else
        {
            if (OnClickButton != null)
                OnClickButton((int)ButtonID.G_PLAY);
        }
    }

	/// <summary>
	/// The score panel raises its own add-friend event with no press state, so no sound is played
	/// here and ADD_FRIEND is reported at once.
	/// </summary>
	void HandleonClickAddFriend()
	{
		if (OnClickButton != null)
			OnClickButton((int)ButtonID.ADD_FRIEND);
	}

    /// <summary>
    /// This class only ever sets it to true, so once true it means score data has been handed to
    /// the panel at least once.
    /// </summary>
    public bool scoresReady = false;
	public void SetupScores(List<object> scoreData)
	{
		scoresReady = true;
		scorePanel.SetupScore (scoreData);
	}


	/// <summary>
	/// The panels are swapped only in the callback call where opened is false, with both gate
	/// phases given 0.2 seconds; afterwards the score panel is the only one of the three left
	/// active.
	/// </summary>
	public void ShowScorePanel()
	{
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool opened) {
			if(!opened) {
				infoPanel.cachedGameObject.SetActive(false);
				scorePanel.cachedGameObject.SetActive(true);
                loginPanel.cachedGameObject.SetActive(false);
				lb_title.SetTextAndLocalizeFont(Localization.Get("LEADERBOARD"));
			}
		});
	}
	/// <summary>
	/// Runs the same gate sequence as ShowScorePanel, leaving only the login panel active; the
	/// title uses the SCORE key.
	/// </summary>
	public void ShowLoginPanel()
	{
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool opened) {
			if(!opened) {
				infoPanel.cachedGameObject.SetActive(false);
				scorePanel.cachedGameObject.SetActive(false);
				loginPanel.cachedGameObject.SetActive(true);
				lb_title.SetTextAndLocalizeFont(Localization.Get("SCORE"));
			}
		});
	}

	/// <summary>
	/// The callback runs before the info panel is activated, so callers fill its labels while the
	/// swap is hidden behind the gate and the panel appears already populated.
	/// </summary>
	public void ShowInfoPanel(GameDelegate.VoidDelegate callback)
	{
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool opened) {
			if(!opened) {
				if(callback!=null)
					callback();
                infoPanel.cachedGameObject.SetActive(true);
                scorePanel.cachedGameObject.SetActive(false);
                loginPanel.cachedGameObject.SetActive(false);
			}
		});
	}

	/// <summary>
	/// Fills the info labels at once with no panel switch, using name and desc as raw text rather
	/// than as localization keys; when canbuy is false the buy button is hidden and the price label
	/// shows MAX.
	/// </summary>
	public void PresetInfo(Upgrades content, bool canbuy = true)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		sp_icon.MakePixelPerfect ();
		lb_desc.text = content.desc;
		btn_buy.gameObject.SetActive (canbuy);
		if(canbuy) {
			lb_price.SetTextAndLocalizeFont(GamePrepareManager.GetPriceString (content.currency, content.upgradeCost));
		} else {
			lb_price.SetTextAndLocalizeFont(Localization.Get("MAX"));
		}
	}
	/// <summary>
	/// Clearing currentShowConsumable stops later quantity events from overwriting lb_qty with a
	/// consumable count. When the score or login panel is up, the labels are filled inside the gate
	/// transition; otherwise they are filled at once into the panel already showing. A level 3
	/// upgrade shows Lv.3, and one that can't be bought shows LEVEL_MAXED as its price with its buy
	/// button hidden.
	/// </summary>
	public void ShowUpgradesContent(Upgrades content, bool canbuy = true)
	{
		currentShowConsumable = null;
		if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf) {
			ShowInfoPanel (delegate() {
				if (canbuy) {
					lb_qty.text = "Lv." + content.level;
				} else {
					lb_qty.text = Localization.Get ("MAX");
				}
				lb_name.text = Localization.Get (content.name);
				sp_icon.spriteName = content.icon;
				sp_icon.MakePixelPerfect ();
				lb_desc.text = Localization.Get (content.desc);
				btn_buy.gameObject.SetActive (canbuy);
				if (canbuy) {
					lb_price.SetTextAndLocalizeFont(GamePrepareManager.GetPriceString (content.currency, content.upgradeCost));
				} else {
					lb_price.SetTextAndLocalizeFont(Localization.Get("LEVEL_MAXED"));
				}
				lb_title.SetTextAndLocalizeFont(Localization.Get("UPGRADES"));
			});
		} else {
			lb_name.text = Localization.Get (content.name);
			lb_qty.text = "Lv." + content.level;
			sp_icon.spriteName = content.icon;
			sp_icon.MakePixelPerfect ();
			lb_desc.text = Localization.Get (content.desc);
			btn_buy.gameObject.SetActive (canbuy);
			if(canbuy) {
				lb_price.SetTextAndLocalizeFont(GamePrepareManager.GetPriceString (content.currency, content.upgradeCost));
			} else {
				lb_price.SetTextAndLocalizeFont(Localization.Get("LEVEL_MAXED"));
			}
			lb_title.SetTextAndLocalizeFont(Localization.Get("UPGRADES"));
		}
	}

	/// <summary>
	/// Called by NGUI when the language changes; reported as RELOAD so the owner can refresh
	/// localized text.
	/// </summary>
	void OnLocalize()
	{
		if(OnClickButton!=null)
			OnClickButton((int)ButtonID.RELOAD);
	}

	/// <summary>
	/// Only touches the label while the info panel is visible and the event's type equals the shown
	/// consumable's enum value; with type 2 shown, an event of (2, 5) shows &lt;x&gt;5 while (1, 5)
	/// is ignored.
	/// </summary>
	void HandleOnConsumableQtyChange (int typeVal, int qtyVal)
	{
		if (infoPanel.cachedGameObject.activeSelf) {
			if (currentShowConsumable != null && (int)currentShowConsumable.type == typeVal) {
				lb_qty.text = "<x>" + qtyVal;
			}
		}
	}

	/// <summary>
	/// Set by ShowConsumablesContent and cleared by ShowUpgradesContent;
	/// HandleOnConsumableQtyChange uses it to decide which quantity events belong to the info
	/// panel.
	/// </summary>
	Consumables currentShowConsumable;
	/// <summary>
	/// Both branches fill the same labels, and the first defers this into the gate transition when
	/// another panel is visible. With a quantity above zero the buy button becomes a toggle,
	/// labelled CANCEL when GetConsumablesState reports the item as on and USE otherwise. At zero
	/// it shows the price from content.currency and content.cost. Unlike the upgrade path, canbuy
	/// is not read, and the buy button is always shown.
	/// </summary>
	public void ShowConsumablesContent(Consumables content, bool canbuy = true)
	{
		currentShowConsumable = content;
		if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf) {
			ShowInfoPanel (delegate() {
				lb_name.text = Localization.Get (content.name);
				sp_icon.spriteName = content.icon;
				sp_icon.MakePixelPerfect ();
				lb_desc.text = Localization.Get (content.desc);
				int qty = GameSave.GetInstance ().GetConsumableQty (content.type, true);
				lb_qty.text = "<x>" + qty;
				lb_qty.gameObject.SetActive (true);
				if (qty > 0) {
					lb_price.SetTextAndLocalizeFont(GameSave.GetInstance ().GetConsumablesState (content.type) ? Localization.Get("CANCEL") : Localization.Get("USE"));
				} else {
					lb_price.SetTextAndLocalizeFont(GamePrepareManager.GetPriceString (content.currency, content.cost));
				}
				btn_buy.gameObject.SetActive (true);
				lb_title.SetTextAndLocalizeFont(Localization.Get("POWERUPS"));
			});
		} else {
			lb_name.text = Localization.Get (content.name);
			sp_icon.spriteName = content.icon;
			sp_icon.MakePixelPerfect ();
			lb_desc.text = Localization.Get (content.desc);
			int qty = GameSave.GetInstance ().GetConsumableQty (content.type, true);
			lb_qty.text = "<x>" + qty;
			lb_qty.gameObject.SetActive (true);
			if (qty > 0) {
				lb_price.SetTextAndLocalizeFont(GameSave.GetInstance ().GetConsumablesState (content.type) ? Localization.Get("CANCEL") : Localization.Get("USE"));
			} else {
				lb_price.SetTextAndLocalizeFont(GamePrepareManager.GetPriceString (content.currency, content.cost));
			}
			btn_buy.gameObject.SetActive (true);
			lb_title.SetTextAndLocalizeFont(Localization.Get("POWERUPS"));
		}
	}

    public void ShowFacebookCoinRewardHintSprite()
    {
        facebookCoinRewardSprite.SetActive(true);
    }

    public void HideFacebookCoinRewardHintSprite()
    {
        facebookCoinRewardSprite.SetActive(false);
    }
	
}
