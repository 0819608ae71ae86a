/*
 * Shows the player's coin, gem and coupon balances and the experience bar, and passes the add
 * buttons' clicks to whoever sets onClickAdd. Setup fills the counters directly from GameSave and
 * lays out the row. After that, the GameSave change events animate each counter toward its new
 * value; they are subscribed only while the board is enabled. The coin, gem and stamina add
 * buttons all end in onClickAdd, each with a different package type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccountBorad : UIBoard
{
	/// <summary>
	/// Receives the package the player asked to add. Each add handler checks it for null, so the
	/// board works with no listener attached.
	/// </summary>
	public System.Action<IAPManager.PackageType> onClickAdd;

	public PulsateNumber coinNumber;
	public UIButton btn_addcoin;
	public PulsateNumber gemNumber;
	public PulsateNumber couponNumber;
	public UIButton btn_addgem;
	public StaminaSlot staminaSlot;
	public ExpBar expBar;

	/// <summary>
	/// Every subscription here has a matching removal in OnDisable, so a disabled board gets no
	/// value changes or clicks.
	/// </summary>
	public override void OnEnable()
	{
		EventDelegate.Add(btn_addcoin.onClick, OnClickAddCoin);
		EventDelegate.Add(btn_addgem.onClick, OnClickAddGem);
		staminaSlot.onClickAdd += StaminaSlot_OnClickAdd;

		GameSave.GetInstance().OnCoinsValueChange += HandleOnCoinsValueChange;
		GameSave.GetInstance().OnGemValueChange += HandleOnGemValueChange;
		GameSave.GetInstance().OnCouponValueChange += HandleOnCouponValueChange;
	}

	public override void OnDisable()
	{
		EventDelegate.Remove(btn_addcoin.onClick, OnClickAddCoin);
		EventDelegate.Remove(btn_addgem.onClick, OnClickAddGem);
		staminaSlot.onClickAdd -= StaminaSlot_OnClickAdd;

		GameSave.GetInstance().OnCoinsValueChange -= HandleOnCoinsValueChange;
		GameSave.GetInstance().OnGemValueChange -= HandleOnGemValueChange;
		GameSave.GetInstance().OnCouponValueChange -= HandleOnCouponValueChange;
	}

	/// <summary>
	/// Sets the counters with no animation. With unlimited stamina the stamina slot is hidden and
	/// the exp, coin and gem widgets widen from 240 to 260. repositionNow makes the UITable lay out
	/// again.
	/// </summary>
	public void Setup()
	{
		coinNumber.CurrentNum = GameSave.GetInstance().TotalCoins;
		couponNumber.CurrentNum = GameSave.GetInstance().Coupons;
		gemNumber.CurrentNum = GameSave.GetInstance().TotalGems;

		UITable tb = gameObject.GetComponent<UITable>();
		if (GameSave.GetInstance().IsUnlimitedStamina)
		{
			tb.padding = Vector2.right * 10f;
			staminaSlot.gameObject.SetActive(false);
			expBar.widget.width = 260;
			coinNumber.widget.width = 260;
			gemNumber.widget.width = 260;
		}
		else
		{
			tb.padding = Vector2.zero;
			staminaSlot.gameObject.SetActive(true);
			staminaSlot.Setup();
			expBar.widget.width = 240;
			coinNumber.widget.width = 240;
			gemNumber.widget.width = 240;
		}
		tb.repositionNow = true;
	}

	private void HandleOnGemValueChange(int value)
	{
		if (gemNumber.CurrentNum != value)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			// The step is measured from TargetNum, not CurrentNum, so a change that arrives
			// mid-animation adds only the rest: with target 100 and new value 150, it adds 50 over
			// 0.5 s.
			gemNumber.Add(value - gemNumber.TargetNum, 0.5f);
		}
	}

	private void HandleOnCoinsValueChange(int value)
	{
		if (coinNumber.CurrentNum != value)
		{
			PlayAddCoinSFX();
			coinNumber.Add(value - coinNumber.TargetNum, 0.5f);
		}
	}

	private void HandleOnCouponValueChange(int value)
	{
		if (couponNumber == null || couponNumber.CurrentNum != value)
		{
			// A missing couponNumber is looked up by its object's name before it is used.
			if (couponNumber == null)
			{
				Debug.Log("Brute Force Solution at AcountBoard!!");
				couponNumber = GameObject.Find("Coupon_field").GetComponent<PulsateNumber>();
			}
			couponNumber.Add(value - couponNumber.TargetNum, 0.5f);
		}
	}

	private void PlayAddCoinSFX()
	{
		// Plays ten coin sounds 0.03 s apart, about 0.3 s in all, where gems get a single sound.
		StartCoroutine(IEnumeratorPlayAddCoinSFX(10, 0.03f));
	}

	IEnumerator IEnumeratorPlayAddCoinSFX(int time, float interval)
	{
		for (int i = 0; i < time; i++)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			yield return new WaitForSeconds(interval);
		}

	}

	public void UpdateExp(int rank, int exp, int maxExp)
	{
		expBar.UpdateRank(rank);
		expBar.UpdateExp(exp, maxExp);
	}

	private void OnClickAddCoin()
	{
		AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		if (onClickAdd != null)
		{
			onClickAdd(IAPManager.PackageType.COIN);
		}
	}

	private void OnClickAddGem()
	{
		AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		if (onClickAdd != null)
		{
			onClickAdd(IAPManager.PackageType.GEM);
		}
	}

	private void StaminaSlot_OnClickAdd()
	{
		AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
		if (onClickAdd != null)
		{
			onClickAdd(IAPManager.PackageType.STAMINA);
		}
	}
}
