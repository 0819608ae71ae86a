using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

public class Player : MonoBehaviour
{
	public delegate void PlayerStateDelegate(GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus);
	/// <summary>
	/// Raised whenever the state, the dash, the magnet or the bonus route changes; SideKick and
	/// HamsterSkill pause on it.
	/// </summary>
	public event PlayerStateDelegate OnPlayerChangeState;

	public event GameDelegate.FloatDelegate OnPlayerMove;
	public event GameDelegate.FloatDelegate OnSpeedChange;
	public event GameDelegate.VoidDelegate OnTimeOver;

	public SkeletonAnimation skeletonAnimation;
	public HamsterSkill hamsterSkill;

	public Transform cachedTransform;
	public Transform sideKickPoint;

	/// <summary>
	/// The body (LAYER.Player) is what regions, tunnels and obstacles touch, and it finds the ground:
	/// it reaches a little below the feet, which are at the transform's position. The attract box
	/// (LAYER.PlayerAttract) picks power-ups up; the magnet circle (LAYER.CharacterMagnetRange) pulls
	/// them while the magnet or a dash is on.
	/// </summary>
	public BoxCollider2D bodyCollider;
	public BoxCollider2D attractCollider;
	public CircleCollider2D magnetCollider;

	public GameObject dashEffect;
	public GameObject magnetEffect;

	/// <summary>
	/// Speed along tunnel and bonus paths.
	/// </summary>
	public float maxDashSpeed = 20f;
	/// <summary>
	/// With gravity 60 a jump at 18 rises 2.7 units and lands after 0.6 s.
	/// </summary>
	public float gravity = 60f;
	public float jumpSpeed = 18f;
	/// <summary>
	/// A ground top up to this far above the feet is stepped onto.
	/// </summary>
	public float groundSnap = 0.3f;
	/// <summary>
	/// Part of the body and attract boxes' height kept while sliding; the bottom stays.
	/// </summary>
	public float slideHeight = 0.5f;
	public float hitTime = 1f;
	public float reviveTime = 3f;
	public float kataScale = 2f;

	float runSpeed;
	int maxJump;
	float dashSpeed;
	float dashTime;
	float magnetSize;

	int jumpCount;
	bool grounded;
	bool sliding;
	float velocityY;
	float stateTimer;
	float dashTimer;
	float currentDashSpeed;
	string dashAnimation;
	bool dashEffectOn;
	float magnetTimer;
	bool magnetEffectOn;
	bool enterBonus;
	bool timeOver;

	Vector3[] movePath;
	float pathPos;
	float pathSpeed;
	GameDelegate.VoidDelegate pathCallback;

	BoxCollider2D[] boxes;
	Vector2[] boxSizes;
	Vector2[] boxOffsets;
	List<Collider2D> grounds = new List<Collider2D>();

	public bool ultraDashing { get; private set; }
	public GameGlobal.PlayerState CurrentState { get; private set; }
	public bool Dashing { get { return dashTimer > 0; } }
	/// <summary>
	/// Also true while dashing, because a dash pulls items too and a pull lasts while this holds.
	/// </summary>
	public bool MagnetActived { get { return magnetTimer > 0 || Dashing; } }
	public bool EnterBonus { set { enterBonus = value; ChangeStateEvent(); } }

	/// <summary>
	/// Time over stops the runner and raises OnTimeOver once; Revive clears it.
	/// </summary>
	public bool TimeOver
	{
		set
		{
			bool raise = value && !timeOver;
			timeOver = value;
			if (raise)
			{
				Expire();
				if (OnTimeOver != null)
					OnTimeOver();
			}
		}
	}

	/// <summary>
	/// EXPIRE, TUNNELING and KATA hold until the game ends them; the runner then neither steers nor
	/// dashes.
	/// </summary>
	bool Busy
	{
		get
		{
			return CurrentState == GameGlobal.PlayerState.EXPIRE || CurrentState == GameGlobal.PlayerState.TUNNELING
				|| CurrentState == GameGlobal.PlayerState.KATA;
		}
	}

	void Awake()
	{
		if (cachedTransform == null)
			cachedTransform = transform;

		boxes = new BoxCollider2D[] { bodyCollider, attractCollider };
		boxSizes = new Vector2[] { bodyCollider.size, attractCollider.size };
		boxOffsets = new Vector2[] { bodyCollider.offset, attractCollider.offset };
	}

	public void Init(HamsterData hamsterData)
	{
		runSpeed = hamsterData.runSpeed;
		maxJump = hamsterData.maxJump;
		dashSpeed = hamsterData.dashSpeed;
		dashTime = hamsterData.dashTime;
		magnetSize = hamsterData.magnetSize;

		skeletonAnimation.skeleton.SetSkin(hamsterData.skin);
		skeletonAnimation.skeleton.SetSlotsToSetupPose();

		// SetSkill subscribes to OnPlayerChangeState on every call, so Init runs once per run.
		hamsterSkill.SetSkill(this, hamsterData.skillData);
		// The time skill's extra life time joins the run's extra life (which the game sets up after Init).
		InGameManager.Instance.CurrentGameStates.additionalTimeLife += hamsterSkill.GetTimeEx();

		// The start position is above the ground, so the run begins with a short fall.
		Falling();
	}

	void SetState(GameGlobal.PlayerState pState, float holdTime = 0)
	{
		stateTimer = holdTime;
		if (CurrentState == pState)
			return;

		CurrentState = pState;
		ChangeStateEvent();
	}

	void ChangeStateEvent()
	{
		magnetCollider.enabled = MagnetActived;
		// The magnet power-up pulls from as far as the magnet upgrade's size, a dash from the hamster's.
		magnetCollider.transform.localScale = Vector3.one * (magnetTimer > 0 ? InGameManager.Instance.CurrentGameStates.magnetSize : magnetSize);
		dashEffect.SetActive(Dashing && dashEffectOn);
		magnetEffect.SetActive(magnetTimer > 0 && magnetEffectOn);
		skeletonAnimation.state.SetAnimation(0, Dashing ? dashAnimation : CurrentState.ToString(), true);

		if (OnPlayerChangeState != null)
			OnPlayerChangeState(CurrentState, Dashing, magnetTimer > 0, enterBonus);
	}

	public void UpdateControlState(bool jumpBtn, bool btnDown)
	{
		if (jumpBtn)
		{
			if (btnDown)
				Jump();
		}
		else
		{
			Slide(btnDown);
		}
	}

	/// <summary>
	/// Up to maxJump jumps before landing again, e.g. 2 gives a double jump.
	/// </summary>
	void Jump()
	{
		if (Busy || Dashing || movePath != null || jumpCount >= maxJump)
			return;

		jumpCount++;
		grounded = false;
		velocityY = jumpSpeed;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.JUMP);
		InGameManager.Instance.PlayerJump();
	}

	/// <summary>
	/// The slide lasts while the button is held: the body and attract boxes are lowered.
	/// </summary>
	void Slide(bool slide)
	{
		if (slide && !sliding)
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SLIDE);
		sliding = slide;

		for (int i = 0; i < boxes.Length; i++)
		{
			float height = boxSizes[i].y * (slide ? slideHeight : 1);
			boxes[i].size = new Vector2(boxSizes[i].x, height);
			boxes[i].offset = new Vector2(boxOffsets[i].x, boxOffsets[i].y + (height - boxSizes[i].y) / 2);
		}
	}

	void FixedUpdate()
	{
		UpdateMovement();
	}

	void UpdateMovement()
	{
		float deltaTime = Time.deltaTime;
		UpdatePowerups(deltaTime);

		Vector3 nextPos = cachedTransform.position;
		float speed = 0;
		if (movePath != null)
		{
			speed = pathSpeed;
			nextPos = LinePath.MoveOnPath(movePath, nextPos, ref pathPos, pathSpeed);
		}
		else if (CurrentState != GameGlobal.PlayerState.TUNNELING) // in a tunnel it moves only on its paths
		{
			// Stands while expired, reviving (the game takes no input then) or changing into the giant; a
			// dash runs faster and holds its height.
			if (!Busy && CurrentState != GameGlobal.PlayerState.REVIVE)
				speed = Dashing ? currentDashSpeed : runSpeed;
			nextPos.x += speed * deltaTime;

			float top;
			if (velocityY <= 0 && FindGround(nextPos.y, deltaTime, out top))
			{
				nextPos.y = top;
				velocityY = 0;
				if (!grounded)
				{
					grounded = true;
					jumpCount = 0;
				}
			}
			else
			{
				grounded = false;
				velocityY = Dashing ? 0 : velocityY - gravity * deltaTime;
				nextPos.y += velocityY * deltaTime;
			}
		}
		cachedTransform.position = nextPos;

		if (movePath != null && pathPos >= 1)
		{
			GameDelegate.VoidDelegate callback = pathCallback;
			movePath = null;
			pathCallback = null;
			if (callback != null)
				callback();
		}

		UpdateState(deltaTime);

		if (OnSpeedChange != null)
			OnSpeedChange(speed / runSpeed);
		if (OnPlayerMove != null)
			OnPlayerMove(cachedTransform.localPosition.x);
	}

	/// <summary>
	/// The highest ground the body touches whose top is at most a step above the feet; the step
	/// grows with the last fall, which may have sunk the feet into the ground.
	/// </summary>
	bool FindGround(float feet, float deltaTime, out float top)
	{
		bool found = false;
		top = feet;
		foreach (Collider2D ground in grounds)
		{
			float groundTop = ground.bounds.max.y;
			if (groundTop - feet <= groundSnap - velocityY * deltaTime && (!found || groundTop > top))
			{
				top = groundTop;
				found = true;
			}
		}
		return found;
	}

	void UpdatePowerups(float deltaTime)
	{
		if (dashTimer > 0)
		{
			dashTimer -= deltaTime;
			if (dashTimer <= 0)
			{
				ultraDashing = false;
				ChangeStateEvent();
			}
		}

		if (magnetTimer > 0)
		{
			magnetTimer -= deltaTime;
			if (magnetTimer <= 0)
				ChangeStateEvent();
		}
	}

	/// <summary>
	/// HIT and REVIVE hold for their time; otherwise the state follows the movement.
	/// </summary>
	void UpdateState(float deltaTime)
	{
		if (stateTimer > 0)
		{
			stateTimer -= deltaTime;
			if (stateTimer > 0)
				return;
		}
		else if (Busy)
		{
			return;
		}

		if (!grounded)
			SetState(velocityY > 0 ? GameGlobal.PlayerState.JUMP : GameGlobal.PlayerState.FALLING);
		else
			SetState(sliding ? GameGlobal.PlayerState.SLIDE : GameGlobal.PlayerState.RUN);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.layer == (int)GameGlobal.GameLayer.Ground)
			grounds.Add(coll);
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		grounds.Remove(coll);
	}

	void StartDash(float time, float speed, bool showEffect, string animation)
	{
		dashTimer = Mathf.Max(dashTimer, time);
		currentDashSpeed = speed;
		dashEffectOn = showEffect;
		dashAnimation = animation;
		ChangeStateEvent();
	}

	/// <summary>
	/// The dash-start boost: a dash for the given seconds during which life does not drain.
	/// </summary>
	public void UltraDash(float time)
	{
		ultraDashing = true;
		StartDash(time, dashSpeed, true, "DASH");
	}

	/// <summary>
	/// A dash for the hamster's dash time plus time; speed 0 takes the hamster's dash speed.
	/// </summary>
	public void Dash(float time, float speed = 0f, bool showEffect = true)
	{
		StartDash(dashTime + time, speed > 0 ? speed : dashSpeed, showEffect, "DASH");
	}

	/// <summary>
	/// The third flag is true at every call.
	/// </summary>
	public void Magnet(float time, bool showEffect, bool pull)
	{
		magnetTimer = Mathf.Max(magnetTimer, time);
		magnetEffectOn = showEffect;
		ChangeStateEvent();
	}

	/// <summary>
	/// The hamster skill's dash for skillVal seconds, shown with the visual animation; false while
	/// another dash, a tunnel, the bonus route, giant mode or expiry prevents it.
	/// </summary>
	public bool SkillDash(float skillVal, string visual)
	{
		if (Busy || Dashing || enterBonus || movePath != null)
			return false;

		StartDash(skillVal, dashSpeed, true, visual);
		return true;
	}

	public void EnterTunnel()
	{
		SetState(GameGlobal.PlayerState.TUNNELING);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TUNNEL);
	}

	public void ExitTunnel()
	{
		Falling();
	}

	/// <summary>
	/// Moves along the world-space path at speed, replacing any path still running, and calls back
	/// at its end.
	/// </summary>
	public void MovePlayerPosOnPath(Vector3[] path, float speed, GameDelegate.VoidDelegate callback = null)
	{
		movePath = path;
		pathPos = 0;
		pathSpeed = speed;
		pathCallback = callback;
	}

	public void Falling()
	{
		movePath = null;
		grounded = false;
		velocityY = 0;
		SetState(GameGlobal.PlayerState.FALLING);
	}

	public void Expire()
	{
		SetState(GameGlobal.PlayerState.EXPIRE);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DEATH);
	}

	/// <summary>
	/// A hit that has just ended the time (or any hit while busy) leaves the state as it is.
	/// </summary>
	public void Hit()
	{
		if (!Busy)
			SetState(GameGlobal.PlayerState.HIT, hitTime);
	}

	/// <summary>
	/// While the runner can crash through, obstacles break: during any dash, or by the hamster
	/// skill's chance.
	/// </summary>
	public bool CheckCrash()
	{
		return Dashing || hamsterSkill.CrashObs();
	}

	/// <summary>
	/// No hit counts while reviving or during the hit just taken.
	/// </summary>
	public bool CheckHit()
	{
		return CurrentState != GameGlobal.PlayerState.REVIVE && CurrentState != GameGlobal.PlayerState.HIT;
	}

	public void Revive()
	{
		timeOver = false;
		SetState(GameGlobal.PlayerState.REVIVE, reviveTime);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.REVIVE);
	}

	/// <summary>
	/// The runner stands and grows to kataScale, then calls back; the game then hides it.
	/// </summary>
	public void StartKataMutation(GameDelegate.VoidDelegate callback)
	{
		SetState(GameGlobal.PlayerState.KATA);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_TRANS);
		cachedTransform.DOScale(Vector3.one * kataScale, 0.6f).OnComplete(() => callback());
	}

	/// <summary>
	/// Back from giant mode (it may still be falling onto the safety zone): the runner grows from
	/// half size, runs on and calls back.
	/// </summary>
	public void EndKataRecovery(GameDelegate.VoidDelegate callback)
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_TRANS);
		cachedTransform.localScale = Vector3.one * 0.5f;
		cachedTransform.DOScale(Vector3.one, 0.5f).OnComplete(() => {
			SetState(GameGlobal.PlayerState.FALLING);
			callback();
		});
	}
}
