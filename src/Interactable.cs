/*
 * Holds the state of a grabbable object. Hover toggles its outline, snapping moves it onto a
 * SnapTriggerZone and ties it there with a FixedJoint, and unsnapping or BreakJoint releases both
 * joint and zone. StartHoverSnap previews a snap by making the body kinematic and easing it onto
 * the zone, and the lerp coroutine restores physics when it finishes. Level scoring reads the goal
 * flags and ActiveJoint, while Fix, ZoomTo and UnZoom only raise their events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Interactable : MonoBehaviour
{
    public InteractableTypeEnum InteractableType;
    public bool Inspectable;
    public Rigidbody ObjectRigidbody;
    public Collider ObjectCollider;
    public Transform InspectionCameraLocation;
    public Outline OutlineControl;
    public string SnapTagName;
    public SnapTriggerZone SnappedZone;
    public bool Hovered = false;
    public bool Disconnectable = false;
    public Joint ActiveJoint;
    public bool GoalNeedsConnected = false;
    public bool GoalNeedsDisconnected = false;
    public bool GoalNeedsFixed = false;
    public bool Fixed = false;
    public bool Touched = false;

    public UnityEvent OnFix;
    public UnityEvent OnZoom;
    public UnityEvent OnUnZoom;

    void Awake()
    {

        // Events are created when not assigned, so Fix, ZoomTo and UnZoom can invoke them without
        // a null check.
        if (OnFix == null)
            OnFix = new UnityEvent();
        if (OnZoom == null)
            OnZoom = new UnityEvent();
        if (OnUnZoom == null)
            OnUnZoom = new UnityEvent();
    }

    // Start is called before the first frame update
    public void Start()
    {
        if(OutlineControl == null)
        {
            OutlineControl = GetComponent<Outline>();
        }

 
        ObjectCollider = GetComponent<Collider>();
        ObjectRigidbody = GetComponent<Rigidbody>();
        // Picks up any joint already on the object, so a pre-jointed object counts as connected
        // and SnapObjectToSnapZone will not add a second joint.
        ActiveJoint = GetComponent<Joint>();

        // A zone assigned in the scene is snapped to at start.
        if (SnappedZone != null)
        {
            SnapObjectToSnapZone(SnappedZone);
        }
    }

    public void Hover()
    {
        Hovered = true;
        if (OutlineControl != null)
        {
            OutlineControl.enabled = true;
            OutlineControl.OutlineColor = new Color(1f, 187f / 255f, 0f);
        }
    }

    public void UnHover()
    {
        Hovered = false;
        if (OutlineControl != null)
        {
            OutlineControl.enabled = false;
        }
    }

    public void SnapObjectToSnapZone(SnapTriggerZone zone)
    {

        // The object moves to the zone's pose before the joint is added, so the FixedJoint holds
        // it in place at the zone; without a rigidbody, or with a joint already present, only the
        // zone bookkeeping runs.
        if(ObjectRigidbody != null && ActiveJoint == null)
        {
            this.transform.position = zone.transform.position;
            this.transform.rotation = zone.transform.rotation;
            ActiveJoint = this.gameObject.AddComponent<FixedJoint>();
            ActiveJoint.connectedBody = zone.JointTarget;
        }

        SnappedZone = zone;
        SnappedZone.SnapObjectHere(this);

    }

    public void UnSnapObject()
    {
        if(SnappedZone != null)
        {
            // The zone is released and cleared before BreakJoint, so BreakJoint's own zone branch
            // is skipped and UnSnap runs once.
            SnappedZone.UnSnap();
            SnappedZone = null;

            if(ActiveJoint != null)
            {
                BreakJoint();
            }
        }
    }

    /// <summary>
    /// Handle of the running lerp, non-null only while it runs, which stops a second lerp from
    /// starting.
    /// </summary>
    Coroutine _lerpCoroutine;

    public AnimationCurve LerpCurve;

    public void StartHoverSnap(SnapTriggerZone zone)
    {
        // A kinematic body and a disabled collider keep physics from fighting the eased move.
        ObjectRigidbody.isKinematic = true;
        ObjectCollider.enabled = false;

        if(_lerpCoroutine == null)
            _lerpCoroutine = StartCoroutine(LerpToPoint(this.transform, zone.transform.position, zone.transform.rotation, 0.1f));
    }


    /// <summary>
    /// Works whether or not a lerp is running, and always hands the object back to physics.
    /// </summary>
    public void EndHoverSnap()
    {
        if(_lerpCoroutine != null)
        {
            StopCoroutine(_lerpCoroutine);
            _lerpCoroutine = null;
        }
        ObjectRigidbody.isKinematic = false;
        ObjectCollider.enabled = true;
    }

    public void BreakJoint()
    {
        if(ActiveJoint != null)
        {
            Destroy(ActiveJoint);
            ActiveJoint = null;
        }

        if(SnappedZone != null)
        {
            SnappedZone.UnSnap();
            SnappedZone = null;
        }

    }

    public void Fix()
    {
        OnFix.Invoke();
    }

    public void ZoomTo()
    {
        OnZoom.Invoke();
    }

    public void UnZoom()
    {
        OnUnZoom.Invoke();
    }

    public IEnumerator LerpToPoint(Transform objectToMove, Vector3 targetLoc, Quaternion targetRot, float time)
    {
        Vector3 startPos = objectToMove.position;
        Quaternion startRot = objectToMove.rotation;
        float t = 0;

        while (t < time)
        {
            t += Time.deltaTime;
            // t/time runs from 0 up to about 1 and LerpCurve shapes it; the last frame can
            // overshoot, so the pose is set to the exact target after the loop.
            float percentageComplete = LerpCurve.Evaluate(t / time);
            objectToMove.position = Vector3.Lerp(startPos, targetLoc, percentageComplete);
            objectToMove.rotation = Quaternion.Slerp(startRot, targetRot, percentageComplete);
            yield return null;
        }
        objectToMove.position = Vector3.Lerp(startPos, targetLoc, 1);
        objectToMove.rotation = Quaternion.Slerp(startRot, targetRot, 1);

        // Cleared before EndHoverSnap so that EndHoverSnap does not stop this coroutine while it
        // is still finishing.
        _lerpCoroutine = null;
        EndHoverSnap();
    }

}
