/*
 * Lays out a list of score entries as UIScoreCell rows in a grid, reusing cells from earlier
 * calls, and raises onClickAddFriend when the add-friend control is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScorePanel : MonoBehaviour {

	public GameObject cachedGameObject;

    [SerializeField]
    UIGrid grid;
    
    [SerializeField]
    UIScoreCell cellPrefab;

	[SerializeField]
	GameObject addFriendPrefab;

	[SerializeField]
	UIEventListener addFriendListener;
	
	[SerializeField]
	GameObject addFrdcell;

    List<UIScoreCell> cellList = new List<UIScoreCell>();
	
	public event GameDelegate.VoidDelegate onClickAddFriend;

    void OnEnable() {
		cachedGameObject = this.gameObject;
		// Subscribed here and removed in OnDisable, so re-enabling never adds a second handler.
		addFriendListener.onPress += HeandleOnPressAddFriend;
    }

    void OnDisable() {
		addFriendListener.onPress -= HeandleOnPressAddFriend;
    }

    public void SetupScore(List<object> scoreData) {
        var rootTransform = grid.transform;

        // Rows are filled by position with rank i+1; missing or destroyed cells are created, and
        // cells past the end of scoreData keep their old content.
        for(int i = 0; i < scoreData.Count; i++) {
            if (i < cellList.Count) {
                if (cellList[i] != null) {
                    cellList[i].SetupCell(i + 1, (Dictionary<string, object>)scoreData[i]);
                }
                else {
                    cellList[i] = CreateCell(rootTransform);
                }
            }
            else {
                cellList.Add(CreateCell(rootTransform));    
            }
            cellList[i].SetupCell(i + 1, (Dictionary<string, object>)scoreData[i]);
        }

        grid.repositionNow = true;
    }

    public UIScoreCell CreateCell(Transform parent) {
        var cell = GameObject.Instantiate(cellPrefab);
        cell.transform.parent = parent;
        cell.transform.localScale = Vector3.one;

        return cell;
    }
    
	private void HeandleOnPressAddFriend(GameObject go, bool state){
		if (state) {
		}else{
			if (onClickAddFriend != null)
				onClickAddFriend();
		}
	}
}
