/*
 * Drives a destructible building that shakes when hit, loses one hit point per finished shake and
 * collapses at zero, releasing its people over time. Shake and Crash both run UpdateShake in the
 * one shakeRoutine slot, and Shake's callback OnShakeEnd can lead to Crash. People move from
 * currentPpl to pplToRelease through AddCharToRelease. A self-restarting WaitForRelease coroutine
 * then hands them one at a time to the people manager. InitData restores all of this state when
 * the tile is reused.
 */
using UnityEngine;
using System.Collections;

/* A monobehaviour for Building
 * Shaking for damage 
 * Shaking before crash
 */
public class Building : TriggerObstacle
{

	public Transform spriteTrans;
	public float shakeLevel;

	public int hpValue;
	[SerializeField]
	private int currentHP;

	public int pplValue;
	[SerializeField]
	private int currentPpl;
	[SerializeField]
	private int pplToRelease;
	public int shakePpl;
	public int approachPpl;

	[SerializeField]
	private float releaseTime;
	private float startReleaseTime;
	/// <summary>
	/// Clamped to at least 0.05 s. Each shake cuts it by 0.1, and Crash sets it to 0, which becomes
	/// 0.05.
	/// </summary>
	public float ReleaseTime
	{
		get { return releaseTime; }
		set {
			releaseTime = value;

			if (releaseTime < 0.05f)
			{
				releaseTime = 0.05f;
			}
		}
	}

	public Vector3[] exitPoints;

	[SerializeField]
	private bool shaking, crashed, collided, releasing;

	[SerializeField]
	private tk2dSprite smokeSample;
	[SerializeField]
	private int[] smokeSpIDs;

	private AudioObject crowdAudio;
	private Coroutine shakeRoutine;

	/// <summary>
	/// Keeps the inspector value so InitData can undo the shortening done by shakes.
	/// </summary>
	void Awake()
	{
		startReleaseTime = releaseTime;
	}

	public override void SetTile(TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up * data.y;

		InitData();
	}

	public void InitData()
	{
		this.shaking = false;
		this.crashed = false;
		this.collided = false;
		this.releasing = false;
		this.trigger.checkCollision = true;

		currentHP = hpValue;
		currentPpl = pplValue;
		pplToRelease = 0;
		releaseTime = startReleaseTime;

		spriteTrans.localPosition = Vector3.zero;
	}

	public void Shake()
	{
		if (shaking || crashed)
		{
			return;
		}

		shaking = true;
		if (shakeRoutine != null) StopCoroutine(shakeRoutine);
		// Six swings of 0.05 s each, about 0.3 s in all, with no drop.
		shakeRoutine = StartCoroutine(UpdateShake(shakeLevel, 0, 0.05f, 6, OnShakeEnd));

		ReleaseTime = ReleaseTime - 0.1f;

		AddSmoke();
		AddCharToRelease(shakePpl);
	}

	private void OnShakeEnd()
	{
		shaking = false;
		currentHP--;

		if (currentHP == 0)
		{
			Crash();
		}
	}

	/// <summary>
	/// Each pass swaps the two ends and lowers both by crashVal / loopTime, so the sprite swings
	/// back and forth while sinking. Crash's 10 over 20 swings drops 0.5 per swing, 10 in all, over
	/// about 1 s. The leftover t is kept when wrapping so the swing speed stays even.
	/// </summary>
	IEnumerator UpdateShake(float shakeVal, float crashVal, float time, int loopTime, GameDelegate.VoidDelegate callBack)
	{
		float t = 0f;
		float rate = 1f / time;
		int loopCount = 0;

		Vector3 startVal = spriteTrans.localPosition;
		Vector3 endVal = spriteTrans.localPosition + Vector3.right * shakeVal;

		while (loopCount < loopTime)
		{
			t = t + Time.deltaTime * rate;
			if (t > 1.0f)
			{
				loopCount++;
				t -= 1;

				var temp = startVal;
				startVal = endVal - Vector3.up * (crashVal / loopTime);
				endVal = temp - Vector3.up * (crashVal / loopTime);
			}

			spriteTrans.localPosition = Vector3.Lerp(startVal, endVal, t);
			yield return null;
		}

		callBack.Invoke();
	}

	private void AddSmoke()
	{
		Vector3 target = Vector3.zero;
		target.x = Random.Range(0, collTransfer.cachedCollider.size.x);
		// Integer Random.Range leaves out its upper bound, so y is -1 or 0.
		target.y = Random.Range(0, 2) - 1;

		tk2dSprite smoke = Instantiate(smokeSample);
		smoke.gameObject.SetActive(true);
		smoke.transform.parent = cachedTransform;
		smoke.transform.localPosition = target;
		smoke.SetSprite(smokeSpIDs[UnityEngine.Random.Range(0, smokeSpIDs.Length)]);

		StartCoroutine(UpdateSmoke(smoke, 1f));
	}

	IEnumerator UpdateSmoke(tk2dSprite target, float time)
	{
		float t = 0f;
		float rate = 1f / time;

		while (t < 1f)
		{
			t = t + Time.deltaTime * rate;
			// Scaling white by t also scales alpha, so the smoke fades in and then back out over
			// the same time before it is destroyed.
			target.color = Color.white * t;
			yield return null;
		}

		while (t > 0f)
		{
			t = t - Time.deltaTime * rate;
			target.color = Color.white * t;
			yield return null;
		}

		Destroy(target.gameObject);
	}

	public override void Crash()
	{
		crashed = true;
		collTransfer.checkCollision = false;
		trigger.checkCollision = false;

		if (shakeRoutine != null) StopCoroutine(shakeRoutine);
		shakeRoutine = StartCoroutine(UpdateShake(shakeLevel, 10, 0.05f, 20, CrashAnimationEnd));

		InGameManager.Instance.CrashedBuilding(this);

		ReleaseTime = 0;
		AddCharToRelease(currentPpl);
	}

	public override void CrashAnimationEnd()
	{
	}

	protected override void HandleOnEnterTrigger(Collider2D coll)
	{
		base.HandleOnEnterTrigger(coll);
		trigger.checkCollision = false;
	}

	protected override void HandleOnAnyColliderEnter(Collider2D collValue)
	{
		if (sendCollision)
		{
			// Only the first hit by the player layer counts, and never after a crash.
			if (!collided && !crashed && (collValue.gameObject.layer == (int)LAYER.Player))
			{
				collided = true;
				InGameManager.Instance.CollideBuilding(this);
			}
			else if (collValue.gameObject.layer == (int)LAYER.HitMeleeAttack)
			{
				InGameManager.Instance.AttackBuilding(this);
			}
		}
	}

	private void AddCharToRelease(int numOfChar)
	{
		// A request larger than the people left moves nobody, yet the release still starts for
		// anyone already queued. With 10 people and shakePpl 3, the fourth shake asks for 3 of the
		// 1 left and moves none.
		if (numOfChar <= currentPpl)
		{
			currentPpl -= numOfChar;
			pplToRelease += numOfChar;
		}
		StartReleaseCharacter();
	}

	private void StartReleaseCharacter()
	{
		if (pplToRelease > 0 && !releasing)
		{
			releasing = true;
			StartCoroutine(WaitForRelease());
		}
	}

	IEnumerator WaitForRelease()
	{
		// Each wait is releaseTime plus or minus 20 percent. The coroutine starts a fresh copy of
		// itself for each released character until the queue is empty.
		float waitTime = Random.Range(releaseTime * 0.8f, releaseTime * 1.2f);
		if (isCrashed)
		{
			waitTime = 0.1f;
		}

		yield return new WaitForSeconds(waitTime);

		if (pplToRelease > 0)
		{
			ReleaseCharacter();
			StartCoroutine(WaitForRelease());
		}
		else
		{
			releasing = false;
			StopCoroutine("WaitForRelease");
		}
	}

	public void ReleaseCharacter()
	{
		// A new crowd sound starts only when the previous one is no longer playing.
		if (crowdAudio == null || !crowdAudio.inUse)
		{
			crowdAudio = AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CROWD);
		}

		pplToRelease--;
		InGameManager.Instance.peopleManager.ReleaseCharacter(this);
	}
}
