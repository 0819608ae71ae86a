using UnityEngine;

/* @ GOAL: the camera keeps to the target's x
 * The offset (StageManager.GetCamOffset: the track's tileRoot position and the mode's offset) adds
 * to that x and fixes the camera's height and depth for the current track
 */
public class FollowPlayerCam : MonoBehaviour
{
	public Transform target;
	public bool startFollowing;

	Vector3 followOffset;

	public void SetFollowOffset(Vector3 offset)
	{
		followOffset = offset;
	}

	void LateUpdate()
	{
		if (!startFollowing || target == null)
		{
			return;
		}

		transform.position = new Vector3(target.position.x + followOffset.x, followOffset.y, followOffset.z);
	}
}
