/*
 * A companion that trails the player and repeatedly converts an upcoming power-up into its own
 * power-up type. Init binds it to the player's transform, follow point and events and starts the
 * skill loop. HandleOnPlayerMove eases it toward the follow point with a vertical bob, and
 * HandleOnPlayerChangeState pauses the skill in special player states. PendingToExertSkill counts
 * a cooldown down while the skill is neither paused nor running, then ExertSkill starts
 * WaitToPowerups, which waits for a suitable power-up, flies to it and converts it.
 */
using UnityEngine;
using System.Collections;

public class SideKick : MonoBehaviour
{
    public Transform cachedTransform;

    public tk2dSpriteAnimator animator;

    public Transform target;
    public SideKickState state;
    public Vector2 followSpeed;
    public Transform followPoint;

    public bool stopFollowing;
    public bool usingSkill = false;
    public bool pauseSkill = false;

    public float skillEffectTime = 2.0f;

    public SideKickData sideKickData;

    /// <summary>
    /// Only x and y are rewritten when following, so z keeps the value copied from the player in
    /// Init.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// Seconds of unpaused, idle time left before the next skill attempt.
    /// </summary>
    float currentCD;

    public void Init(Player player, SideKickData skData)
    {
        sideKickData = skData;

        if (cachedTransform == null)
        {
            cachedTransform = transform;
        }
        target = player.cachedTransform;
        followPoint = player.sideKickPoint;
        cachedTransform.position = target.position;
        pos = cachedTransform.position;

        player.OnPlayerChangeState += HandleOnPlayerChangeState;
        player.OnPlayerMove += HandleOnPlayerMove;

        // The first skill becomes due after about one second that is neither paused nor busy.
        currentCD = 1.0f;

        PlayAnimation("idle");
        // This loop runs for as long as the component runs coroutines, alternating between
        // cooldown and skill attempts.
        StartCoroutine(PendingToExertSkill());
    }

    public void PlayAnimation(string name)
    {
        animator.Play(sideKickData.skin + "_" + name);
    }

    void AnimationCompletedHandler(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "skillEnd")
        {
            usingSkill = false;
            PlayAnimation("idle");
        }
    }

    IEnumerator PendingToExertSkill()
    {
        while (true)
        {
            // The yield comes before the decrement, and the timer freezes while paused or while a
            // skill runs.
            while (currentCD > 0f)
            {
                yield return null;
                if (!pauseSkill && !usingSkill)
                {
                    currentCD -= Time.deltaTime;
                }
            }

            while (!ExertSkill()) yield return null;

            // The cooldown is reset right after a skill starts. It stays frozen until
            // WaitToPowerups clears usingSkill, so the skill's own duration doesn't count toward
            // it.
            currentCD = sideKickData.skillCD;
        }
    }

    bool ExertSkill()
    {
        // Refuses while paused or while a skill is running.
        if (pauseSkill || usingSkill)
        {
            return false;
        }

        // Setting this before the coroutine starts halts the cooldown countdown and makes later
        // calls refuse.
        usingSkill = true;

        StartCoroutine(WaitToPowerups());
        return true;
    }

    /// <summary>
    /// Once started, this runs to the end even if pauseSkill is set meanwhile. It may wait
    /// indefinitely for a qualifying power-up.
    /// </summary>
    IEnumerator WaitToPowerups()
    {
        PlayAnimation("skill");

        PowerUps target;

        while (true)
        {
            // Polls every frame for the most recently spawned power-up and accepts only id 101
            // when it is outside a tunnel.
            target = InGameManager.Instance.stageManager.normalTileSpawner.lastSpawnPowerUps;
            if (target != null && target.igpID == 101 && !target.inTunnel)
                break;
            yield return null;
        }

        while (true)
        {
            // Waits until the power-up is less than 14 units ahead on x. The test also passes once
            // it is behind.
            var dis = target.cachedTransform.position.x - cachedTransform.position.x;
            if (dis < 14) //고정된 값보다 적으면 ㄱㄱ
                break;
            yield return null;
        }

        // Stops HandleOnPlayerMove from pulling the sidekick back during the flight.
        stopFollowing = true;

        float t = 0f;
        var startPos = cachedTransform.position;
        while (t < 1f)
        {
            // A rate of 4 makes the flight last about a quarter second, and Lerp clamps t so the
            // last step lands on the power-up.
            t += Time.deltaTime * 4f;
            cachedTransform.position = Vector3.Lerp(startPos, target.cachedTransform.position, t);
            yield return null;
        }

        target.SetType(sideKickData.pupData);
        target.cachedTransform.localScale = Vector3.one * 1.3f;

        // Clearing usingSkill lets the cooldown set in PendingToExertSkill start counting, and
        // clearing stopFollowing resumes following.
        usingSkill = false;
        stopFollowing = false;

        AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PET);
        PlayAnimation("idle");
    }

    IEnumerator PendingToEndSkill()
    {
        yield return new WaitForSeconds(skillEffectTime);

        yield return new WaitForSeconds(0.5f);

        usingSkill = false;

        PlayAnimation("idle");
    }

    void HandleOnPlayerChangeState(GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus)
    {
        // Every change starts from Idle and unpaused. Bonus, dash and magnet are then checked in
        // that order, and the first match pauses the skill and returns.
        state = SideKickState.Idle;
        pauseSkill = false;

        if (bonus)
        {
            pauseSkill = true;
            return;
        }

        else if (dash)
        {
            state = SideKickState.Dash;
            pauseSkill = true;
            return;
        }
        else if (magnet)
        {
            
            state = SideKickState.Magnet;
            pauseSkill = true;
            return;
        }

        switch (pState)
        {
            case GameGlobal.PlayerState.SLIDE:
                state = SideKickState.Slide;
                break;
            case GameGlobal.PlayerState.TUNNELING:
                state = SideKickState.Tunnel;
                pauseSkill = true; //그림자랑 겹치는 문제
                break;
            case GameGlobal.PlayerState.EXPIRE:
            // EXPIRE and KATA pause the skill but leave the state at Idle.
            case GameGlobal.PlayerState.KATA:
                pauseSkill = true;
                break;
        }

    }

    void HandleOnPlayerMove(float x)
    {
        if (stopFollowing)
            return;

        // Lerping by Time.deltaTime times the speed closes a fixed share of the gap on each call.
        // For example, followSpeed.x 5 at 60 fps closes about 8% of it.
        pos.x = Mathf.Lerp(cachedTransform.position.x, followPoint.position.x, Time.deltaTime * followSpeed.x);

        // A vertical bob with amplitude 0.5 and a period of about 2.1 seconds is added to the
        // follow target.
        var f = Mathf.Sin(Time.time * 3.0f) / 2.0f;
        pos.y = Mathf.Lerp(cachedTransform.position.y, followPoint.position.y + f, Time.deltaTime * followSpeed.y);
        cachedTransform.position = pos;
    }

    public enum SideKickState
    {
        Idle = 0,
        Dash,
        Magnet,
        Slide,
        Tunnel,
    }
}
