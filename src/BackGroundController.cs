using UnityEngine;

public class BackGroundController : MonoBehaviour {
	public void SetBackgrounds(GameBackGroundData bgData) {
	}

	public void SetBackgroundsWithFade(GameBackGroundData bgData, GameDelegate.VoidDelegate callback) {
	}

	public void SetMoveTime(float time) {
	}

	public void ChangeBGSpeedFactor(float factor) {
	}
}
