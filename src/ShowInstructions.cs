using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ShowInstructions : MonoBehaviour
{
    Coroutine _tweenRoutine;

    public Vector3 OnScreenPosition;
    public Vector3 OffScreenPosition;

    public AnimationCurve Curve;

    public RectTransform RectPos;
    public float TweenTime = 0.5f;
    public TextMeshProUGUI ShowHideText;


    public bool Showing = true;

    void Start()
    {
        RectPos = GetComponent<RectTransform>();
        SetInstructionVisibility(true);
    }

    //Toggles the rectTransform between the screen and off-screen positions. 
    //Will stop the current toggle coroutine if switching positions midway through
	public void SetInstructionVisibility(bool visible)
	{
        if (_tweenRoutine != null)
        {
            StopCoroutine(_tweenRoutine);
            _tweenRoutine = null;
        }
        Showing = visible;
        if (Showing)
        {
            _tweenRoutine = StartCoroutine(TweenToTarget(RectPos, OnScreenPosition, TweenTime, Curve));
            ShowHideText.text = "^^ Click to Hide ^^";
        }
        else
        {
            _tweenRoutine = StartCoroutine(TweenToTarget(RectPos, OffScreenPosition, TweenTime, Curve));
            ShowHideText.text = "   Click to Show   ";
        }
    }

    public void ToggleVisible()
    {
        SetInstructionVisibility(!Showing);
    }

    public static IEnumerator TweenToTarget(RectTransform objectToMove, Vector3 targetPos, float time, AnimationCurve curve)
    {
        Vector3 startPos = objectToMove.anchoredPosition;
        float timer = 0;
        float lerpParam = 0;
        while (timer < time)
        {
            // The parameter for the lerp function is based on a 0-1 curve, so using it is easy to change the interpolation function.
            lerpParam = curve.Evaluate(timer / time);
            objectToMove.anchoredPosition = Vector3.Lerp(startPos, targetPos, lerpParam);
            timer += Time.deltaTime;
            yield return null;
        }
        objectToMove.anchoredPosition = targetPos;
    }

}
