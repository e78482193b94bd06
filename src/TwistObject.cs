/*
 * Rotates the object in focused with the mouse while the left button is held. Update applies each
 * frame's horizontal mouse delta as a spin about world up, and the vertical delta as a tilt about
 * a horizontal axis perpendicular to the line from focused to this object. OldRotate instead adds
 * raw mouse deltas into running twist totals. It then sets an absolute rotation relative to the
 * camera, choosing the axis by the camera's yaw sector.
 */
using UnityEngine;

public class TwistObject : MonoBehaviour
{
    public GameObject focused;
    private float verticalTwist;
    private float horizontalTwist;
    public float TwistSpeed;
    private Transform previousTransform;

    public Camera camera;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Axis delta times TwistSpeed times Deg2Rad. For example, a delta of 2 with TwistSpeed
            // 90 gives about 3.14, which Rotate takes as degrees.
            float rotX = Input.GetAxis("Mouse X") * TwistSpeed * Mathf.Deg2Rad;
            float rotY = Input.GetAxis("Mouse Y") * TwistSpeed * Mathf.Deg2Rad;
            Vector3 lookat = this.transform.position;
            // Putting lookat at the target's height keeps forwardVector horizontal, so the cross
            // product with up below is also horizontal.
            lookat.y = focused.transform.position.y;
            Vector3 forwardVector = (lookat - focused.transform.position).normalized;
            Vector3 upVector = Vector3.up;
            // para is perpendicular to both the flattened view direction and world up, so rotating
            // about it pitches the object toward or away from this object.
            Vector3 para = Vector3.Cross(forwardVector, upVector);

            // Space.World keeps both axes fixed in the world, so the spin applied first does not
            // change the axis the tilt uses.
            focused.transform.Rotate(Vector3.up, -rotX, Space.World);
            focused.transform.Rotate(para, rotY, Space.World);
            
        }
        
    }

    /// <summary>
    /// Once the magnitude of horizontalTwist exceeds this, OldRotate keeps taking the yaw branch
    /// even when vertical motion dominates a frame.
    /// </summary>
    public float rotationLock = 10f;
    private void OldRotate()
    {
        float currAngle = camera.transform.localEulerAngles.y;
        if (currAngle < 0)
        {
            currAngle += 360;
        }
        else if (currAngle > 360)
        {
            currAngle -= 360;
        }
        Debug.Log(currAngle);
        // Yaw picks one of four 90-degree sectors centred on 0, 90, 180 and 270. For example, 100
        // falls in the second sector, which tilts about Z instead of X.
        if (currAngle > 315 || currAngle < 45)
        {
            float mouseMoveX = Input.GetAxisRaw("Mouse X");
            float mouseMoveY = Input.GetAxisRaw("Mouse Y");
            horizontalTwist -= Input.GetAxisRaw("Mouse X");
            verticalTwist += Input.GetAxisRaw("Mouse Y");
            if (Mathf.Abs(mouseMoveX) > Mathf.Abs(mouseMoveY) || Mathf.Abs(horizontalTwist) > rotationLock)
            {
                 
               // The rotation is rebuilt from the accumulated totals times the camera rotation
               // rather than added to, so each frame sets an absolute orientation.
               focused.transform.rotation = Quaternion.Euler(0, horizontalTwist * TwistSpeed, 0) * camera.transform.rotation;
            }
            else
            {
               focused.transform.rotation = Quaternion.Euler(verticalTwist * TwistSpeed, 0, 0) * camera.transform.rotation;
            }
        }
        else if (currAngle > 45 && currAngle < 135)
        {
            float mouseMoveX = Input.GetAxisRaw("Mouse X");
            float mouseMoveY = Input.GetAxisRaw("Mouse Y");
            horizontalTwist -= Input.GetAxisRaw("Mouse X");
            verticalTwist += Input.GetAxisRaw("Mouse Y");
            Debug.Log(horizontalTwist);
            if (Mathf.Abs(mouseMoveX) > Mathf.Abs(mouseMoveY) || Mathf.Abs(horizontalTwist) > rotationLock)
            {
               focused.transform.rotation = Quaternion.Euler(0, horizontalTwist * TwistSpeed, 0) * camera.transform.rotation;
            }
            else
            {
               focused.transform.rotation = Quaternion.Euler(0, 0, verticalTwist * TwistSpeed) * camera.transform.rotation;
            }
        }
        else if (currAngle > 135 && currAngle < 225)
        {
            float mouseMoveX = Input.GetAxisRaw("Mouse X");
            float mouseMoveY = Input.GetAxisRaw("Mouse Y");
            // In the sector around 180, horizontal motion is added rather than subtracted.
            horizontalTwist += Input.GetAxisRaw("Mouse X");
            verticalTwist += Input.GetAxisRaw("Mouse Y");
            if (Mathf.Abs(mouseMoveX) > Mathf.Abs(mouseMoveY) || Mathf.Abs(horizontalTwist) > rotationLock)
            {
                
               focused.transform.rotation = Quaternion.Euler(0, horizontalTwist * TwistSpeed, 0) * camera.transform.rotation;
            }
            else
            {
               focused.transform.rotation = Quaternion.Euler(verticalTwist * TwistSpeed, 0, 0) * camera.transform.rotation;
            }
        }
        else if (currAngle > 225 && currAngle < 315)
        {
            float mouseMoveX = Input.GetAxisRaw("Mouse X");
            float mouseMoveY = Input.GetAxisRaw("Mouse Y");
            horizontalTwist -= Input.GetAxisRaw("Mouse X");
            verticalTwist += Input.GetAxisRaw("Mouse Y");
            if (Mathf.Abs(mouseMoveX) > Mathf.Abs(mouseMoveY) || Mathf.Abs(horizontalTwist) > rotationLock)
            {
               focused.transform.rotation = Quaternion.Euler(0, horizontalTwist * TwistSpeed, 0) * camera.transform.rotation;
            }
            else
            {
               focused.transform.rotation = Quaternion.Euler(0, 0, verticalTwist * TwistSpeed) * camera.transform.rotation;
            }
        }

        
    }

    
}
