/*
 * Shows a hamster Spine skeleton and a sidekick sprite animation, each with a shadow copy that
 * gets the same skin and idle animation. While the board is enabled, two buttons play a click
 * sound and then call the optional onClickHamster or onClickSideKick delegate set by the owner.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterBoard : UIBoard
{
    public tk2dSpriteAnimator sidekick;
    public Spine.Unity.SkeletonAnimation hamster;
    public tk2dSpriteAnimator sidekickShadow;
    public Spine.Unity.SkeletonAnimation hamsterShadow;
    public UIButton btn_hamster;
    public UIButton btn_sidekick;
    public GameDelegate.VoidDelegate onClickHamster;
    public GameDelegate.VoidDelegate onClickSideKick;

    public override void OnEnable()
    {
        EventDelegate.Add(btn_hamster.onClick, OnClickHamster);
        EventDelegate.Add(btn_sidekick.onClick, OnClickSideKick);
        // Tints the hamster shadow with the sidekick shadow's sprite color on each enable, so both
        // shadows match.
        hamsterShadow.Skeleton.SetColor(sidekickShadow.Sprite.color);
    }

    public override void OnDisable()
    {
        EventDelegate.Remove(btn_hamster.onClick, OnClickHamster);
        EventDelegate.Remove(btn_sidekick.onClick, OnClickSideKick);
    }

    private void OnClickHamster()
    {
        AudioManager.PlayInGameSFX((int)SFXSoundId.ui_button);
        if (onClickHamster != null)
        {
            onClickHamster();
        }
    }

    private void OnClickSideKick()
    {
        AudioManager.PlayInGameSFX((int)SFXSoundId.ui_button);
        if (onClickSideKick != null)
        {
            onClickSideKick();
        }
    }

    public void ChangeHamster(string skinID)
    {
        hamster.skeleton.SetSkin(skinID);
        hamsterShadow.skeleton.SetSkin(skinID);
        // Slots are reset after the skin change so they show the new skin's attachments.
        hamster.skeleton.SetSlotsToSetupPose();
        hamsterShadow.skeleton.SetSlotsToSetupPose();
        hamster.state.SetAnimation(0, "Idle", true);
        hamsterShadow.state.SetAnimation(0, "Idle", true);
    }

    public void ChangeSideKick(string skinID, bool showSidekick)
    {
        sidekick.gameObject.SetActive(showSidekick);
        sidekickShadow.gameObject.SetActive(showSidekick);
        if (showSidekick)
        {
            // Clip names are built from the skin ID, so skin "cat" plays "cat_idle"; a hidden
            // sidekick is not played.
            sidekick.Play(skinID + "_idle");
            sidekickShadow.Play(skinID + "_idle");
        }
    }
}
