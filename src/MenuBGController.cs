/*
 * Sets the menu background from a serialized list and tweens the background controller's move time
 * between 1 and 3.
 */
using UnityEngine;
using DG.Tweening;

public class MenuBGController : MonoBehaviour {
    [SerializeField]
    GameBackGroundData[] bcDataList;
    [SerializeField]
    BackGroundController bgController;

    Tweener tween;

    public void SetBG(int idx)
    {
        bgController.SetBackgrounds(bcDataList[idx]);
        bgController.SetMoveTime(3f);
    }

    void HandleDOSetter(float val)
    {
        bgController.SetMoveTime(val);
    }

    public void MoveToLeft()
    {
        if(tween != null)
            tween.Kill();
        // The old tween is killed first so that two tweens never write the move time together;
        // this one runs it from 1 to 3 over 0.5.
        tween = DOTween.To(HandleDOSetter, 1f,3f,0.5f);
    }

    public void MoveToRight()
    {
        if (tween != null)
            tween.Kill();
        tween = DOTween.To(HandleDOSetter, 3f, 1f, 0.5f);
    }
}
