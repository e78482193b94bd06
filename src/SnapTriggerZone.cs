/*
 * A snap slot holding at most one Interactable, whose marker mesh is hidden until ShowSnappable.
 * CanSnap needs an empty zone, an object in no zone, and a zone tag equal to the object's
 * SnapTagName. UnSnap only clears the record and leaves the object where it is.
 */
using UnityEngine;

public class SnapTriggerZone : MonoBehaviour
{
    public Interactable SnappedInteractable;
    public Rigidbody JointTarget;
    private MeshRenderer _renderer;
    void Start()
    {
        _renderer = GetComponent<MeshRenderer>();
        _renderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool CanSnap(Interactable toSnap)
    {
        if (SnappedInteractable == null && toSnap.SnappedZone == null && transform.gameObject.tag == toSnap.SnapTagName)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Places the object at the zone's pose and records it without checking CanSnap; callers make
    /// that check.
    /// </summary>
    public void SnapObjectHere(Interactable snappedObject)
    {
        snappedObject.transform.position = transform.position;
        snappedObject.transform.rotation = transform.rotation;
        SnappedInteractable = snappedObject;
    }

    public void UnSnap()
    {
        SnappedInteractable = null;
    }

    public void ShowSnappable()
    {
        _renderer.enabled = true;
    }

    public void HideSnappable()
    {
        _renderer.enabled = false;
    }

}
