/*
 * Drags an Interactable's rigidbody across a plane facing the camera. StartDraggingObject builds a
 * plane through the object that is perpendicular to the camera's forward axis and connects the
 * body to DragJoint. It also switches off gravity, locks rotation and raises drag on the body.
 * While dragging, Update moves this object's transform to where the mouse ray meets the plane, and
 * records in HoveredSnap a zone under the cursor that accepts the object. StopDraggingObject snaps
 * into HoveredSnap if one is set, then restores the body. Start must come before Stop, because
 * Stop reads DragJoint.connectedBody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseDragObject : MonoBehaviour
{
    /// <summary>
    /// Drag applied to the body during a drag; the body's own value is kept in _storedDrag and put
    /// back on stop.
    /// </summary>
    public float DragDrag = 10f;
    public Transform CurrentDraggedTransform;
    public Interactable CurrentDraggedInteractable;
    public Transform CameraTransform;
    public Plane currentClickPlane;

    public SpringJoint DragJoint;

    private bool currentlyDragging = false;

    public LayerMask InteractableLayer;
    public LayerMask SnapLayer;
    public bool IsSnapping = false;

    private float _storedDrag;
    void Start()
    {
        
    }
    /// <summary>
    /// Nearest hit within 20 units on the given mask, with trigger colliders counted as hits;
    /// returns the hit GameObject or null.
    /// </summary>
    public GameObject GetMousedObject(int mask)
    {
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 20f, mask, queryTriggerInteraction: QueryTriggerInteraction.Collide);
        bool hitSomething = false;
        float lowestDistance = Mathf.Infinity;
        RaycastHit hit = new RaycastHit();
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < lowestDistance)
            {
                hit = hits[i];
                lowestDistance = hit.distance;
                hitSomething = true;
            }
        }

        if (hitSomething)
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Returns the target's own Rigidbody, otherwise the nearest one found by GetComponentInParent,
    /// otherwise null.
    /// </summary>
    public Rigidbody GetRigidbodyIfExist(GameObject target)
    {
        Rigidbody attempt = target.GetComponent<Rigidbody>();
        if (attempt != null)
        {
            return attempt;
        }
        else
        {
            attempt = target.GetComponentInParent<Rigidbody>();
            if(attempt != null)
            {
                return attempt;
            }
        }
        return null;
    }

    public float ZoomTime = 0.1f;
    public AnimationCurve LerpCurve;
    public SnapTriggerZone HoveredSnap;
    public AudioSource PopSound;
    private Coroutine _zoomCoroutine;

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (currentlyDragging)
        {
            float distance = 0.0f;
            // Raycast fails when the ray runs parallel to the plane or points away from it; the
            // position from the last frame is then kept.
            if (currentClickPlane.Raycast(ray, out distance))
            {
                Vector3 worldLocation = ray.GetPoint(distance);
                transform.position = worldLocation;
            }

            GameObject mousedObj = GetMousedObject(SnapLayer.value);
            if (mousedObj != null)
            {
                SnapTriggerZone snapTarget = mousedObj.GetComponent<SnapTriggerZone>();
                // CanSnap requires an empty zone, an object in no zone and a matching tag; any
                // other result ends the snap hover.
                if (snapTarget.CanSnap(CurrentDraggedInteractable))
                {
                    CurrentDraggedInteractable.StartHoverSnap(snapTarget);
                    HoveredSnap = snapTarget;
                }
                else
                {
                    CurrentDraggedInteractable.EndHoverSnap();
                    HoveredSnap = null;
                }
            }
            else
            {
                CurrentDraggedInteractable.EndHoverSnap();
                HoveredSnap = null;
            }
        }
    }

    public void StartDraggingObject(Interactable targetObject)
    {
        CurrentDraggedInteractable = targetObject;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        CurrentDraggedTransform = targetObject.transform;
        // A normal opposite the camera's forward keeps the drag at the object's depth along that
        // axis.
        Vector3 normal = -CameraTransform.forward;
        currentClickPlane = new Plane(normal, CurrentDraggedTransform.position);
        currentlyDragging = true;

        float distance = 0.0f;
        // The joint starts at the cursor's point on the plane, so the pull begins from where the
        // user clicked.
        currentClickPlane.Raycast(ray, out distance);
        Vector3 worldLocation = ray.GetPoint(distance);
        DragJoint.transform.position = worldLocation;

        DragJoint.connectedBody = targetObject.ObjectRigidbody;

        targetObject.ObjectRigidbody.freezeRotation = true;
        targetObject.ObjectRigidbody.useGravity = false;

        // Saved before being overwritten, so StopDraggingObject can restore it.
        _storedDrag = targetObject.ObjectRigidbody.drag;
        targetObject.ObjectRigidbody.drag = DragDrag;
    }

    public void StopDraggingObject()
    {
        // HoveredSnap comes from the last Update, so the object snaps into whichever zone was
        // under the cursor on release.
        if (HoveredSnap != null)
        {
            CurrentDraggedInteractable.SnapObjectToSnapZone(HoveredSnap);
            PopSound.Play();
        }
        currentlyDragging = false;
        CurrentDraggedTransform = null;
        DragJoint.connectedBody.freezeRotation = false;
        DragJoint.connectedBody.useGravity = true;
        DragJoint.connectedBody.drag = _storedDrag;

        DragJoint.connectedBody = null;
    }

    /// <summary>
    /// Tweens a transform's position and rotation over time along LerpCurve, then sets the exact
    /// target pose once the loop ends.
    /// </summary>
    public IEnumerator LerpToPoint(Transform objectToMove, Vector3 targetLoc, Quaternion targetRot, float time)
    {
        Vector3 startPos = objectToMove.position;
        Quaternion startRot = objectToMove.rotation;

        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            float lerpValue = LerpCurve.Evaluate(t / time);

            objectToMove.position = Vector3.Lerp(startPos, targetLoc, lerpValue);
            objectToMove.rotation = Quaternion.Slerp(startRot, targetRot, lerpValue);
            yield return null;
        }

        objectToMove.position = Vector3.Lerp(startPos, targetLoc, 1);
        objectToMove.rotation = Quaternion.Slerp(startRot, targetRot, 1);
        _zoomCoroutine = null;
    }
}
