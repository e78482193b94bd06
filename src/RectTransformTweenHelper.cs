/*
 * Static coroutine that moves a RectTransform's anchoredPosition toward targetPos over time along
 * curve, then sets it exactly; callers must run it with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RectTransformTweenHelper : MonoBehaviour
{
    public static IEnumerator TweenToTarget(RectTransform objectToMove, Vector3 targetPos, float time,
        AnimationCurve curve)
    {
        Vector3 startPos = objectToMove.anchoredPosition;

        float t = 0f;
        float lerpValue = 0f;
        while (t < time)
        {
            // The curve is sampled before t advances, so the first frame uses curve(0); the z of
            // the Vector3 is dropped when written back.
            lerpValue = curve.Evaluate(t / time);

            objectToMove.anchoredPosition = Vector3.Lerp(startPos, targetPos, lerpValue);
            t += Time.deltaTime;
            yield return null;
        }

        objectToMove.anchoredPosition = targetPos;
    }
}
