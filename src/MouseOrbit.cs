/*
 * Orbits the camera around target while Activated, and tweens it to and from fixed viewpoints.
 * LateUpdate adds mouse movement to yaw x and pitch y, clamps pitch, and places the transform
 * distance units behind target along that rotation. The cursor stays locked while orbiting.
 * ZoomToLocation saves the current pose before tweening away, and ReturnToOldLocation stops any
 * running tween and tweens back to that saved pose, so it should follow a ZoomToLocation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;
    public float ZoomTime = 0.25f;
    public AnimationCurve LerpCurve;

    public bool Activated = false;

    private Rigidbody rigidbody;

    float x = 0.0f;
    float y = 0.0f;

    Vector3 _savedLocation;
    Quaternion _savedOrientation;

    Coroutine _zoomCoroutine;

    void Start()
    {
        // Yaw and pitch are seeded from the current orientation so the first orbit frame does not
        // jump.
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        rigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
        if (rigidbody != null)
        {
            rigidbody.freezeRotation = true;
        }
    }

    void LateUpdate()
    {
        if (target && Activated)
        {
            // Yaw speed grows with distance. Example: Mouse X 1, xSpeed 120 and distance 5 add 12
            // degrees.
            x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
            // Example: Mouse Y 1 with ySpeed 120 lowers pitch by 2.4 degrees.
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

            Cursor.lockState = CursorLockMode.Locked;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            RaycastHit hit;
            Physics.Linecast(target.position, transform.position, out hit);
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            // Example: with no rotation and distance 5, the camera sits at target plus (0, 0, -5).
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    /// <summary>
    /// Values beyond ±360 are wrapped once, then clamped. Example: 400 becomes 40, which stays
    /// inside -20..80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    public void ZoomToLocation(Vector3 targetLoc, Quaternion targetRot)
    {
        _savedLocation = transform.position;
        _savedOrientation = transform.rotation;
        _zoomCoroutine = StartCoroutine(ZoomFromToCameraSpot(targetLoc, targetRot, ZoomTime));
    }

    public void ReturnToOldLocation()
    {
        if (_zoomCoroutine != null)
            StopCoroutine(_zoomCoroutine);

        _zoomCoroutine = StartCoroutine(ZoomFromToCameraSpot(_savedLocation, _savedOrientation, ZoomTime));
    }

    /// <summary>
    /// Each frame samples LerpCurve at the elapsed fraction; the final assignment at 1 lands
    /// exactly on the target even if the curve ends below 1.
    /// </summary>
    public IEnumerator ZoomFromToCameraSpot(Vector3 targetLoc, Quaternion targetRot, float time)
    {
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;

        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            float lerpValue = LerpCurve.Evaluate(t / time);

            transform.position = Vector3.Lerp(startPos, targetLoc, lerpValue);
            transform.rotation = Quaternion.Slerp(startRot, targetRot, lerpValue);
            yield return null;
        }

        transform.position = Vector3.Lerp(startPos, targetLoc, 1);
        transform.rotation = Quaternion.Slerp(startRot, targetRot, 1);
        _zoomCoroutine = null;
    }
}
