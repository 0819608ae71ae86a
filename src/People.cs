/*
 * Runs a stage character rightward at a speed drawn from its data row. Contact with the hook layer
 * is reported through OnCatched, and contact with the foot layer kills it. After a two-second fade
 * it asks to be removed through OnRemove. InitCharacter sets speed, rewards and the run animation
 * and puts it in Run, and Catched moves it to the Catched state under a holder.
 */
using UnityEngine;
using System.Collections;

public class People : MonoBehaviour {

	public CatchedDelegate OnCatched;
	public delegate void CatchedDelegate(People target);

	public RemoveDelegate OnRemove;
	public delegate void RemoveDelegate(People target);

	public int collectFlagIdx;

	public Transform cachedTransform;
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animater;
	public CircleCollider2D cachedCollider;

	[SerializeField]
	PeopleState state;
	public float speed;

	public enum PeopleState {
		Stand,
		Run,
		Fly,
		Catched,
		Fall
	}

	public bool isDead;
	public bool isCatched;

	public int coinVal;
	public int scoreVal;

	public Google2u.PeopleStatsRow peopleData;

	// Use this for initialization
	public void InitCharacter (Google2u.PeopleStatsRow data) {
		peopleData = data;

		// Adds a random extra, drawn in tenths from zero up to SpeedDev, on top of the base Speed.
		speed = data.Speed + Random.Range(0, data.SpeedDev * 10)/10f;

		isDead = false;
		isCatched = false;

		coinVal = data.Coin;
		scoreVal = data.Score;

		// Restores the full opacity that the death fade removes.
		sprite.color = Color.white;

		animater.Play(data.Skin + "_run");
		Run();
	}

	void FixedUpdate() {
		if ( isDead ) {
			return;
		}

		if(state == PeopleState.Run) {
			Vector3 pos  = cachedTransform.localPosition;
			// Movement happens only in the Run state, so after Catched the character moves only
			// with its new parent.
			float d = Time.deltaTime;
			pos.x += speed * d;
			cachedTransform.localPosition = pos;
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if(isCatched || isDead) {
			return;
		}

		// The hook layer reports a catch to the listener, and the foot layer kills. The person only
		// marks itself caught when Catched is called.
		if(coll.gameObject.layer == (int)GameGlobal.GameLayer.Hook) {
			if(OnCatched != null) {
				OnCatched(this);
			}
		}
		else if(coll.gameObject.layer == (int)GameGlobal.GameLayer.Foot) {
			Dead();
		}
	}

	void Dead() {
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_STAMP);
		// isDead stops FixedUpdate movement and makes later triggers return early.
		isDead = true;
		animater.Play(peopleData.Skin + "_fall");
        StartCoroutine(Diying(2));
    }

    IEnumerator Diying(float time)
    {
        var t = 0.0f;
        var rate = 1.0f / time;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            // White minus black scaled by t leaves RGB at 1 and alpha at 1 - t. For example, t =
            // 0.25 gives alpha 0.75, and Lerp's clamp keeps alpha at 0 once t passes 1.
            sprite.color = Color.white - Color.black * (1 - Mathf.Lerp(1, 0, t));
            yield return null;
        }

        // Runs after about the given number of seconds, which is 2 from Dead.
        RemoveFromStage();
    }

    public void RemoveFromStage() {
		if(OnRemove != null) {
			OnRemove(this);
		}
	}

	void Stand() {
		state = PeopleState.Stand;

	}

	void Run() {
		state = PeopleState.Run;
	}

	/// <summary>
	/// Parenting makes the character follow holderTrans, and isCatched makes later triggers return
	/// early.
	/// </summary>
	public void Catched(Transform holderTrans) {
		cachedTransform.parent = holderTrans;
		isCatched = true;
		state = PeopleState.Catched;
	}
}
