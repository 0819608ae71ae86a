/*
 * A collection row shows the reward text and one icon per person in the set, tinted white if
 * collected and black if not. It derives from the flags whether the whole set is complete.
 * UpdateRewardBtn then sets the claim button to locked, ready or done. Only the ready state turns
 * the button's collider on.
 */
using UnityEngine;

public class CollectionTableCell : UIPopupTableCell
{
	public UILabel lb_reward;
	public UISprite sp_btnIcon;
	public UISprite[] pplIconList;

	private Google2u.PeopleStatsRow[] pplDataList;
	private bool collectAll;

	/// <summary>
	/// collectFlags is indexed in step with pDataList. For example, with 3 icon slots, 2 people and
	/// flags {true, false}, icons 0 and 1 are shown, icon 1 is black, icon 2 is hidden and the
	/// button is locked. An empty people list leaves collectAll true.
	/// </summary>
	public void SetupCell(int idx, string reward, Google2u.PeopleStatsRow[] pDataList, bool[] collectFlags, bool collected)
	{
		base.SetupCell(idx);
		this.lb_reward.text = reward;
		this.pplDataList = pDataList;
		collectAll = true;
		for(int i=0; i<pplIconList.Length; i++){
			if(i < pplDataList.Length){
				this.pplIconList[i].cachedGameObject.SetActive(true);
				pplIconList[i].spriteName = this.pplDataList[i].Skin+"_icon";
				if(collectFlags[i]){
					pplIconList[i].color = Color.white;
				}else{
					collectAll = false;
					pplIconList[i].color = Color.black;
				}
			}else{
				this.pplIconList[i].cachedGameObject.SetActive(false);
			}
		}

		UpdateRewardBtn(collectAll, collected);
		sp_btnIcon.MakePixelPerfect();
	}
	/// <summary>
	/// Collected-and-rewarded shows the done icon; collected-but-unrewarded enables the button;
	/// anything incomplete is locked regardless of the rewarded flag.
	/// </summary>
	public void UpdateRewardBtn(bool collectAll, bool rewarded)
	{
		if(collectAll){
			if(rewarded){
				sp_btnIcon.spriteName = "UI_Icon_CollectionDone";
				this.btn_select.GetComponent<Collider>().enabled = false;
				btn_select.normalSprite = btn_select.disabledSprite;
			}else{
				sp_btnIcon.spriteName = "UI_Icon_CollectionReady";
				this.btn_select.GetComponent<Collider>().enabled = true;
			}
		}else{
			sp_btnIcon.spriteName = "UI_Icon_CollectionLocked";
			this.btn_select.GetComponent<Collider>().enabled = false;
			btn_select.normalSprite = btn_select.disabledSprite;
		}
		sp_btnIcon.MakePixelPerfect();
	}
}
