/*
 * Runs coroutine-driven transform moves along short spline paths from a lazily created singleton
 * component. Each move method builds a path that starts at the transform's current position and
 * adds random control points. It then starts a coroutine that moves the transform each frame
 * through Spline.MoveOnPath until progress reaches 1, and then invokes the optional callback.
 * Local moves use localPosition, while target moves use world positions and keep retargeting the
 * path end.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveTools : MonoBehaviour {

    private static MoveTools _inst;
    public static MoveTools Instance {
        get {
            // The first access creates a new GameObject to host the component, and every coroutine
            // started here runs on that object.
            if (_inst == null) {
                GameObject gameObject = new GameObject("MoveToolsGameObject");
                _inst = gameObject.AddComponent<MoveTools>();
            }
            return _inst;
        }
    }

    public void MoveToLocalPos(Transform moveTrans, Vector3 targetPos, float speed, bool curve) {
        MoveToLocalPos(moveTrans, targetPos, speed, curve, 0, null);
    }

    public void MoveToLocalPos(Transform moveTrans, Vector3 targetPos, float speed, bool curve, float dalay, GameDelegate.VoidDelegate callback) {
        Vector3[] path;
        if (curve) {
            // The control point is offset 8 to 10 units toward negative x and -1 to 3 units in y
            // from the start, which bends the path to one side.
            Vector3 cPoint = moveTrans.localPosition + new Vector3(UnityEngine.Random.Range(-8f, -10f), UnityEngine.Random.Range(-1f, 3f), 0); ;
            path = new Vector3[] {
                moveTrans.localPosition,
                cPoint,
                targetPos
            };
        }
        else {
            path = new Vector3[] {
                moveTrans.localPosition,
                targetPos
            };
        }
        StartCoroutine(PendingMoveTransOnLocalPath(path, moveTrans, speed, dalay, callback));
    }

    IEnumerator PendingMoveTransOnLocalPath(Vector3[] path, Transform moveTrans, float speed, float dalay, GameDelegate.VoidDelegate callback) {
        if (dalay > 0) {
            yield return new WaitForSeconds(dalay);
        }
        else {
            // With no delay, the move still waits one frame before it starts.
            yield return null;
        }

        float per = 0;
        while (per < 1) {
            // MoveOnPath advances per by ref, and the loop ends only when per reaches 1, so the
            // callback fires after that.
            moveTrans.localPosition = Spline.MoveOnPath(path, moveTrans.localPosition, ref per, speed);
            yield return null;
        }

        if (callback != null) {
            callback();
        }
        yield break;
    }

    public Vector3[] MoveToTarget(Transform moveTrans, Transform targetTrans, float speed) {
        return MoveToTarget(moveTrans, targetTrans, speed, 0, null);
    }

    public Vector3[] MoveToTarget(Transform moveTrans, Transform targetTrans, float speed, float dalay, GameDelegate.VoidDelegate callback) {
        Vector3 cPoint1 = moveTrans.position + new Vector3(UnityEngine.Random.Range(-1f, -3f), UnityEngine.Random.Range(-6f, -5f), 0); ;
        Vector3 cPoint2 = moveTrans.position + new Vector3(UnityEngine.Random.Range(-5f, -7f), UnityEngine.Random.Range(5f, 6f), 0); ;

        Vector3[] path = new Vector3[] {
                moveTrans.position,
                cPoint1,
                cPoint2,
                targetTrans.position
            };
        StartCoroutine(PendingMoveTransOnPathToTarget(path, moveTrans, targetTrans, speed, dalay, callback));
        // The returned array is the same one the coroutine rewrites, so its last element follows
        // the target while the move runs.
        return path;
    }

    IEnumerator PendingMoveTransOnPathToTarget(Vector3[] path, Transform moveTrans, Transform targetTrans, float speed, float dalay, GameDelegate.VoidDelegate callback) {

        float per = 0;
        while (per < 1) {
            // Rewriting the end point each frame lets the mover home in on a target that is still
            // moving.
            path[path.Length - 1] = targetTrans.position;
            moveTrans.position = Spline.MoveOnPath(path, moveTrans.position, ref per, speed);
            yield return null;
        }

        if (callback != null) {
            callback();
        }
        yield break;
    }

}
