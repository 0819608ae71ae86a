using UnityEngine;

public class Player : MonoBehaviour {
	public delegate void PlayerStateDelegate(GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus);

	public Transform cachedTransform;
	public Transform sideKickPoint;
	public float maxDashSpeed;

	public event GameDelegate.FloatDelegate OnPlayerMove;
	public event GameDelegate.FloatDelegate OnSpeedChange;
	public event GameDelegate.VoidDelegate OnTimeOver;
	public event PlayerStateDelegate OnPlayerChangeState;

	public bool ultraDashing { get; private set; }
	public GameGlobal.PlayerState CurrentState { get; private set; }
	public bool Dashing { get; private set; }
	public bool MagnetActived { get; private set; }
	public bool EnterBonus { set; private get; }
	public bool TimeOver { set; private get; }

	public void Init(HamsterData hamsterData) { }
	public void UpdateControlState(bool jumpBtn, bool btnDown) { }
	public void UltraDash(float time) { }
	public void Dash(float time, float speed = 0f, bool showEffect = true) { }
	public void Magnet(float time, bool showEffect, bool pull) { }
	public bool SkillDash(float skillVal, string visual) { return false; }
	public void EnterTunnel() { }
	public void ExitTunnel() { }
	public void MovePlayerPosOnPath(Vector3[] path, float speed, GameDelegate.VoidDelegate callback = null) { }
	public void Falling() { }
	public void Expire() { }
	public void Hit() { }
	public bool CheckCrash() { return false; }
	public bool CheckHit() { return false; }
	public void Revive() { }
	public void StartKataMutation(GameDelegate.VoidDelegate callback) { }
	public void EndKataRecovery(GameDelegate.VoidDelegate callback) { }
}
