/*
 * Drives the giant kata-mode form. Bit flags in state gate input and movement, and FixedUpdate
 * moves it right with eased acceleration. Two Spine skeletons, R and L, play paired animations:
 * track 0 for the body, track 1 for hands, shake and shrink, track 2 for the L-only coin drop.
 * Completion callbacks are keyed by animation. A grab plays an eat animation, whose Eat_Start
 * event enables a hand collider. CatchCharater attaches whoever is caught, and Eat_End digests
 * them into score and queued coins dropped every 0.2 s. Init must be called before use, because it
 * creates the lists and dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class KataPlayer : MonoBehaviour
{
	/// <summary>
	/// Powers of two, so the flags combine: MOVE|HOOK is 3, and clearing HOOK gives 3 &amp; ~2 = 1.
	/// </summary>
	public enum KataPlayerState {MOVE = 1, HOOK = 2, ATTACK = 4, BLOCKED = 8, TRANS = 16}
	public enum KataPlayerAnimation {NONE, Grow, Roar, idle, Walk, Shake, Eat_R, Eat_L, Shrink, Poo_gold}

	public delegate void DigestPeopleDelegate(People target);
	public DigestPeopleDelegate OnDigestPeople;
	public delegate void PoopCoinDelegate(int coinVal, Vector3 poopPos);
	public PoopCoinDelegate OnPoopCoin;

	public event GameDelegate.FloatDelegate OnPlayerMove;
	public event GameDelegate.FloatDelegate OnSpeedChange;
	
	public SkeletonAnimation skeletonAnimationR;
	public SkeletonAnimation skeletonAnimationL;
	
	public Transform cachedTransform;

	public Transform poopExitTrans;

	public Transform rightHandTrans;
	public Transform leftHandTrans;
	public Collider2D rightHandCollider;
	public Collider2D leftHandCollider;
	public Collider2D shakeHandCollider;

	public float maxSpeed;
	public float accTime;
	public float speedDownWhenHook;

	double runTime;

	public int state;
	/// <summary>
	/// Holds the animation last started on each of the three tracks. The completion handler uses it
	/// to look up the callback to run.
	/// </summary>
	public KataPlayerAnimation[] currentAnimation;

	[SerializeField]
	Vector3 lastPos;

	Dictionary<KataPlayerAnimation, GameDelegate.VoidDelegate> animationCallbackDict;
	List<People> charList;
	public Queue<int> poopList;
	AudioObject audioCatch;
	bool isPendingToPool;
	Coroutine scaleRoutine;

	/// <summary>
	/// True if the flag's bit is set in state.
	/// </summary>
	public bool GetState(KataPlayerState flag)
	{
		return (state & (int)flag) != 0;
	}

	public void SetState(KataPlayerState flag, bool b)
	{
		state = b ? state | (int)flag : state & ~(int)flag;
	}

	public void PlayerAnimation(KataPlayerAnimation animation, GameDelegate.VoidDelegate finishCallBack = null)
	{
		// Only one callback is kept per animation, so registering again before completion replaces
		// the earlier one.
		if (finishCallBack != null)
		{
			if (animationCallbackDict.ContainsKey(animation))
				animationCallbackDict[animation] = finishCallBack;
			else
				animationCallbackDict.Add(animation, finishCallBack);
		}

		switch (animation)
		{
			case KataPlayerAnimation.Grow:
				// Grow clears the hand track on both skeletons, so a running eat or shake is cut
				// off.
				skeletonAnimationR.state.ClearTrack(1);
				skeletonAnimationL.state.ClearTrack(1);
				currentAnimation[1] = KataPlayerAnimation.NONE;
				skeletonAnimationR.state.SetAnimation(0, "Grow", false);
				skeletonAnimationL.state.SetAnimation(0, "Grow", false);
				currentAnimation[0] = animation;
				break;
			case KataPlayerAnimation.Roar:
				skeletonAnimationR.state.SetAnimation(0, "Roar", false);
				skeletonAnimationL.state.SetAnimation(0, "Roar", false);
				currentAnimation[0] = animation;
				break;
			case KataPlayerAnimation.idle:
				// Looping body animations restart only when switching to them, so repeated Move or
				// Stand calls do not reset the loop.
				if (currentAnimation[0] != KataPlayerAnimation.idle)
				{
					skeletonAnimationR.state.SetAnimation(0, "Idle_Layer1", true);
					skeletonAnimationL.state.SetAnimation(0, "Idle_Layer2", true);
					currentAnimation[0] = animation;
				}
				break;
			case KataPlayerAnimation.Walk:
				if (currentAnimation[0] != KataPlayerAnimation.Walk)
				{
					skeletonAnimationR.state.SetAnimation(0, "Walk_Layer1", true);
					skeletonAnimationL.state.SetAnimation(0, "Walk_Layer2", true);
					currentAnimation[0] = animation;
				}
				break;
			case KataPlayerAnimation.Eat_R:
				skeletonAnimationR.state.SetAnimation(1, "R_Eat_Layer1", false);
				skeletonAnimationL.state.SetAnimation(1, "R_Eat_Layer2", false);
				currentAnimation[1] = animation;
				break;
			case KataPlayerAnimation.Eat_L:
				skeletonAnimationR.state.SetAnimation(1, "L_Eat_Layer1", false);
				skeletonAnimationL.state.SetAnimation(1, "L_Eat_Layer2", false);
				currentAnimation[1] = animation;
				break;
			case KataPlayerAnimation.Shake:
				skeletonAnimationR.state.SetAnimation(1, "Shake_Layer1", false);
				skeletonAnimationL.state.SetAnimation(1, "Shake_Layer2", false);
				currentAnimation[1] = animation;
				break;
			case KataPlayerAnimation.Shrink:
				skeletonAnimationR.state.SetAnimation(1, "Shrink_Layer1", false);
				skeletonAnimationL.state.SetAnimation(1, "Shrink_Layer2", false);
				currentAnimation[1] = animation;
				break;
			case KataPlayerAnimation.Poo_gold:
				// The coin drop plays on the L skeleton alone.
				skeletonAnimationL.state.SetAnimation(2, "Poo_gold_Layer2", false);
				currentAnimation[2] = animation;
				break;

		}
	}

	void HandleSpineAnimationComplete(TrackEntry trackEntry)
	{
		// Finished overlay tracks are cleared so the body loop on track 0 shows again.
		if (trackEntry.trackIndex != 0)
		{
			skeletonAnimationR.state.ClearTrack(trackEntry.trackIndex);
			skeletonAnimationL.state.ClearTrack(trackEntry.trackIndex);
		}

		// Complete is hooked on both skeletons. The callback is removed after its first call, so
		// the paired skeleton's completion finds nothing left to run.
		if (animationCallbackDict.ContainsKey(currentAnimation[trackEntry.trackIndex]))
		{
			animationCallbackDict[currentAnimation[trackEntry.trackIndex]]();
			animationCallbackDict.Remove(currentAnimation[trackEntry.trackIndex]);
		}
	}

	void HandleSpineAnimationEvent(TrackEntry trackEntry, Spine.Event e)
	{
		// Events are only hooked on the R skeleton, which both skeletons play in step with;
		// completion on both, as only the L skeleton has the coin drop.
		if (e.Data.Name == "Building_Shake")
		{
			shakeHandCollider.enabled = true;
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHAKE);
		}
		else if(e.Data.Name != "Chewing")
		if (e.Data.Name == "Roar")
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_ROAR);
		}
		else if (e.Data.Name == "L_Eat_Start")
		{
			// While blocked by a building, the eat animation still plays, but no hand collider is
			// enabled, so nothing can be caught.
			leftHandCollider.enabled = !GetState(KataPlayerState.BLOCKED);
		}
		else if (e.Data.Name == "R_Eat_Start")
		{
			rightHandCollider.enabled = !GetState(KataPlayerState.BLOCKED);
		}
		else if (e.Data.Name == "L_Eat_End")
		{
			leftHandCollider.enabled = false;
			DigestCharaters();
		}
		else if (e.Data.Name == "R_Eat_End")
		{
			rightHandCollider.enabled = false;
			DigestCharaters();
		}
		else if(e.Data.Name == "Foot_Thump")
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_FOOTSTEPS);
		}
	}

	public void Init(HamsterData hamsterData)
	{
		skeletonAnimationR.state.Complete += HandleSpineAnimationComplete;
		skeletonAnimationL.state.Complete += HandleSpineAnimationComplete;
		skeletonAnimationR.state.Event += HandleSpineAnimationEvent;

		// Both skeletons use the hamster's skin name with "_Katamode" appended.
		skeletonAnimationR.skeleton.SetSkin(hamsterData.skin + "_Katamode");
		skeletonAnimationR.skeleton.SetSlotsToSetupPose();

		skeletonAnimationL.skeleton.SetSkin(hamsterData.skin + "_Katamode");
		skeletonAnimationL.skeleton.SetSlotsToSetupPose();

		Reset();
		PlayerAnimation(KataPlayerAnimation.Grow);

		charList = new List<People>();
		poopList = new Queue<int>();
	}

	public void Reset()
	{
		animationCallbackDict = new Dictionary<KataPlayerAnimation, GameDelegate.VoidDelegate>();
		currentAnimation = new KataPlayerAnimation[3];
		rightHandCollider.enabled = false;
		leftHandCollider.enabled = false;

		runTime = 0;
		state = 0;
		// TRANS blocks input and movement until RoarEnd clears it.
		SetState(KataPlayerState.TRANS, true);
	}

	public void StartMutation(GameDelegate.VoidDelegate callback)
	{
		SetState(KataPlayerState.TRANS, true);

		PlayerAnimation(KataPlayerAnimation.Grow);
		if (scaleRoutine != null) StopCoroutine(scaleRoutine);
		// Grows in stages: scale 0 to 0.6 over 0.3 s, then 0.6 to 1 over 0.3 s after a 0.2 s
		// delay, then a Roar whose completion clears TRANS and runs the caller's callback.
		// scaleRoutine always holds the current stage, so StopCoroutine can halt the chain.
		scaleRoutine = StartCoroutine(UpdateScale(0, 0.6f, 0.3f, 0, () => {
			scaleRoutine = StartCoroutine(UpdateScale(0.6f, 1, 0.3f, 0.2f, () => {
				PlayerAnimation(KataPlayerAnimation.Roar, () => {
					RoarEnd();
					callback();
				});
			}));
		}));
	}

	public void StartRecovery(GameDelegate.VoidDelegate callback)
	{
		// The scale chain still running from the mutation is stopped, so its callbacks do not fire.
		StopCoroutine("UpdateHooking");
		SetState(KataPlayerState.TRANS, true);

		if (scaleRoutine != null) StopCoroutine(scaleRoutine);
		// The shrink waits for Grow to complete: 1 to 0.6, then 0.6 to 0, each over 0.2 s after a
		// 0.3 s delay, then the caller's callback.
		PlayerAnimation(KataPlayerAnimation.Grow, () =>
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHRINK);
			scaleRoutine = StartCoroutine(UpdateScale(1, 0.6f, 0.2f, 0.3f, () => {
				scaleRoutine = StartCoroutine(UpdateScale(0.6f, 0, 0.2f, 0.3f, () => {
					callback();
				}));
			}));
		});
	}

	IEnumerator UpdateScale(float startS, float endS, float time, float delay, GameDelegate.VoidDelegate callback)
	{
		yield return new WaitForSeconds(delay);
		
		float t = 0;
		// t advances by deltaTime / time, so a time of 0.3 gives a rate of about 3.33 and takes
		// about 18 frames at 60 fps. Lerp clamps t, so the last frame lands exactly on endS before
		// the callback runs.
		float rate = 1f / time;
		
		while (t < 1f)
		{
			t += Time.deltaTime * rate;
			cachedTransform.localScale = Vector3.one * Mathf.Lerp(startS, endS, t);
			yield return null;
		}

		callback();
	}

	public void updateScaleCallback(float val)
	{
		cachedTransform.localScale = Vector3.one * val;
	}

	public void UpdateControlState(GameGlobal.InGameButtonID btnID, bool btnDown)
	{
		if (GetState(KataPlayerState.TRANS))
			return;
		
		// Only presses act; releases are ignored. LEFT grabs with the left-hand eat animation,
		// RIGHT with the right, and SCREEN shakes a building.
		if (btnDown)
		{
			switch (btnID)
			{
				case GameGlobal.InGameButtonID.LEFT:
					UpperHook();
					break;
				case GameGlobal.InGameButtonID.RIGHT:
					LowerHook();
					break;
				case GameGlobal.InGameButtonID.SCREEN:
					ShakeBluiding();
					break;
			}
		}
	}

	public void UpdateControlState(bool jumpBtn, bool btnDown)
	{
		if (GetState(KataPlayerState.TRANS))
			return;
		
		if (jumpBtn)
		{
			if (btnDown)
				UpperHook();
		}
		else
		{
			if (btnDown)
				LowerHook();
		}
	}

	void FixedUpdate()
	{
		UpdateMovement();
	}

	void UpdateMovement()
	{
		// While transforming or blocked, a speed of 0 is reported and no move event is sent.
		if (GetState(KataPlayerState.TRANS) || GetState(KataPlayerState.BLOCKED))
		{
			if(OnSpeedChange != null)
				OnSpeedChange(0);
			return;
		}

		lastPos = cachedTransform.localPosition;
		Vector3 nextPos = lastPos;
		float deltaTime = Time.deltaTime;

		// runTime rises from 0 to 1 over accTime seconds: with accTime 2, one second of frames
		// gives 0.5. It is then held at 1.
		if (runTime < 1)
		{
			float rate = 1f / accTime;
			runTime += Time.deltaTime * rate;
		}
		else
			runTime = 1;

		if (GetState(KataPlayerState.MOVE))
		{
			// The eased factor scales maxSpeed, so speed reaches maxSpeed once runTime reaches 1.
			float speedF = Easing.EaseOut(runTime, EasingType.QUINT);
			if (OnSpeedChange != null)
				OnSpeedChange(speedF);
			nextPos.x += speedF * maxSpeed * deltaTime;
		}

		cachedTransform.localPosition = nextPos;

		// The x position is reported even when MOVE is off; the tutorial and other listeners read
		// it as distance.
		if (OnPlayerMove != null)
			OnPlayerMove(cachedTransform.localPosition.x);
	}

	public void AttackBuilding()
	{
		if(GetState(KataPlayerState.TRANS))
			return;

		// While ATTACK is set, CatchCharater ignores catches.
		SetState(KataPlayerState.ATTACK, true);
		shakeHandCollider.enabled = false;
	}

	public void EncounterBuilding()
	{
		if (GetState(KataPlayerState.TRANS))
			return;

		SetState(KataPlayerState.BLOCKED, true);
		Stand();
	}

	public void PassBuilding()
	{
		if (GetState(KataPlayerState.TRANS))
			return;

		SetState(KataPlayerState.ATTACK, false);
		SetState(KataPlayerState.BLOCKED, false);
		Move();
	}


	void RoarEnd()
	{
		SetState(KataPlayerState.TRANS, false);
		Move();
	}

	void Move()
	{
		// During a hook, the body animation is left alone; HookEnd calls Move or Stand again once
		// the hook ends.
		if(!GetState(KataPlayerState.HOOK))
			PlayerAnimation(KataPlayerAnimation.Walk);
		
		SetState(KataPlayerState.MOVE, true);
	}

	void Stand()
	{
		// Stopping resets acceleration, so walking starts again from zero speed.
		runTime = 0;
		if (!GetState(KataPlayerState.HOOK))
			PlayerAnimation(KataPlayerAnimation.idle);

		SetState(KataPlayerState.MOVE, false);
	}

	void ShakeBluiding()
	{
		// A shake is possible only while blocked by a building.
		if (GetState(KataPlayerState.BLOCKED))
		{
			shakeHandCollider.enabled = true;
			PlayerAnimation(KataPlayerAnimation.Shake, () => {
				shakeHandCollider.enabled = false;
				HookEnd();
			});
		}
	}

	void UpperHook()
	{
		if (!GetState(KataPlayerState.TRANS) && !GetState(KataPlayerState.HOOK))
		{
			// A grab slows the walk by scaling acceleration progress: a factor of 0.5 drops
			// runTime from 1 to 0.5, which then builds back up. HOOK blocks another grab until
			// HookEnd.
			runTime *= speedDownWhenHook;
			SetState(KataPlayerState.HOOK, true);
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_GRAB);
			PlayerAnimation(KataPlayerAnimation.Eat_L, () => {
				HookEnd();
			});
		}
	}

	void LowerHook()
	{
		if (!GetState(KataPlayerState.TRANS) && !GetState(KataPlayerState.HOOK))
		{
			runTime *= speedDownWhenHook;
			SetState(KataPlayerState.HOOK, true);
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_GRAB);
			PlayerAnimation(KataPlayerAnimation.Eat_R, () => {
				HookEnd();
			});
		}
	}

	void HookEnd()
	{
		// While transforming, HOOK is left set and the body animation is not changed.
		if(GetState(KataPlayerState.TRANS))
			return;
		
		SetState(KataPlayerState.HOOK, false);
		
		if (GetState(KataPlayerState.BLOCKED))
			Stand();
		else
			Move();
	}


	public void CatchCharater(People character)
	{
		if (GetState(KataPlayerState.ATTACK))
			return;

		// A new capture sound starts only when the previous one has stopped, so several catches do
		// not stack sounds.
		if(audioCatch == null || !audioCatch.inUse)
			audioCatch = AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CAPTURE);

		charList.Add(character);
		
		// The catch goes to the right hand if its collider is on, and otherwise to the left.
		if (rightHandCollider.enabled)
			character.Catched(rightHandTrans);
		else
			character.Catched(leftHandTrans);
	}

	void DigestCharaters()
	{
		// Both Eat_End events digest the whole list. Each person adds coins, score and an event,
		// and the list is emptied.
		if (charList.Count > 0)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_EAT);
			foreach (People target in charList)
			{
				AddToPoopList(target.coinVal);
				InGameManager.Instance.AddScore(target.scoreVal);
				if (OnDigestPeople != null)
					OnDigestPeople(target);
			}
			charList.Clear();
		}
	}

	void AddToPoopList(int charVal)
	{
		poopList.Enqueue(charVal);
		// One coroutine drains the queue. Values added while it waits are picked up by the same
		// loop, so three people drop coins at 0, 0.2 and 0.4 s.
		if (isPendingToPool)
			return;
		StartCoroutine(PendingToPoolCoins());
	}

	IEnumerator PendingToPoolCoins()
	{
		isPendingToPool = true;
		while (poopList.Count > 0)
		{
			PoopCoin(poopList.Dequeue());
			yield return new WaitForSeconds(0.2f);
		}
		isPendingToPool = false;
	}

	void PoopCoin(int val)
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COIN);
		PlayerAnimation(KataPlayerAnimation.Poo_gold, null);
		// The drop position keeps the exit point's x and y with z flattened to 0.
		Vector3 poopPos = new Vector3(poopExitTrans.position.x, poopExitTrans.position.y, 0);
		if (OnPoopCoin != null)
			OnPoopCoin(val, poopPos);
	}

	void OnDrawGizmos()
	{
	}
}
