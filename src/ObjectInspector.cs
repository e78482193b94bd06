/*
 * Brings an Interactable in front of the camera for inspection and puts it back afterwards.
 * InspectObject saves the object's pose, takes it out of any snap zone and, for a rigidbody, makes
 * it kinematic and disables its collider. It then hands the object to ObjectControl and tweens it
 * to InspectableLocation. StopInspectObject tweens it back to the saved pose. At the end of that
 * tween, BringObjectToView restores collider and physics and OnTweenFinish snaps the object back
 * into its saved zone. PauseInspect and ResumeInspect only toggle ObjectControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectInspector : MonoBehaviour
{
    Vector3 _savedLocation;
    Quaternion _savedOrientation;

    /// <summary>
    /// True from InspectObject until StopInspectObject; OnTweenFinish uses it to tell the tween
    /// into view from the tween back.
    /// </summary>
    public bool Activated = false;

    /// <summary>
    /// Zone the object occupied when inspection began; null when it was not snapped.
    /// </summary>
    SnapTriggerZone _savedSnapZone;

    public float ZoomTime = 0.25f;
    public AnimationCurve LerpCurve;

    Interactable _objectToInspect;
    public Transform InspectableLocation;

    Coroutine _zoomCoroutine;

    public TwistObject ObjectControl;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InspectObject(Interactable inspectable)
    {
        // A tween back that is still running is finished at once, so the previous object is back in
        // place, physics and zone before the next one is taken.
        if (_zoomCoroutine != null)
        {
            StopCoroutine(_zoomCoroutine);
            // With time 0 the loop never runs, so the coroutine finishes before StartCoroutine
            // returns, still acting on the previous object with Activated false.
            StartCoroutine(BringObjectToView(_savedLocation, _savedOrientation, 0, true));
        }

        Activated = true;
        // The pose is saved before unsnapping, so the tween back returns to the zone's pose.
        _savedLocation = inspectable.transform.position;
        _savedOrientation = inspectable.transform.rotation;

        if (inspectable.SnappedZone != null)
        {
            _savedSnapZone = inspectable.SnappedZone;
            inspectable.UnSnapObject();
        }

        _objectToInspect = inspectable;
        // Only objects with a rigidbody are made kinematic and have their collider switched off.
        if (_objectToInspect.ObjectRigidbody != null)
        {
            _objectToInspect.ObjectRigidbody.isKinematic = true;
            _objectToInspect.ObjectCollider.enabled = false;
        }

        ObjectControl.focused = _objectToInspect.gameObject;
        ObjectControl.enabled = true;
        // The current rotation is passed as the target, so only position changes on the way in.
        _zoomCoroutine = StartCoroutine(BringObjectToView(InspectableLocation.position,
            _objectToInspect.transform.rotation, ZoomTime, false));
    }

    public void PauseInspect()
    {
        ObjectControl.enabled = false;
    }

    public void ResumeInspect()
    {
        ObjectControl.enabled = true;
    }

    public void StopInspectObject()
    {
        Activated = false;

        if (_zoomCoroutine != null)
            StopCoroutine(_zoomCoroutine);

        // Activated is already false here, so OnTweenFinish re-snaps at the end of this tween.
        _zoomCoroutine = StartCoroutine(BringObjectToView(_savedLocation, _savedOrientation, ZoomTime, true));
        ObjectControl.focused = null;
        ObjectControl.enabled = false;
    }

    public void OnTweenFinish()
    {
        // Only the tween back puts the object into its zone again; the tween into view leaves it out.
        if (_savedSnapZone != null && !Activated)
        {
            _objectToInspect.SnapObjectToSnapZone(_savedSnapZone);
            _savedSnapZone = null;
        }
    }

    /// <summary>
    /// enableRBAtEnd is true only for tweens back, which restore collider and physics once the
    /// object has arrived.
    /// </summary>
    private IEnumerator BringObjectToView(Vector3 targetLoc, Quaternion targetRot, float time, bool enableRBAtEnd = false)
    {
        Vector3 startPos = _objectToInspect.transform.position;
        Quaternion startRot = _objectToInspect.transform.rotation;

        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            float lerpValue = LerpCurve.Evaluate(t / time);

            _objectToInspect.transform.position = Vector3.Lerp(startPos, targetLoc, lerpValue);
            _objectToInspect.transform.rotation = Quaternion.Slerp(startRot, targetRot, lerpValue);
            yield return null;
        }

        _objectToInspect.transform.position = Vector3.Lerp(startPos, targetLoc, 1);
        _objectToInspect.transform.rotation = Quaternion.Slerp(startRot, targetRot, 1);

        if (enableRBAtEnd && _objectToInspect.ObjectRigidbody != null)
        {
            _objectToInspect.ObjectCollider.enabled = true;
            _objectToInspect.ObjectRigidbody.isKinematic = false;
        }
        _zoomCoroutine = null;

        OnTweenFinish();
    }
}
