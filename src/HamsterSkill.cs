/*
 * Runs a hamster's passive skill for its owning player. SetSkill copies the skill data, subscribes
 * to the player's state changes and, for DASH only, starts a coroutine that counts down a cooldown
 * and then asks the player to dash. The state handler and the coroutine share pauseSkill. DES_OBS
 * and TIME_EX are not timed; other code asks about them through CrashObs and GetTimeEx.
 */
using System.Collections;
using UnityEngine;

public class HamsterSkill : MonoBehaviour
{
    public float skillCD;
    /// <summary>
    /// What skillVal means depends on type: the dash value passed to SkillDash, a percent chance
    /// for DES_OBS, or the amount returned by GetTimeEx for TIME_EX.
    /// </summary>
    public float skillVal;
    public bool usingSkill;
    public bool pauseSkill;
    
    public float currentCD;
    private Player owner;

    public HamsterSkillType type = HamsterSkillType.NONE;
    public string visual = string.Empty;

    public void SetSkill(Player target, HamsterSkillData data)
    {
        owner = target;
        owner.OnPlayerChangeState += HandleOnPlayerChangeState;

        type = data.type;
        skillCD = data.skillCD;
        skillVal = data.skillVal;
        visual = data.visual;
        // The first dash waits 3 seconds of unpaused time whatever skillCD is; later dashes wait
        // skillCD.
        currentCD = 3;

        StartSkill();
    }

    private void HandleOnPlayerChangeState(GameGlobal.PlayerState pState, bool dash, bool magnet, bool bonus)
    {
        // The flag is cleared on every change, so leaving a blocking state lets the countdown
        // resume.
        pauseSkill = false;
        if (bonus)
        {
            pauseSkill = true;
            return;
        }

        switch (pState)
        {
            case GameGlobal.PlayerState.TUNNELING:
            case GameGlobal.PlayerState.EXPIRE:
            case GameGlobal.PlayerState.KATA:
                pauseSkill = true;
                break;
        }
    }

    private void StartSkill()
    {
        if (type == HamsterSkillType.DASH)
        {
            StartCoroutine(PendingToExertSkill());
        }
    }

    IEnumerator PendingToExertSkill()
    {
        while (true)
        {
            while (currentCD > 0)
            {
                yield return null;
                
                // Frames spent paused or using the skill do not count toward the cooldown.
                if(!pauseSkill && !usingSkill)
                    currentCD -= Time.deltaTime;
            }

            // Retried every frame until the player accepts the dash, so the cooldown restarts only
            // after a dash that succeeded.
            while (!ExertSkill())
            {
                yield return null;
            }

            currentCD = skillCD;

        }
    }

    private bool ExertSkill()
    {
        if (pauseSkill || usingSkill)
        {
            return false;
        }

        return owner.SkillDash(skillVal, visual);
    }

    public bool CrashObs()
    {
        // Random.Range with ints returns 0 to 99, so a skillVal of 30 passes for 30 of 100 values,
        // a 30% chance.
        return type == HamsterSkillType.DES_OBS && Random.Range(0, 100) < skillVal;
    }

    public float GetTimeEx()
    {
        return type == HamsterSkillType.TIME_EX ? skillVal : 0;
    }
}
