/*
 * Fixing means holding the left button for HoldTime while the spring squashes. Fix starts
 * ShoveSpringDown unless the spring is already Fixed, and the coroutine shrinks the y scale toward
 * 0. Releasing the button cancels and restores the scale saved in Start. Finishing the hold sets
 * Fixed and leaves the spring flat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpringFixable : MonoBehaviour
{
    public Interactable interactable;
    Coroutine _holdCoroutine;

    Vector3 _startScale;
    public float HoldTime = 1f;
    void Start()
    {
        interactable = GetComponent<Interactable>();
        interactable.OnFix.AddListener(Fix);

        _startScale = transform.localScale;
    }

    private void Fix()
    {
        if (!interactable.Fixed)
        {
            print("fixspring");
            _holdCoroutine = StartCoroutine(ShoveSpringDown());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CancelHold()
    {
        // Called from inside ShoveSpringDown, so it stops the running coroutine; the caller still
        // breaks out to skip setting Fixed.
        StopCoroutine(_holdCoroutine);
        transform.localScale = _startScale;
        _holdCoroutine = null;
        print("canceled");
    }

    public IEnumerator ShoveSpringDown()
    {
        Vector3 startScale = transform.localScale;
        Vector3 targetScale = startScale;
        targetScale.y = 0;

        bool completed = true;

        float t = 0f;
        while (t < HoldTime)
        {
            t += Time.deltaTime;

            // Example: with HoldTime 1, y is halved at t 0.5; Vector3.Lerp clamps the fraction, so
            // an overshoot on the last frame still ends at 0.
            transform.localScale = Vector3.Lerp(startScale, targetScale, t / HoldTime);
            if (Input.GetMouseButtonUp(0))
            {
                CancelHold();
                completed = false;
                break;
            }
            yield return null;
        }

        // Only a hold that reached HoldTime without release marks the spring Fixed.
        if (completed)
        {
            interactable.Fixed = true;
        }
    }
}
