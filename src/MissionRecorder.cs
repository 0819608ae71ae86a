/*
 * Tracks one mission during play: StartRecorderMission slides the mission banner in after a delay,
 * and ChangeMissionRecord takes progress values for the matching mission type, updating a
 * current/target label. Once the value reaches the target, it flags completion in the save, plays
 * a sound, shows the complete text and slides the banner away, after which further updates are
 * ignored until the next start.
 */
using UnityEngine;
using System.Collections;

public class MissionRecorder : MonoBehaviour {

	public Mission currentMission;
    public float currentValue;

	[SerializeField]
	UIWidget wg_missionMsg;
	[SerializeField]
	UILabel lb_missionMsg;
	[SerializeField]
	UILabel lb_missionVal;
	[SerializeField]
	Vector3 msgHidePos;
	[SerializeField]
	Vector3 msgShowPos;

    public bool missionComplete = false;

    bool startRecord = false;

	public void StartRecorderMission(Mission mission){

		wg_missionMsg.gameObject.SetActive(true);
		startRecord = true;
		missionComplete = false;
		currentMission = mission;
		lb_missionMsg.text = string.Format(Localization.Get(currentMission.desc),currentMission.value);
		// The value is truncated for display, so 12.7 against a target of 30 shows as 12/30.
		lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;
		StartCoroutine(MoveMissionMsg(msgHidePos,msgShowPos,0.2f));
	}

	IEnumerator MoveMissionMsg(Vector3 from, Vector3 to, float time){
		// Both the show and the hide slides start only after this 2 s delay.
		yield return new WaitForSeconds(2);
		float t = 0f;
		float rate = 1/time;
		// Lerp clamps t above 1, so the banner ends exactly at the target position.
		while(t < 1f){
			t+=Time.deltaTime * rate;
			wg_missionMsg.cachedTransform.localPosition = Vector3.Lerp(from,to,t);
			yield return null;
		}
	}

	
	public void ChangeMissionRecord(float floatValue, MissionType mType)
	{
        if (!startRecord || mType != currentMission.type || missionComplete)
            return;

		// The value replaces the previous one rather than adding to it, so callers pass the
		// running total.
		currentValue = floatValue;
		// Reaching the target exactly counts as complete.
		if(currentValue < currentMission.value)
		{
			lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;
		}
		else{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MISSION);
			GameSave.GetInstance().MissionComplete = true;
			missionComplete = true;
			lb_missionVal.text = Localization.Get("COMPLETE");	
			StartCoroutine(MoveMissionMsg(msgShowPos,msgHidePos,1));
		}
	}
}
