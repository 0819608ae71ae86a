using UnityEngine;

public class FollowPlayerCam : MonoBehaviour {
	public Transform target;
	public bool startFollowing;

	public void SetFollowOffset(Vector3 offset) {
	}
}
