/*
 * Runs mouse interaction as a per-frame state machine. Update first records left presses for
 * double-click detection, then calls the handler for the current InteractionState. Each handler
 * does one-time setup while _enteredState is true, then polls the mouse buttons and calls SetState
 * to move on. SetState rearms _enteredState, so the next handler's setup runs on the following
 * frame. HoveredInteractable follows the object under the cursor via GetMousedObject, while
 * FocusedInteractable holds the object being dragged, inspected or zoomed to. Orbit, dragging and
 * inspection are delegated to MouseOrbit, MouseDragObject and ObjectInspector, and three
 * GameObjects show the control hints for the main, inspect and zoomed views.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractionSystem : MonoBehaviour
{
    /// <summary>
    /// Starts true so the initial state's setup block runs on the first frame.
    /// </summary>
    private bool _enteredState = true;
    public InteractionSystemStateEnum InteractionState;
    public LayerMask InteractableLayer;
    public MouseOrbit OrbitControls;
    public MouseDragObject DragControls;
    public ObjectInspector InspectorControls;

    public Interactable HoveredInteractable;
    public Interactable FocusedInteractable;

    /// <summary>
    /// Seconds allowed between two left presses for the second to count as a double click. Example:
    /// 0.05 at 60 fps (about 0.0167 s per frame) leaves roughly three frames for the second press.
    /// </summary>
    public float DoubleClickTime = 0.05f;
    /// <summary>
    /// Starts far above DoubleClickTime so the first click of the session can never count as a
    /// double click.
    /// </summary>
    private float _timeSinceLastClick = 50;
    /// <summary>
    /// Written only on left-press frames and kept until the next press. UpdateNormal reads it only
    /// on a press frame, where it describes that press.
    /// </summary>
    private bool _doubleClickedThisUpdate = false;

    public GameObject ControlsMainView;
    public GameObject ControlsInspectView;
    public GameObject ControlsZoomedView;
    /// <summary>
    /// Looks up any hint object left unassigned by its scene name, then hides the zoomed and
    /// inspect hints; the main hint is shown by UpdateNormal's setup.
    /// </summary>
    void Start()
    {
        if (ControlsZoomedView == null)
        {
            ControlsZoomedView = GameObject.Find("ControlsZoomedView");
        }
        if (ControlsMainView == null)
        {
            ControlsMainView = GameObject.Find("ControlsMainView");
        }
        if (ControlsInspectView == null)
        {
            ControlsInspectView = GameObject.Find("ControlsInspectView");
        }

        ControlsZoomedView.SetActive(false);
        ControlsInspectView.SetActive(false);
    }

    void Update()
    {
        // Time is added before the press check, so the measured gap includes this frame.
        _timeSinceLastClick += Time.deltaTime;
        if (Input.GetMouseButtonDown(0))
        {
            if (_timeSinceLastClick <= DoubleClickTime)
            {
                print("yay");
                _doubleClickedThisUpdate = true;
            }
            else
            {
                _doubleClickedThisUpdate = false;
            }

            // Reset on every press, double or not, so each gap is measured from the immediately
            // preceding press and a quick third press also counts.
            _timeSinceLastClick = 0;
        }

        // The click bookkeeping above runs before dispatch, so the handler sees this frame's
        // double-click flag.
        switch (InteractionState)
        {
            case InteractionSystemStateEnum.Normal:
                UpdateNormal();
                break;
            case InteractionSystemStateEnum.Rotating:
                UpdateRotating();
                break;
            case InteractionSystemStateEnum.Dragging:
                UpdateDragging();
                break;
            case InteractionSystemStateEnum.Inspecting:
                UpdateInspecting();
                break;
            case InteractionSystemStateEnum.Zoomed:
                UpdateZoomed();
                break;
            case InteractionSystemStateEnum.InspectingDrag:
                UpdateInspectingDrag();
                break;
        }
    }

    /// <summary>
    /// Idle state. A right press starts orbiting; otherwise hover is updated, and a left press acts
    /// on the hovered object according to its InteractableType.
    /// </summary>
    public void UpdateNormal()
    {
        if (_enteredState)
        {
            _enteredState = false;
            ControlsMainView.SetActive(true);
            ControlsInspectView.SetActive(false);
            ControlsZoomedView.SetActive(false);
        }

        //start camera orbit
        if (Input.GetMouseButtonDown(1))
        {
            SetState(InteractionSystemStateEnum.Rotating);
            // Returning skips hover and click handling for this frame; SetState has already
            // cleared the hover.
            return;
        }

        //hover
        Interactable mousedObj = GetMousedObject();
        // Three hover transitions follow: cursor left an object (UnHover), cursor reached one from
        // nothing (Hover), cursor moved to a different one (UnHover the old, Hover the new).
        if (mousedObj == null)
        {
            if (HoveredInteractable != null)
            {
                HoveredInteractable.UnHover();
                HoveredInteractable = null;
            }
        }
        else
        {
            if (HoveredInteractable == null)
            {
                HoveredInteractable = mousedObj;
                HoveredInteractable.Hover();
            }
            else
            {
                // Same object as the last frame needs no call, so Hover is not repeated every
                // frame in this state.
                if (HoveredInteractable != mousedObj)
                {
                    HoveredInteractable.UnHover();
                    HoveredInteractable = mousedObj;
                    mousedObj.Hover();
                }
            }
        }

        //check if starting to drag an interactable, or toggle it
        if (HoveredInteractable != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                switch (HoveredInteractable.InteractableType)
                {
                    case InteractableTypeEnum.Default:
                        // A double click on an inspectable object with no active joint opens
                        // inspection; any other press on an object with a rigidbody starts a drag.
                        // The first press of a pair therefore takes the drag branch when a
                        // rigidbody exists.
                        if (HoveredInteractable.Inspectable == true && _doubleClickedThisUpdate && HoveredInteractable.ActiveJoint == null)
                        {
                            FocusedInteractable = HoveredInteractable;
                            SetState(InteractionSystemStateEnum.Inspecting);
                        }
                        else if (HoveredInteractable.ObjectRigidbody != null)
                        {
                            FocusedInteractable = HoveredInteractable;
                            SetState(InteractionSystemStateEnum.Dragging);
                        }
                        break;
                    // A single press is enough to zoom the camera to this object.
                    case InteractableTypeEnum.CameraZoomToAble:
                        FocusedInteractable = HoveredInteractable;
                        SetState(InteractionSystemStateEnum.Zoomed);
                        break;
                    // Fixable objects are fixed in place and the state stays Normal.
                    case InteractableTypeEnum.Fixable:
                        HoveredInteractable.Fix();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Orbit is switched on at entry and off on the first frame the right button is no longer held.
    /// </summary>
    public void UpdateRotating()
    {
        if (_enteredState)
        {
            OrbitControls.Activated = true;
            _enteredState = false;
        }

        if (!Input.GetMouseButton(1))
        {
            SetState(InteractionSystemStateEnum.Normal);
            // SetState does not touch OrbitControls, so orbiting has to be switched off here.
            OrbitControls.Activated = false;
        }
    }

    /// <summary>
    /// At entry an active joint is broken only if the object is Disconnectable, the drag starts,
    /// the object is marked Touched and matching free snap zones are shown. On left release,
    /// StopDraggingObject may snap the object into a hovered zone before the zones are hidden
    /// again.
    /// </summary>
    public void UpdateDragging()
    {
        if (_enteredState)
        {
            if (FocusedInteractable.ActiveJoint != null && FocusedInteractable.Disconnectable)
            {
                FocusedInteractable.BreakJoint();
            }
            DragControls.StartDraggingObject(FocusedInteractable);
            FocusedInteractable.Touched = true;
            _enteredState = false;

            HighlightSnapPoints(FocusedInteractable);
        }

        if (!Input.GetMouseButton(0))
        {
            DragControls.StopDraggingObject();
            FocusedInteractable = null;
            UnhighlightSnapPoints();
            SetState(InteractionSystemStateEnum.Normal);
        }
    }

    /// <summary>
    /// Hides every SnapTriggerZone in the scene, then shows and records each one that is empty and
    /// tagged with the object's SnapTagName. UnhighlightSnapPoints relies on the list built here.
    /// </summary>
    public void HighlightSnapPoints(Interactable interactable)
    {
        _shownSnapZones = new List<SnapTriggerZone>();
        SnapTriggerZone[] snapZones = FindObjectsOfType<SnapTriggerZone>();
        for (int i = 0; i < snapZones.Length; i++)
        {
            snapZones[i].HideSnappable();
            if (snapZones[i].SnappedInteractable == null && snapZones[i].tag == interactable.SnapTagName)
            {
                snapZones[i].ShowSnappable();
                _shownSnapZones.Add(snapZones[i]);
            }
        }
    }

    /// <summary>
    /// Zones shown for the current drag; created by HighlightSnapPoints and set back to null by
    /// UnhighlightSnapPoints.
    /// </summary>
    private List<SnapTriggerZone> _shownSnapZones; 
    public void UnhighlightSnapPoints()
    {
        for (int i = 0; i < _shownSnapZones.Count; i++)
        {
            _shownSnapZones[i].HideSnappable();
        }
        // Setting it to null means each UnhighlightSnapPoints call must follow a
        // HighlightSnapPoints call.
        _shownSnapZones = null;
    }

    /// <summary>
    /// At entry, inspection starts fresh when the inspector is inactive; returning from
    /// InspectingDrag leaves it Activated, so only ResumeInspect runs.
    /// </summary>
    public void UpdateInspecting()
    {
        if (_enteredState)
        {
            if (!InspectorControls.Activated)
            {
                InspectorControls.InspectObject(FocusedInteractable);
            }
            else
            {
                InspectorControls.ResumeInspect();
            }

            ControlsMainView.SetActive(false);
            ControlsInspectView.SetActive(true);
            ControlsZoomedView.SetActive(false);
            _enteredState = false;
        }

        //hover
        Interactable mousedObj = GetMousedObject();
        if (mousedObj == null)
        {
            if (HoveredInteractable != null)
            {
                HoveredInteractable.UnHover();
                HoveredInteractable = null;
            }
        }
        else
        {
            // Only objects without a rigidbody, or parts jointed to the focused object's
            // rigidbody, can be hovered here. Unlike the Normal state, Hover is called again on
            // every frame.
            if (mousedObj.ObjectRigidbody == null || (mousedObj.ActiveJoint != null && mousedObj.ActiveJoint.connectedBody == FocusedInteractable.ObjectRigidbody))
            {
                if (HoveredInteractable != null && mousedObj != HoveredInteractable)
                {
                    HoveredInteractable.UnHover();
                }
                HoveredInteractable = mousedObj;
                HoveredInteractable.Hover();

                // A left press on a Default part detaches it, pauses inspector rotation and drags
                // it; a Fixable part is fixed in place.
                if (Input.GetMouseButtonDown(0))
                {
                    if (HoveredInteractable.InteractableType == InteractableTypeEnum.Default)
                    {
                        print(HoveredInteractable);
                        HoveredInteractable.BreakJoint();
                        InspectorControls.PauseInspect();
                        SetState(InteractionSystemStateEnum.InspectingDrag);
                    }
                    else if (HoveredInteractable.InteractableType == InteractableTypeEnum.Fixable)
                    {
                        HoveredInteractable.Fix();
                    }
                }
            }
        }

        //if clicking right, stop inspecting and return to normal
        if (Input.GetMouseButtonDown(1))
        {
            // Ends inspection; ObjectInspector tweens the object back to its saved pose and zone.
            InspectorControls.StopInspectObject();
            SetState(InteractionSystemStateEnum.Normal);
        }
    }

    /// <summary>
    /// Drags HoveredInteractable, which SetState keeps for this state alone. On release the hover
    /// is cleared and Inspecting resumes; no snap zones are highlighted during this drag.
    /// </summary>
    public void UpdateInspectingDrag()
    {
        if (_enteredState)
        {
            DragControls.StartDraggingObject(HoveredInteractable);
            _enteredState = false;
        }

        if (!Input.GetMouseButton(0))
        {
            DragControls.StopDraggingObject();
            HoveredInteractable.UnHover();
            HoveredInteractable = null;

            SetState(InteractionSystemStateEnum.Inspecting);
        }
    }

    /// <summary>
    /// At entry the camera moves to the object's InspectionCameraLocation. A right press undoes the
    /// zoom and the camera returns to its saved pose.
    /// </summary>
    public void UpdateZoomed()
    {
        if (_enteredState)
        {
            OrbitControls.ZoomToLocation(FocusedInteractable.InspectionCameraLocation.position,
                FocusedInteractable.InspectionCameraLocation.rotation);
            FocusedInteractable.ZoomTo();
            _enteredState = false;

            ControlsMainView.SetActive(false);
            ControlsInspectView.SetActive(false);
            ControlsZoomedView.SetActive(true);
        }

        if (Input.GetMouseButtonDown(1))
        {
            FocusedInteractable.UnZoom();
            OrbitControls.ReturnToOldLocation();

            SetState(InteractionSystemStateEnum.Normal);
        }
    }

    /// <summary>
    /// Hover is cleared on every transition except into InspectingDrag, which needs
    /// HoveredInteractable as the object to drag.
    /// </summary>
    public void SetState(InteractionSystemStateEnum newState)
    {
        _enteredState = true;
        if (HoveredInteractable != null && newState != InteractionSystemStateEnum.InspectingDrag)
        {
            HoveredInteractable.UnHover();
            HoveredInteractable = null;
        }
        InteractionState = newState;
    }



    /// <summary>
    /// Casts up to 20 units on InteractableLayer and keeps the nearest hit, because RaycastAll
    /// returns hits in no guaranteed order. Example: hits at 3.2 and 1.5 give the one at 1.5.
    /// Returns null when nothing is hit or the hit GameObject has no Interactable.
    /// </summary>
    public Interactable GetMousedObject()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit[] hits = Physics.RaycastAll(ray, 20f, InteractableLayer.value);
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
            return hit.collider.gameObject.GetComponent<Interactable>();
        }
        return null;
}
}
