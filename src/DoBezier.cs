/*
 * Moves a transform along a Bezier curve of any degree over a set time. A DOTween tween drives a
 * float from 0 to doTime, using the given delay and ease. On each update that value is divided by
 * doTime to give t from 0 to 1, and the curve is evaluated by repeated linear interpolation. On
 * completion the transform snaps to the last control point, then the callback runs.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class DoBezier
{
    public void DoBezierAnction(Transform anctionObj, float doTime, Vector3[] arrP, float delayTime = 0, Action callBack = null, Ease ease = Ease.Unset)
    {
        float time = 0;
        // The end value and the duration are both doTime, so time rises from 0 to doTime and time
        // / doTime runs from 0 to 1, reshaped by the ease.
        var tweenForloop = DOTween.To(() =>
        {
            return time;
        }, x =>
        {
            time = x;
        }, doTime, doTime).SetDelay(delayTime).SetEase(ease);
        tweenForloop.OnUpdate(() =>
         {
             var point = time / doTime;
             anctionObj.position = this.Bezier(point, arrP);

         });

        tweenForloop.OnComplete(() =>
        {
            // Placing the object exactly on the last point removes the small floating-point gap
            // left by the final update.
            anctionObj.position = arrP[arrP.Length - 1];
            callBack?.Invoke();

        });
    }
    Vector3 Bezier(float t, Vector3[] p)
    {
        // With one point left, that point is the position on the curve.
        if (p.Length < 2)
        {
            return p[0];
        }
        else
        {
            Vector3[] tempP = new Vector3[p.Length - 1];
            for (int i = 0; i < p.Length - 1; i++)
            {
                // Each pass replaces n points with n-1 blends. For example, points (0,0,0),
                // (2,0,0) and (2,2,0) at t = 0.5 give (1,0,0) and (2,1,0), then (1.5,0.5,0).
                Vector3 tempVertex = (1 - t) * p[i] + t * p[i + 1];
                tempP[i] = tempVertex;
            }

            return this.Bezier(t, tempP);
        }
    }
}
